using System;
using UnityEngine;

namespace fenladex.gui
{
    /// <summary>
    /// A GUI animation in or out, after Delay (in) or DelayOut (out), on unscaled time so it also
    /// runs while the game is paused. Done is raised when it ends, never during StartAnim.
    /// </summary>
    public abstract class Anim : MonoBehaviour
    {
        public enum InOut
        {
            In,
            Out
        }

        public float Delay;
        public float DelayOut;
        public float Duration = 0.3f;

        public event Action Done;

        protected InOut direction;
        protected bool animStarted;
        bool running;
        float time;

        public void StartAnim(InOut inOut)
        {
            direction = inOut;
            animStarted = true;
            running = true;
            time = 0;
            Begin();
        }

        void Update()
        {
            if (!running)
            {
                return;
            }
            time += Time.unscaledDeltaTime;
            float delay = direction == InOut.In ? Delay : DelayOut;
            if (time < delay)
            {
                return;
            }
            float progress = Mathf.Clamp01((time - delay) / Duration);
            Apply(progress);
            if (progress >= 1)
            {
                running = false;
                if (Done != null)
                {
                    Done();
                }
            }
        }

        protected abstract void Begin();

        protected abstract void Apply(float progress);
    }
}
