// Stand-in for Unity's scene components: Camera (a perspective projection over a fixed screen),
// colliders and Physics.Raycast (axis-aligned boxes), Rigidbody, Mesh and MeshFilter, ParticleSystem,
// AudioSource and AudioClip, Canvas and Sprite. Plain: they keep their state and draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 600, where Unity reports the real window size.
        /// </summary>
        public static int width { get { return 800; } }

        public static int height { get { return 600; } }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get { return allCameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
        }

        public static Camera[] allCameras
        {
            get { return Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); }
        }

        float TanHalf { get { return Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2); } }

        float Aspect { get { return Screen.width / (float)Screen.height; } }

        public Ray ScreenPointToRay(Vector3 screen)
        {
            float vx = screen.x / Screen.width * 2 - 1;
            float vy = screen.y / Screen.height * 2 - 1;
            var dir = new Vector3(vx * TanHalf * Aspect, vy * TanHalf, 1);
            return new Ray(transform.position, transform.rotation * dir);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((local.x / (local.z * TanHalf * Aspect) + 1) / 2, (local.y / (local.z * TanHalf) + 1) / 2, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        internal Collider hitCollider;

        public Collider collider { get { return hitCollider; } }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }

        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;

        public abstract bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance);
    }

    /// <summary>An axis-aligned box from the transform's position and scale.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Ignores the transform's rotation and treats the box as axis-aligned, whereas Unity's
        /// BoxCollider turns with its object.
        /// </summary>
        public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            var scale = transform.lossyScale;
            var mid = transform.position + Vector3.Scale(center, scale);
            var half = Vector3.Scale(size, scale) / 2;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { mid.x - Math.Abs(half.x), mid.y - Math.Abs(half.y), mid.z - Math.Abs(half.z) };
            float[] hi = { mid.x + Math.Abs(half.x), mid.y + Math.Abs(half.y), mid.z + Math.Abs(half.z) };
            float tMin = 0, tMax = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return false;
            }
            hitInfo = new RaycastHit { point = ray.GetPoint(tMin), distance = tMin, hitCollider = this };
            return true;
        }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider of an active scene object on a layer in the mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool any = false;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Raycast(ray, out var hit, maxDistance) && (!any || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    any = true;
                }
            }
            return any;
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Nothing moves the body by these velocities here, unlike Unity's physics step.
        /// </summary>
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        Vector3[] norms = new Vector3[0];
        Vector2[] uvs = new Vector2[0];
        Color32[] cols = new Color32[0];
        int[] tris = new int[0];

        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
        public Color32[] colors32 { get { return (Color32[])cols.Clone(); } set { cols = (Color32[])value.Clone(); } }
        public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); } }

        /// <summary>Drops the vertex data and the triangles.</summary>
        public void Clear()
        {
            verts = new Vector3[0];
            norms = new Vector3[0];
            uvs = new Vector2[0];
            cols = new Color32[0];
            tris = new int[0];
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    /// <summary>Counts the particles it emits; nothing is drawn.</summary>
    public class ParticleSystem : Component
    {
        public int particleCount;
        public bool isPlaying = true;

        /// <summary>
        /// Only counts: nothing is spawned and particleCount never falls, while Unity's count drops
        /// as particles die.
        /// </summary>
        public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color)
        {
            particleCount++;
        }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that is not looped; Unity clears it
        /// when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour { }

    public class Sprite : Object { }
}
