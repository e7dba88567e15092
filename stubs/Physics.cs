// Stand-in for the Unity engine's physics, not Unity's code: box colliders as bounds, bodies moved
// by their velocity, contacts sent as messages, and line casts against the bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = Vector3.one;
        public Bounds bounds => new Bounds(transform.position, size);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Collision
    {
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignored.Add((layer1, layer2)); ignored.Add((layer2, layer1)); }
            else { ignored.Remove((layer1, layer2)); ignored.Remove((layer2, layer1)); }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Linecast(origin, origin + direction.normalized * maxDistance, out hitInfo, layerMask);

        // The nearest collider on a layer of the mask that the segment enters; one holding the start is not hit.
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                Bounds b = c.bounds;
                if ((layerMask & 1 << c.gameObject.layer) == 0 || b.Contains(start) || !Enters(b, start, end, out float t) || t >= nearest) continue;
                nearest = t;
                hitInfo = new RaycastHit { collider = c, point = start + (end - start) * t };
            }
            return hitInfo.collider is not null;
        }

        static bool Enters(Bounds b, Vector3 s, Vector3 e, out float t)
        {
            float t0 = 0, t1 = 1;
            for (int i = 0; i < 3; i++)
            {
                float d = e[i] - s[i], near = (b.min[i] - s[i]) / d, far = (b.max[i] - s[i]) / d;
                t0 = Math.Max(t0, Math.Min(near, far));
                t1 = Math.Min(t1, Math.Max(near, far));
            }
            t = t0;
            return t0 <= t1;
        }

        static Vector3 Velocity(Collider c) => c.GetComponent<Rigidbody>()?.velocity ?? Vector3.zero;

        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                if (!body.isKinematic) body.transform.position += body.velocity * deltaTime;

            Collider[] all = Object.FindObjectsOfType<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Any two intersecting colliders on different objects get a message here even
                    // with no Rigidbody on either, unlike Unity, which needs one on at least one
                    // of the pair; nor are stay or exit messages ever sent.
                    if (a.gameObject == b.gameObject || ignored.Contains((a.gameObject.layer, b.gameObject.layer)) || !a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.Send("OnTriggerEnter", b);
                        b.gameObject.Send("OnTriggerEnter", a);
                    }
                    else
                    {
                        a.gameObject.Send("OnCollisionEnter", new Collision { relativeVelocity = Velocity(a) - Velocity(b) });
                        b.gameObject.Send("OnCollisionEnter", new Collision { relativeVelocity = Velocity(b) - Velocity(a) });
                    }
                }
            touching = now;
        }
    }
}
