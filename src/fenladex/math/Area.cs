using System.Collections.Generic;
using UnityEngine;

namespace fenladex.math
{
    /// <summary>
    /// A closed shape on the ground whose corners are its child transforms, in order. Verts hold
    /// their x and z.
    /// </summary>
    public class Area : MonoBehaviour
    {
        public int GroupId;

        List<Vector2> verts;
        List<Vector3> corners;

        public static List<Area> GetAreas(string tag)
        {
            var areas = new List<Area>();
            foreach (var go in GameObject.FindGameObjectsWithTag(tag))
            {
                var area = go.GetComponent<Area>();
                if (area != null)
                {
                    areas.Add(area);
                }
            }
            return areas;
        }

        public List<Vector2> Verts
        {
            get
            {
                // Read once, on first use, so every later test costs nothing beyond itself.
                if (verts == null)
                {
                    verts = new List<Vector2>();
                    corners = new List<Vector3>();
                    for (int i = 0; i < transform.childCount; i++)
                    {
                        var pos = transform.GetChild(i).position;
                        corners.Add(pos);
                        verts.Add(new Vector2(pos.x, pos.z));
                    }
                }
                return verts;
            }
        }

        public Rect GetBounds()
        {
            var v = Verts;
            var bounds = new Rect(v[0].x, v[0].y, 0, 0);
            foreach (var p in v)
            {
                bounds.xMin = Mathf.Min(bounds.xMin, p.x);
                bounds.xMax = Mathf.Max(bounds.xMax, p.x);
                bounds.yMin = Mathf.Min(bounds.yMin, p.y);
                bounds.yMax = Mathf.Max(bounds.yMax, p.y);
            }
            return bounds;
        }

        /// <summary>
        /// Even-odd rule: a ray from the point crosses the border an odd number of times.
        /// </summary>
        public bool IsPointInArea(Vector2 point)
        {
            var v = Verts;
            bool inside = false;
            for (int i = 0, j = v.Count - 1; i < v.Count; j = i++)
            {
                if ((v[i].y > point.y) != (v[j].y > point.y) &&
                    point.x < (v[j].x - v[i].x) * (point.y - v[i].y) / (v[j].y - v[i].y) + v[i].x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        /// <summary>
        /// The index i of the edge Verts[i]..Verts[i+1] that the segment crosses, or -1.
        /// </summary>
        public int LineVsBorder(Vector2 from, Vector2 to)
        {
            var v = Verts;
            var dir = to - from;
            for (int i = 0; i < v.Count; i++)
            {
                var a = v[i];
                var edge = v[(i + 1) % v.Count] - a;
                float denom = Cross(dir, edge);
                if (Mathf.Abs(denom) < 1e-8f)
                {
                    continue;
                }
                float t = Cross(a - from, edge) / denom;
                float u = Cross(a - from, dir) / denom;
                if (t >= 0 && t <= 1 && u >= 0 && u <= 1)
                {
                    return i;
                }
            }
            return -1;
        }

        static float Cross(Vector2 a, Vector2 b)
        {
            return a.x * b.y - a.y * b.x;
        }

        public float GetBorderLength3D()
        {
            if (Verts.Count == 0)
            {
                return 0;
            }
            float length = 0;
            for (int i = 0; i < corners.Count; i++)
            {
                length += Vector3.Distance(corners[i], corners[(i + 1) % corners.Count]);
            }
            return length;
        }

        /// <summary>
        /// The point at this distance along the closed border from the first corner; distances
        /// below 0 or past the length wrap around.
        /// </summary>
        public Vector3 GetBorderPos3D(float distance)
        {
            float length = GetBorderLength3D();
            if (length <= 0)
            {
                return Verts.Count > 0 ? corners[0] : transform.position;
            }
            distance %= length;
            if (distance < 0)
            {
                distance += length;
            }
            for (int i = 0; i < corners.Count; i++)
            {
                var a = corners[i];
                var b = corners[(i + 1) % corners.Count];
                float edge = Vector3.Distance(a, b);
                if (distance <= edge && edge > 0)
                {
                    return Vector3.Lerp(a, b, distance / edge);
                }
                distance -= edge;
            }
            return corners[0];
        }
    }
}
