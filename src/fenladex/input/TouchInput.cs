using System.Collections.Generic;
using UnityEngine;

namespace fenladex.input
{
    /// <summary>
    /// One touch as the game reads it. StationaryTapCount is the tap count on the frame the touch
    /// ends without having moved, and 0 on every other frame.
    /// </summary>
    public class TouchData
    {
        public Vector2 Position;
        public TouchPhase Phase;
        public int StationaryTapCount;
    }

    /// <summary>
    /// Reads Unity's touches each frame. While disabled there are no touches.
    /// </summary>
    public class TouchInput : MonoBehaviour
    {
        bool inputEnabled = true;
        HashSet<int> movedFingers = new HashSet<int>();

        void Awake()
        {
            Dependencies.Set(this);
        }

        public TouchData[] Touches { get; private set; } = new TouchData[0];

        public int TouchCount { get { return Touches.Length; } }

        public TouchData Touch { get { return Touches.Length > 0 ? Touches[0] : null; } }

        public void Enable(bool enable)
        {
            inputEnabled = enable;
            if (!enable)
            {
                Touches = new TouchData[0];
            }
        }

        void Update()
        {
            if (!inputEnabled)
            {
                return;
            }

            var touches = Input.touches;
            var list = new TouchData[touches.Length];
            for (int i = 0; i < touches.Length; i++)
            {
                var t = touches[i];
                if (t.phase == TouchPhase.Began)
                {
                    movedFingers.Remove(t.fingerId);
                }
                else if (t.phase == TouchPhase.Moved)
                {
                    movedFingers.Add(t.fingerId);
                }

                var data = new TouchData();
                data.Position = t.position;
                data.Phase = t.phase;
                if (t.phase == TouchPhase.Ended && !movedFingers.Contains(t.fingerId))
                {
                    data.StationaryTapCount = t.tapCount;
                }
                list[i] = data;
            }
            Touches = list;
        }
    }
}
