/*
 * Builds a flat ribbon mesh along a list of points. Callers fill the list with ClearVertices,
 * AddVertex or SetVertices, then call Invalidate, which turns each point into two vertices set
 * half of Width to either side and joins each neighbouring pair of points with two triangles.
 * Nothing redraws on its own, so changes to the points or to Width show only after the next
 * Invalidate.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenladex.body
{
    /// <summary>
    /// Draws a path as a flat strip through its vertices, rebuilt on Invalidate.
    /// </summary>
    [RequireComponent(typeof(MeshFilter))]
    public class CurveLineRenderer : MonoBehaviour
    {
        public float Width = 0.3f;

        List<Vector3> vertices = new List<Vector3>();

        public void ClearVertices()
        {
            vertices.Clear();
        }

        public void AddVertex(Vector3 vertex)
        {
            vertices.Add(vertex);
        }

        /// <summary>
        /// Puts these after the vertices already added.
        /// </summary>
        public void SetVertices(List<Vector3> list)
        {
            vertices.AddRange(list);
        }

        public void Invalidate()
        {
            var filter = GetComponent<MeshFilter>();
            if (filter.mesh == null)
            {
                filter.mesh = new Mesh();
            }

            // A strip needs at least two points, so a single point gives an empty mesh; 3 points
            // give 6 vertices and 12 triangle indices.
            int count = vertices.Count < 2 ? 0 : vertices.Count;
            var verts = new Vector3[count * 2];
            var triangles = new int[count == 0 ? 0 : (count - 1) * 6];
            for (int i = 0; i < count; i++)
            {
                // The heading runs from the previous point to the next, or uses the point itself
                // at either end. With y dropped, the side vector stays horizontal: for (0,0,0) to
                // (2,0,0) and Width 0.3, side is (0,0,-0.15). Points that share x and z give a
                // zero side, so both vertices fall on the point.
                var dir = vertices[i < count - 1 ? i + 1 : i] - vertices[i > 0 ? i - 1 : 0];
                dir.y = 0;
                var side = Vector3.Cross(Vector3.up, dir).normalized * (Width / 2);
                // Points are in world space; the mesh stores them offset by the object's position.
                var local = vertices[i] - transform.position;
                verts[i * 2] = local - side;
                verts[i * 2 + 1] = local + side;
                if (i < count - 1)
                {
                    // Segment i joins this point's vertices 2i and 2i+1 to the next point's 2i+2
                    // and 2i+3.
                    int t = i * 6;
                    triangles[t] = i * 2;
                    triangles[t + 1] = i * 2 + 2;
                    triangles[t + 2] = i * 2 + 1;
                    triangles[t + 3] = i * 2 + 1;
                    triangles[t + 4] = i * 2 + 2;
                    triangles[t + 5] = i * 2 + 3;
                }
            }
            // Clearing first lets a shorter vertex array be set without the old triangles indexing
            // past its end.
            filter.mesh.Clear();
            filter.mesh.vertices = verts;
            filter.mesh.triangles = triangles;
        }
    }
}
