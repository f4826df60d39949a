// Stand-in for the Unity engine's physics: box colliders, overlap and ray queries, rigidbodies moved by velocity, layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; }

        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public float distance { get; internal set; }
    }

    public class Collider : Component
    {
    }

    // The only shape the project's code adds.
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        private void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 s = Vector3.Scale(size, transform.localScale) * 0.5f;
            Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            min = transform.position - half;
            max = transform.position + half;
        }

        internal bool Overlaps(Vector3 point, float radius)
        {
            Vector3 min, max;
            Bounds(out min, out max);
            Vector3 closest = new Vector3(Math.Clamp(point.x, min.x, max.x), Math.Clamp(point.y, min.y, max.y), Math.Clamp(point.z, min.z, max.z));
            return (closest - point).sqrMagnitude <= radius * radius;
        }

        // Distance along the ray to the surface; a ray starting inside misses, as in Unity.
        internal bool Cast(Ray ray, out float distance)
        {
            Vector3 min, max;
            Bounds(out min, out max);
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || near < 0f)
            {
                return false;
            }
            distance = near;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
    }

    public struct LayerMask
    {
        private static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
        };
        private static int s_NextLayer = 8;

        // No project settings here: each new name gets the next user layer, for the rest of the run.
        public static int NameToLayer(string layerName)
        {
            int layer;
            if (!s_Layers.TryGetValue(layerName, out layer))
            {
                layer = s_NextLayer++;
                s_Layers[layerName] = layer;
            }
            return layer;
        }
    }

    public static class Physics
    {
        internal static readonly List<BoxCollider> s_Colliders = new List<BoxCollider>();
        internal static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();

        private static bool Queryable(BoxCollider c, int layerMask)
        {
            return c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (BoxCollider c in s_Colliders)
            {
                if (Queryable(c, layerMask) && c.Overlaps(position, radius))
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            foreach (BoxCollider c in s_Colliders)
            {
                float distance;
                if (Queryable(c, layerMask) && c.Cast(ray, out distance) && distance <= maxDistance && (!hit || distance < hitInfo.distance))
                {
                    hit = true;
                    hitInfo = new RaycastHit { distance = distance };
                }
            }
            return hit;
        }

        internal static void StepBodies(float deltaTime)
        {
            foreach (Rigidbody body in s_Bodies)
            {
                if (body.gameObject.activeInHierarchy)
                {
                    body.transform.position += body.velocity * deltaTime;
                }
            }
        }
    }
}
