// Stand-in for the Unity engine's physics: box and sphere colliders, overlap and ray queries, rigidbodies moved by velocity, layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin
        {
            get { return m_Origin; }
        }

        public Vector3 direction
        {
            get { return m_Direction; }
        }
    }

    public struct RaycastHit
    {
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
        public Collider collider { get; internal set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public class Collider : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        internal Vector3 WorldCenter(Vector3 center)
        {
            return transform.position + Vector3.Scale(center, transform.localScale);
        }

        internal virtual bool Overlaps(Vector3 point, float radius)
        {
            return false;
        }

        // Distance along the ray to the surface; a ray starting inside misses, as in Unity.
        internal virtual bool Cast(Ray ray, out float distance)
        {
            distance = 0f;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        private Vector3 m_Size = Vector3.one;
        private Vector3 m_Center;

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        private void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = WorldCenter(m_Center);
            Vector3 s = Vector3.Scale(m_Size, transform.localScale) * 0.5f;
            Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            min = c - half;
            max = c + half;
        }

        internal override bool Overlaps(Vector3 point, float radius)
        {
            Vector3 min, max;
            Bounds(out min, out max);
            Vector3 closest = new Vector3(Math.Clamp(point.x, min.x, max.x), Math.Clamp(point.y, min.y, max.y), Math.Clamp(point.z, min.z, max.z));
            return (closest - point).sqrMagnitude <= radius * radius;
        }

        internal override bool Cast(Ray ray, out float distance)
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

    public class SphereCollider : Collider
    {
        private float m_Radius = 0.5f;
        private Vector3 m_Center;

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        private float WorldRadius()
        {
            Vector3 s = transform.localScale;
            return m_Radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }

        internal override bool Overlaps(Vector3 point, float radius)
        {
            return Vector3.Distance(WorldCenter(m_Center), point) <= radius + WorldRadius();
        }

        internal override bool Cast(Ray ray, out float distance)
        {
            Vector3 oc = ray.origin - WorldCenter(m_Center);
            float r = WorldRadius();
            float b = oc.x * ray.direction.x + oc.y * ray.direction.y + oc.z * ray.direction.z;
            float c = oc.sqrMagnitude - r * r;
            float disc = b * b - c;
            distance = -b - MathF.Sqrt(Math.Max(disc, 0f));
            return c > 0f && disc >= 0f && distance >= 0f;
        }
    }

    public class Rigidbody : Component
    {
        private Vector3 m_Velocity;

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }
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
                if (s_NextLayer > 31)
                {
                    return -1;
                }
                layer = s_NextLayer++;
                s_Layers[layerName] = layer;
            }
            return layer;
        }
    }

    public static class Physics
    {
        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        internal static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();

        private static bool Queryable(Collider c, int layerMask)
        {
            return !c.m_Destroyed && c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in s_Colliders)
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
            foreach (Collider c in s_Colliders)
            {
                float distance;
                if (Queryable(c, layerMask) && c.Cast(ray, out distance) && distance <= maxDistance && (!hit || distance < hitInfo.distance))
                {
                    hit = true;
                    hitInfo = new RaycastHit { distance = distance, point = ray.origin + ray.direction * distance, collider = c };
                }
            }
            return hit;
        }

        internal static void StepBodies(float deltaTime)
        {
            foreach (Rigidbody body in s_Bodies.ToArray())
            {
                if (!body.m_Destroyed && body.gameObject.activeInHierarchy)
                {
                    body.transform.position += body.velocity * deltaTime;
                }
            }
        }
    }
}
