/*
 * Builds one combined mesh for a grid of trees inside a forest area and recolours it from each
 * tree's state. BuildGeometry must run first: it copies SingleTree once per accepted grid cell
 * with random jitter, scale and UV offset. It also records each tree's vertex indices and returns
 * the grid. UpdateStatus, called from outside, compares each tree's fire-plus-destruction sum with
 * a cache, and on the first change UpdateStatusDo redraws colours and flattening for the whole
 * tile. A splat object is added once average destruction passes one half.
 */
using UnityEngine;
using System.Collections.Generic;

namespace fenladex.environment
{
    [RequireComponent(typeof(MeshFilter))]
    public class TreeTile : MonoBehaviour
    {
        /// <summary>
        /// Its normals, uv and colors32 are read with the vertex index, so they need one entry per
        /// vertex.
        /// </summary>
        public Mesh SingleTree;
        public GameObject DestroyedSplatPrefab;
        GameObject destroyedSplat;

        public float DestructionRate = 0.5f;

        [Header("ColorSpace")]
        public Color FireColor = Color.red;
        public Color IdleColor = Color.green;
        public Color DestroyedColor = Color.black;
        public Color WetColor = Color.blue;

        List<Vector3> treeLocalPositions;
        /// <summary>
        /// Cells whose point falls outside the forest area stay null.
        /// </summary>
        TreeData[,] trees;
        /// <summary>
        /// Holds each tree's last drawn fire-plus-destruction sum.
        /// </summary>
        float[,] treesStatusCache;
        int treeSideCount = 0;

        Mesh mesh;

        void Start()
        {
        }

