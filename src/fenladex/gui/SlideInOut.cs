using UnityEngine;

namespace fenladex.gui
{
    /// <summary>
    /// Slides along x between its place and From units beside it. It slides in by itself when it
    /// starts, unless an animation was started before.
    /// </summary>
    public class SlideInOut : Anim
    {
        public float From;

        Vector2 origin;
        bool hasOrigin;

        void Start()
        {
            if (!animStarted)
            {
                StartAnim(InOut.In);
            }
        }

        protected override void Begin()
        {
            var rect = (RectTransform)transform;
            if (!hasOrigin)
            {
                origin = rect.anchoredPosition;
                hasOrigin = true;
            }
            if (direction == InOut.In)
            {
                rect.anchoredPosition = new Vector2(origin.x + From, origin.y);
            }
        }

        protected override void Apply(float progress)
        {
            float offset = direction == InOut.In ? 1 - progress : progress;
            ((RectTransform)transform).anchoredPosition = new Vector2(origin.x + From * offset, origin.y);
        }
    }
}
