// Stand-in for the Unity engine: plain physics. Every collider is a sphere; bodies move by their
// velocities with no gravity and no collisions; triggers, casts and overlaps work on the spheres.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Vector3 WorldCenter => transform.position;
        internal virtual float WorldRadius => 0.5f;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 WorldCenter => transform.position + transform.rotation * center;
        internal override float WorldRadius => radius;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        /// <summary>In radians per second.</summary>
        public Vector3 angularVelocity;

        public bool isKinematic;
        public Vector3 centerOfMass;
    }

    /// <summary>Holds the values that the car scripts set; it drives nothing.</summary>
    public class WheelCollider : Component
    {
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;

        /// <summary>
        /// Gives the wheel's own transform pose, unlike Unity, which places the wheel by its
        /// suspension and spin.
        /// </summary>
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.position;
            quat = transform.rotation;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform => collider == null ? null : collider.transform;
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        /// <summary>A name Unity does not build in takes the next free layer from 8 the first time it is named.</summary>
        public static int NameToLayer(string layerName)
        {
            // Unity gives -1 for a name not set up in the project instead of adding a layer.
            if (!layers.TryGetValue(layerName, out int layer))
                layers[layerName] = layer = Math.Max(7, layers.Values.Max()) + 1;
            return layer;
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        internal static readonly HashSet<(int, int)> overlaps = new HashSet<(int, int)>();

        static List<Collider> Colliders(int layerMask) =>
            Engine.Found<Collider>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0).ToList();

        /// <summary>Moves the bodies, then sends trigger messages for the pairs that began or stopped overlapping.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Engine.Found<Rigidbody>().Where(b => !b.isKinematic).ToList())
            {
                body.transform.position += body.velocity * dt;
                float turn = body.angularVelocity.magnitude;
                if (turn > 0f)
                    body.transform.rotation = Quaternion.AngleAxis(turn * dt * 180f / (float)Math.PI, body.angularVelocity) * body.transform.rotation;
            }
            List<Collider> all = Colliders(~0);
            var touching = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) ||
                        a.GetComponentInParent<Rigidbody>() == null && b.GetComponentInParent<Rigidbody>() == null)
                        continue;
                    var pair = (Math.Min(a.id, b.id), Math.Max(a.id, b.id));
                    bool now = Vector3.Distance(a.WorldCenter, b.WorldCenter) < a.WorldRadius + b.WorldRadius;
                    if (now == overlaps.Contains(pair))
                        continue;
                    if (now)
                        overlaps.Add(pair);
                    else
                        overlaps.Remove(pair);
                    touching.Add((a, b));
                }
            // Only enter and exit messages are sent, unlike Unity, which also sends OnTriggerStay
            // for each step a pair keeps overlapping.
            foreach (var (a, b) in touching)
            {
                string message = overlaps.Contains((Math.Min(a.id, b.id), Math.Max(a.id, b.id))) ? "OnTriggerEnter" : "OnTriggerExit";
                Tell(a, message, b);
                Tell(b, message, a);
            }
            var live = new HashSet<int>(all.Select(c => c.id));
            overlaps.RemoveWhere(p => !live.Contains(p.Item1) || !live.Contains(p.Item2));
        }

        static void Tell(Collider c, string message, Collider other)
        {
            foreach (MonoBehaviour m in c.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (m.awoken && !m.destroyed)
                    Engine.Send(m, message, other);
        }

        /// <summary>Every collider that the ray, swept as a sphere of the radius, meets within the distance, nearest first.</summary>
        static List<RaycastHit> Cast(Ray ray, float radius, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 fromCenter = ray.origin - c.WorldCenter;
                float reach = c.WorldRadius + radius;
                if (fromCenter.sqrMagnitude <= reach * reach)
                    continue;
                float b = Vector3.Dot(fromCenter, ray.direction);
                float disc = b * b - fromCenter.sqrMagnitude + reach * reach;
                if (disc < 0f)
                    continue;
                float t = -b - (float)Math.Sqrt(disc);
                if (t < 0f || t > maxDistance)
                    continue;
                Vector3 at = ray.origin + ray.direction * t;
                hits.Add(new RaycastHit { collider = c, distance = t, point = at + (c.WorldCenter - at).normalized * radius });
            }
            return hits.OrderBy(h => h.distance).ToList();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers) => SphereCast(ray, 0f, out hitInfo, maxDistance, layerMask);

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
        {
            hitInfo = Cast(ray, radius, maxDistance, layerMask).FirstOrDefault();
            return hitInfo.collider != null;
        }

        /// <summary>The box is taken as a sphere of its largest half extent.</summary>
        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation,
            float maxDistance, int layerMask) =>
            Cast(new Ray(center, direction), Math.Max(halfExtents.x, Math.Max(halfExtents.y, halfExtents.z)), maxDistance, layerMask).ToArray();

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Colliders(layerMask).Where(c => Vector3.Distance(c.WorldCenter, position) < c.WorldRadius + radius).ToArray();
    }
}