        void FlattenMesh()
        {
            var vertices = mesh.vertices;
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i].y = vertices[i].y * 0.85f;
            }
            mesh.vertices = vertices;
        }

        public void UpdateStatus()
        {
            for (int x = 0; x < treeSideCount; x++)
            {
                for (int y = 0; y < treeSideCount; y++)
                {
                    var tree = trees[x, y];
                    if (tree == null)
                    {
                        continue;
                    }

                    // The first changed tree triggers a full redraw, and the scan stops there.
                    if (tree.FireStatus + tree.DestructionStatus != treesStatusCache[x, y])
                    {
                        UpdateStatusDo();
                        return;
                    }
                }
            }
        }

        void UpdateStatusDo()
        {
            var colors = mesh.colors32;
            var vertices = mesh.vertices;
            float totalDestroy = 0;
            bool anyFlattened = false;
            for (int x = 0; x < treeSideCount; x++)
            {
                for (int y = 0; y < treeSideCount; y++)
                {
                    var tree = trees[x, y];
                    if (tree == null)
                    {
                        continue;
                    }

                    totalDestroy += tree.DestructionStatus;
                    treesStatusCache[x, y] = tree.FireStatus + tree.DestructionStatus;

                    Color32 color;
                    // Wet trees (negative FireStatus) and burning trees take the fire colour; all
                    // others take the destruction colour.
                    if (tree.IsOnFire || tree.FireStatus < 0)
                    {
                        color = GetFireColor(tree.FireStatus);
                    }
                    else
                    {
                        color = GetDestructionColor(tree.DestructionStatus);
                    }

                    // FlatteningCount counts index visits, not frames, and the limit is checked
                    // once before the loop. A tree with 36 indices therefore flattens on two
                    // passes (0 to 36, then 36 to 72) and then stops.
                    bool flatten = tree.FlatteningCount < 50;

                    for (int i = 0; i < tree.VerticeIndexes.Length; i++)
                    {
                        colors[tree.VerticeIndexes[i]] = color;
                        if (tree.DestructionStatus >= 0.5f && flatten)
                        {
                            // VerticeIndexes repeats vertices shared by several triangles, so such
                            // a vertex is scaled once per repeat.
                            vertices[tree.VerticeIndexes[i]].y *= 0.7f;
                            tree.FlatteningCount++;
                            anyFlattened = true;
                        }
                    }
                }
            }
            mesh.colors32 = colors;
            if (anyFlattened)
            {
                // Vertices are uploaded only when some tree was flattened; colours are uploaded on
                // every redraw.
                mesh.vertices = vertices;
            }

            // The average includes empty cells. In a 4x4 grid, 10 fully destroyed trees give 10/16
            // = 0.625, which adds the splat.
            totalDestroy /= (treeSideCount * treeSideCount);
            if (totalDestroy > 0.5f && destroyedSplat == null)
            {
                // At most one splat is added per tile. It lies flat, 0.15 above the tile, with a
                // random yaw.
                destroyedSplat = (GameObject)Instantiate(DestroyedSplatPrefab);
                destroyedSplat.transform.parent = transform;
                destroyedSplat.transform.localPosition = Vector3.up * 0.15f;
                Quaternion rot = new Quaternion();
                rot.eulerAngles = new Vector3(90, Random.Range(0f, 360f), 0);
                destroyedSplat.transform.localRotation = rot;
            }
        }

        Color GetFireColor(float status)
        {
            if (status < 0)
            {
                // wet
                return Color.Lerp(WetColor, IdleColor, (status + 1) * 1);
            }
            else if (status < 0.5f)
            {
                // Lerp clamps t, so status up to 0.15 stays idle and 0.49 gives t = 0.85. At 0.5
                // the next branch starts again from pure FireColor.
                return Color.Lerp(IdleColor, FireColor, (status - 0.15f) * 2.5f);
            }
            else
            {
                // Status 0.5 gives FireColor and 1 gives DestroyedColor.
                return Color.Lerp(FireColor, DestroyedColor, status * 2f - 1f);
            }
        }

        Color GetDestructionColor(float status)
        {
            // Destruction reaches full DestroyedColor at 0.5; higher values stay clamped there.
            return Color.Lerp(IdleColor, DestroyedColor, status * 2f);
        }

        /// <summary>
        /// With treeSideCount n, squareRoot is n, so cell x is column/n - 1/n. For n = 4 the
        /// columns sit at -0.25, 0, 0.25 and 0.5, each jittered by up to ±0.1.
        /// </summary>
        public TreeData[,] BuildGeometry(math.Area forestArea, Vector2 tilePos, int treeSideCount)
        {
            this.treeSideCount = treeSideCount;
            int treeCount = treeSideCount * treeSideCount;
            trees = new TreeData[treeSideCount, treeSideCount];
            treesStatusCache = new float[treeSideCount, treeSideCount];
            treeLocalPositions = new List<Vector3>();

            Vector3[] singleTreeVertices = SingleTree.vertices;
            Vector3[] singleTreeNormals = SingleTree.normals;
            Vector2[] singleTreeUV = SingleTree.uv;
            Color32[] singleTreeColors = SingleTree.colors32;
            int[] singleTreeTriangles = SingleTree.triangles;

            int numSingleTreeVert = singleTreeVertices.Length;
            int numSingleTreeTri = singleTreeTriangles.Length;
            // Arrays are sized for the full grid. When cells are skipped, the trailing triangle
            // indices stay 0 and form zero-area triangles on vertex 0.
            Vector3[] vertices = new Vector3[numSingleTreeVert * treeCount];
            Vector3[] normals = new Vector3[numSingleTreeVert * treeCount];
            Vector2[] uv = new Vector2[numSingleTreeVert * treeCount];
            Color32[] colors = new Color32[numSingleTreeVert * treeCount];
            int[] triangles = new int[numSingleTreeTri * treeCount];

            int vertCount = 0;
            int triCount = 0;

            Vector3 treePos = new Vector3();
            float squareRoot = Mathf.Sqrt(treeCount);
            int squareInt = Mathf.RoundToInt(squareRoot);
            float offset = 1f / squareRoot * 0.4f;
            int countAdded = 0;
            for (int i = 0; i < treeCount; i++)
            {
                treePos.x = (i % squareInt) / squareRoot - 1f / squareRoot;
                treePos.z = (i / squareInt) / squareRoot - 1f / squareRoot;
                treePos.x += Random.Range(-offset, offset);
                treePos.z += Random.Range(-offset, offset);
                // A cell is kept only if the forest area contains the tile position plus its local
                // x and z.
                if (!forestArea.IsPointInArea(tilePos + new Vector2(treePos.x, treePos.z)))
                {
                    continue;
                }

                TreeData data = new TreeData();
                data.Tile = this;
                // Has one entry per triangle corner, not per distinct vertex.
                data.VerticeIndexes = new int[numSingleTreeTri];
                data.LocalPosition = treePos;
                // Adds the local offset to the tile's world position without applying the tile's
                // rotation or scale.
                data.Position = transform.position + treePos;
                data.Position2D = new Vector2(data.Position.x, data.Position.z);
                float scale = Random.Range(1f, 2f);
                // The integer overload excludes 3, so the UV shift is 0, 0.25 or 0.5.
                float offsetX = Random.Range(0, 3);
                offsetX *= 0.25f;

                treeLocalPositions.Add(treePos);
                for (int j = 0; j < numSingleTreeVert; j++)
                {
                    vertices[vertCount] = singleTreeVertices[j] * scale + treePos;
                    normals[vertCount] = singleTreeNormals[j];
                    uv[vertCount] = singleTreeUV[j];
                    uv[vertCount].x += offsetX;

                    colors[vertCount] = singleTreeColors[j];

                    vertCount++;
                }
                for (int j = 0; j < numSingleTreeTri; j++)
                {
                    // Offsets use countAdded, as the vertices above are packed without gaps for
                    // skipped cells.
                    triangles[triCount++] = singleTreeTriangles[j] + numSingleTreeVert * countAdded;
                    data.VerticeIndexes[j] = singleTreeTriangles[j] + numSingleTreeVert * countAdded;
                }

                // The column is i % n and the row is i / n, matching the x and z used above.
                trees[i % squareInt, i / squareInt] = data;
                // float.MinValue never equals a real sum, so the first UpdateStatus always
                // redraws.
                treesStatusCache[i % squareInt, i / squareInt] = float.MinValue;
                countAdded++;
            }

            Mesh mesh = new Mesh();
            mesh.vertices = vertices;
            mesh.normals = normals;
            mesh.uv = uv;
            mesh.colors32 = colors;
            mesh.triangles = triangles;

            GetComponent<MeshFilter>().mesh = mesh;
            // This is the mesh that UpdateStatusDo and InstaFlattenTree later edit.
            this.mesh = GetComponent<MeshFilter>().mesh;
            return trees;
        }

        public List<Vector3> TreeLocalPositions
        {
            get
            {
                return treeLocalPositions;
            }
        }

        /// <summary>
        /// Scales height by 0.15 per index visit. The added visits also bring FlatteningCount
        /// toward 50, after which UpdateStatusDo stops flattening this tree.
        /// </summary>
        public void InstaFlattenTree(TreeData tree)
        {
            var vertices = mesh.vertices;
            for (int i = 0; i < tree.VerticeIndexes.Length; i++)
            {
                vertices[tree.VerticeIndexes[i]].y = vertices[tree.VerticeIndexes[i]].y * 0.15f;
                tree.FlatteningCount++;
            }
            mesh.vertices = vertices;
        }
    }
}
