/*
 * State of one tree: fire and destruction progress, positions, and the indices of its vertices in
 * the owning TreeTile mesh. UpdateStatus advances destruction while the tree burns and reports the
 * call on which fire starts.
 */
using UnityEngine;

namespace fenladex.environment
{
    public class TreeData
    {
        public int[] VerticeIndexes;

        public TreeTile Tile;
        public Vector3 LocalPosition;
        public Vector3 Position;
        public Vector2 Position2D;

        public float FireStatus = 0;
        public float DestructionStatus = 0;
        public int FlatteningCount = 0;

        public bool IsOnFire
        {
            get
            {
                // The tree counts as burning only strictly between 0.2 and 0.9, so at 0.95 it is
                // no longer on fire.
                return FireStatus > 0.2f && FireStatus < 0.9f;
            }
        }

        public bool IsDestroyed
        {
            get
            {
                return DestructionStatus >= 0.75f;
            }
        }

        bool wasOnFire = false;

        public bool UpdateStatus()
        {
            // Destruction starts only above 0.25 fire. At the default rate of 0.5 per second it
            // goes from 0 to 0.75 (IsDestroyed) in 1.5 s.
            if (FireStatus > 0.25 && DestructionStatus < 1)
            {
                DestructionStatus += Tile.DestructionRate * Time.deltaTime;
            }

            // True only on the single call where IsOnFire turns from false to true.
            bool started = IsOnFire && !wasOnFire;
            wasOnFire = IsOnFire;
            return started;
        }
    }
}
