// Stand-in for the Unity engine: box colliders, trigger contacts and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal Vector3 min => transform.position + center - size / 2;
        internal Vector3 max => transform.position + center + size / 2;

        internal static IEnumerable<Collider> live() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>();

        // When two colliders start to overlap, OnTriggerEnter goes to the behaviours on each side.
        internal static void touch()
        {
            var all = live().Select(c => (c, lo: c.min, hi: c.max)).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int k = i + 1; k < all.Length; k++)
                {
                    var (a, b) = (all[i], all[k]);
                    if (a.lo.x < b.hi.x && b.lo.x < a.hi.x && a.lo.y < b.hi.y && b.lo.y < a.hi.y && a.lo.z < b.hi.z && b.lo.z < a.hi.z)
                        now.Add((a.c, b.c));
                }
            foreach (var (a, b) in now.Where(p => !contacts.Contains(p)).ToArray())
            {
                foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToArray()) Engine.send(m, "OnTriggerEnter", b);
                foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToArray()) Engine.send(m, "OnTriggerEnter", a);
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        // The nearest box on the ray; a box that holds the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            Vector3 d = direction / direction.magnitude;
            float best = float.MaxValue;
            foreach (Collider c in Collider.live())
            {
                Vector3 lo = c.min, hi = c.max;
                float near = float.MinValue, far = float.MaxValue;
                bool inside = true, miss = false;
                foreach (var (o, v, a, b) in new[] { (origin.x, d.x, lo.x, hi.x), (origin.y, d.y, lo.y, hi.y), (origin.z, d.z, lo.z, hi.z) })
                {
                    inside &= o > a && o < b;
                    if (Math.Abs(v) < 1e-9f) { miss |= o < a || o > b; continue; }
                    float t1 = (a - o) / v, t2 = (b - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (inside || miss || near > far || near < 0 || near >= best) continue;
                best = near;
                hitInfo = new RaycastHit { collider = c, distance = near };
            }
            return hitInfo.collider != null;
        }
    }
}
