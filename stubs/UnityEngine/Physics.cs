// Stand-in for the Unity engine: box colliders, layers, raycasts and trigger events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal Rigidbody Body()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Rigidbody r = t.GetComponent<Rigidbody>();
                if (r != null) return r;
            }
            return null;
        }

        internal bool Live() { return !destroyed && go.inScene && go.active; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                // The box is centred on the transform position and the rotation is ignored.
                // Unity's bounds include the collider's centre offset and enclose the rotated box.
                Vector3 s = transform.lossyScale, z = Vector3.Scale(size, s);
                return new Bounds(transform.position,
                    new Vector3(Math.Abs(z.x), Math.Abs(z.y), Math.Abs(z.z)));
            }
        }
    }

    public class Rigidbody : Component { }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct LayerMask
    {
        internal static readonly string[] names = new string[32];
        public int value;
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
        internal static void Reset()
        {
            Array.Clear(names, 0, 32);
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water";
        }
    }

    public static class Physics
    {
        internal static readonly bool[,] ignored = new bool[32, 32];

        public static void IgnoreLayerCollision(int a, int b) { IgnoreLayerCollision(a, b, true); }
        public static void IgnoreLayerCollision(int a, int b, bool ignore) { ignored[a, b] = ignored[b, a] = ignore; }

        public static bool Raycast(Ray ray, float distance, int layerMask)
        {
            RaycastHit h;
            return Cast(ray, 0, out h, distance, layerMask);
        }
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) { return Cast(ray, 0, out hit, distance, layerMask); }

        public static bool SphereCast(Ray ray, float radius, float distance, int layerMask)
        {
            RaycastHit h;
            return Cast(ray, radius, out h, distance, layerMask);
        }

        // The nearest non-trigger box (grown by radius) that the ray enters from outside within distance.
        static bool Cast(Ray ray, float radius, out RaycastHit hit, float distance, int layerMask)
        {
            hit = new RaycastHit();
            float best = distance;
            Vector3 o = ray.origin, d = ray.direction;
            foreach (Collider c in Host.colliders)
            {
                if (c.isTrigger || (layerMask & (1 << c.go.layer)) == 0 || !c.Live()) continue;
                Bounds b = c.bounds;
                // The sphere is approximated by the box grown by the radius on every axis. So a
                // ray passing near a corner counts as a hit where Unity's swept sphere would miss.
                Vector3 lo = b.min - Vector3.one * radius, hi = b.max + Vector3.one * radius;
                float tin = float.NegativeInfinity, tout = float.PositiveInfinity;
                if (!Slab(o.x, d.x, lo.x, hi.x, ref tin, ref tout) || !Slab(o.y, d.y, lo.y, hi.y, ref tin, ref tout)
                    || !Slab(o.z, d.z, lo.z, hi.z, ref tin, ref tout) || tin < 0 || tin > best) continue;
                best = tin;
                hit.collider = c;
                hit.point = o + d * tin;
            }
            return hit.collider != null;
        }

        static bool Slab(float o, float d, float lo, float hi, ref float tin, ref float tout)
        {
            if (Math.Abs(d) < 1e-9f) return o >= lo && o <= hi;
            float a = (lo - o) / d, b = (hi - o) / d;
            if (a > b) { float t = a; a = b; b = t; }
            tin = Math.Max(tin, a);
            tout = Math.Min(tout, b);
            return tin <= tout;
        }

        static Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();

        internal static void Reset()
        {
            touching.Clear();
            Array.Clear(ignored, 0, ignored.Length);
        }

        // Sends OnTriggerEnter/OnTriggerExit for pairs that started or stopped overlapping.
        internal static void Triggers()
        {
            // Only enter and exit events are sent here, while Unity also sends OnTriggerStay on
            // every physics step for each pair that is still overlapping.
            var live = new List<Collider>();
            foreach (Collider c in Host.colliders) if (c.Live()) live.Add(c);
            int n = live.Count;
            var boxes = new Bounds[n];
            var bodies = new Rigidbody[n];
            for (int i = 0; i < n; i++) { boxes[i] = live[i].bounds; bodies[i] = live[i].Body(); }
            var order = new int[n];
            for (int i = 0; i < n; i++) order[i] = i;
            Array.Sort(order, (a, b) => boxes[a].min.x.CompareTo(boxes[b].min.x));
            var now = new Dictionary<long, Collider[]>();
            for (int i = 0; i < n; i++)
            {
                int a = order[i];
                float maxX = boxes[a].max.x;
                for (int j = i + 1; j < n; j++)
                {
                    int b = order[j];
                    if (boxes[b].min.x > maxX) break;
                    Collider ca = live[a], cb = live[b];
                    if (!ca.isTrigger && !cb.isTrigger) continue;
                    if ((bodies[a] == null && bodies[b] == null) || bodies[a] == bodies[b] && bodies[a] != null) continue;
                    if (ignored[ca.go.layer, cb.go.layer] || !boxes[a].Intersects(boxes[b])) continue;
                    if (ca.id > cb.id) { Collider t = ca; ca = cb; cb = t; }
                    now[((long)ca.id << 32) | (uint)cb.id] = new[] { ca, cb };
                }
            }
            var old = touching;
            touching = now;
            foreach (var p in now)
                if (!old.ContainsKey(p.Key)) Pair(p.Value, "OnTriggerEnter");
            foreach (var p in old)
                if (!now.ContainsKey(p.Key)) Pair(p.Value, "OnTriggerExit");
        }

        static void Pair(Collider[] p, string msg)
        {
            for (int i = 0; i < 2; i++)
            {
                Collider self = p[i], other = p[1 - i];
                if (!self.destroyed && self.go.active && !self.go.destroyed) Host.Send(self.go, msg, other, true, false);
            }
        }
    }
}
