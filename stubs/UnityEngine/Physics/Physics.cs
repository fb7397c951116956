// Stand-in for the Unity engine (UnityEngine.Physics): plain, headless; see README.
// Colliders are boxes given by their world AABB (Collider.bounds). Queries test the enabled colliders
// on active objects, triggers included (Unity's default), nearest hit first; as in Unity, a ray does
// not hit a collider that contains its origin.
// Triggers: once a frame (StepTriggers, called by the loop before Start/Update) every pair of enabled
// colliders on active objects where at least one is a trigger and whose AABBs overlap (touching counts)
// gets OnTriggerEnter(other) in the first frame, OnTriggerStay(other) in later frames and
// OnTriggerExit(other) once they part or one side is disabled, deactivated or destroyed; the enabled
// Behaviours of both sides get it. Unity also wants a Rigidbody on one side of the pair; this stand-in
// does not (nothing is simulated, and the scenes carry no bodies on moving characters). Colliders under
// the same hierarchy root never trigger each other.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(origin, direction, out RaycastHit _, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        /// <summary>Every collider the ray enters within maxDistance, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f) return hits.ToArray();
            foreach (Collider c in LiveColliders()) {
                if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
                float enter;
                if (!RayEntersBox(origin, dir, c.bounds, out enter) || enter > maxDistance) continue;
                hits.Add(new RaycastHit { m_Collider = c, m_Point = origin + dir * enter, m_Distance = enter });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        /// <summary>Colliders whose box lies within radius of position.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            var found = new List<Collider>();
            foreach (Collider c in LiveColliders()) {
                if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
                if (c.bounds.SqrDistance(position) <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }

        /// <summary>Slab test: distance at which the ray enters the box; false when it misses or starts inside.</summary>
        static bool RayEntersBox(Vector3 o, Vector3 d, Bounds b, out float enter)
        {
            enter = 0f;
            if (b.Contains(o)) return false;
            Vector3 min = b.min, max = b.max;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++) {
                if (d[i] == 0f) {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > near) near = t1;
                if (t2 < far) far = t2;
                if (near > far || far < 0f) return false;
            }
            enter = near;
            return near >= 0f;
        }

        static bool IsLive(Collider c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        static List<Collider> LiveColliders()
        {
            var live = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (IsLive(c)) live.Add(c);
            return live;
        }

        // Trigger pairs that overlapped in the last step, in the order they started.
        static List<(Collider, Collider)> touching = new List<(Collider, Collider)>();

        internal static void StepTriggers()
        {
            List<Collider> live = LiveColliders();
            var boxes = new Bounds[live.Count];
            for (int i = 0; i < live.Count; i++) boxes[i] = live[i].bounds;

            var now = new List<(Collider, Collider)>();
            var nowSet = new HashSet<(Collider, Collider)>(PairComparer.instance);
            for (int i = 0; i < live.Count; i++) {
                for (int j = i + 1; j < live.Count; j++) {
                    Collider a = live[i], b = live[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.transform.root == b.transform.root) continue;
                    if (!boxes[i].Intersects(boxes[j])) continue;
                    now.Add((a, b));
                    nowSet.Add((a, b));
                }
            }

            var before = new HashSet<(Collider, Collider)>(touching, PairComparer.instance);
            List<(Collider, Collider)> ended = touching.FindAll(p => !nowSet.Contains(p));
            var next = touching.FindAll(p => nowSet.Contains(p));
            next.AddRange(now.FindAll(p => !before.Contains(p)));
            touching = next;

            foreach (var (a, b) in ended) {
                Send(a, "OnTriggerExit", b);
                Send(b, "OnTriggerExit", a);
            }
            foreach (var (a, b) in now) {
                string message = before.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(a, message, b);
                Send(b, message, a);
            }
        }

        /// <summary>To the enabled Behaviours of target's object, while it is alive and active.</summary>
        static void Send(Collider target, string message, Collider other)
        {
            if (target == null || !target.gameObject.activeInHierarchy) return;
            target.gameObject.SendMessageToEnabled(message, other);
        }

        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public static readonly PairComparer instance = new PairComparer();

            public bool Equals((Collider, Collider) x, (Collider, Collider) y) =>
                (ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2)) ||
                (ReferenceEquals(x.Item1, y.Item2) && ReferenceEquals(x.Item2, y.Item1));

            public int GetHashCode((Collider, Collider) p) =>
                RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
        }
    }
}
