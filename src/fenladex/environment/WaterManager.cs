/*
 * Collects the "WaterArea" areas in Start and answers whether a 2D point lies in any of them. It
 * registers with Dependencies in Awake, but IsPointInArea needs Start to have filled the list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace fenladex.environment
{
    public class WaterManager : MonoBehaviour
    {
        List<math.Area> waterAreas;

        void Awake()
        {
            Dependencies.Set(this);
        }

        void Start()
        {
            waterAreas = math.Area.GetAreas("WaterArea");
        }

        public bool IsPointInArea(Vector2 pos)
        {
            for (int i = 0; i < waterAreas.Count; i++)
            {
                // Returns on the first area containing the point.
                if (waterAreas[i].IsPointInArea(pos))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
