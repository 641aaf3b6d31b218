// Stand-in for UnityEngine's Physics: queries against colliders' world bounds and a plain per-frame step (no gravity).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void ResetState() { touching.Clear(); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = RaycastAll(ray, maxDistance).OrderBy(h => h.distance).FirstOrDefault();
            return hitInfo.collider != null;
        }

        // A collider whose bounds hold the ray's origin is not hit, as in Unity.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Active())
            {
                Bounds b = c.bounds;
                float t;
                if (b.Contains(ray.origin) || !b.IntersectRay(ray, out t) || t > maxDistance) continue;
                Vector3 p = ray.GetPoint(t);
                hits.Add(new RaycastHit { point = p, distance = t, collider = c });
            }
            return hits.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            // Measures the distance to each collider's box, so it can report a sphere collider
            // that Unity's sphere test would miss.
            return Active().Where(c => (c.bounds.ClosestPoint(position) - position).magnitude <= radius).ToArray();
        }

        /// <summary>
        /// Unlike Unity, no gravity is applied, angular velocity is never integrated, and only
        /// FreezeAll stops motion because other constraint flags are ignored.
        /// </summary>
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>())
            {
                if (r.isKinematic || r.constraints == RigidbodyConstraints.FreezeAll) continue;
                r.velocity += r.acceleration * dt;
                r.acceleration = Vector3.zero;
                r.transform.position += r.velocity * dt;
                r.velocity *= 1f / (1f + r.drag * dt);
            }

            Collider[] cols = Active();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (a.attachedRigidbody == b.attachedRigidbody || !a.bounds.Intersects(b.bounds)) continue;
                    if (touching.Contains((b, a))) { a = cols[j]; b = cols[i]; }
                    now.Add((a, b));
                    bool isNew = !touching.Contains((a, b));
                    // Solid pairs get only OnCollisionEnter, while Unity also sends
                    // OnCollisionStay and OnCollisionExit.
                    if (a.isTrigger || b.isTrigger) Send(a, b, isNew ? "OnTriggerEnter" : "OnTriggerStay", b, a);
                    else Collide(a, b, isNew);
                }
            // Like Unity, no exit is sent when a collider was disabled, deactivated or destroyed.
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && cols.Contains(a) && cols.Contains(b))
                    Send(a, b, "OnTriggerExit", b, a);
            touching = now;
        }

        // Pushes dynamic bodies apart along the axis of least penetration and reflects their velocity off the surface;
        // on a new contact sends OnCollisionEnter to both.
        static void Collide(Collider a, Collider b, bool isNew)
        {
            Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            Rigidbody da = ra != null && !ra.isKinematic ? ra : null, db = rb != null && !rb.isKinematic ? rb : null;
            if (da == null && db == null) return;
            Bounds ba = a.bounds, bb = b.bounds;
            Vector3 delta = ba.center - bb.center;
            int k = Axis(ba.extents + bb.extents - Abs(delta));
            float depth = A(ba.extents + bb.extents, k) - Math.Abs(A(delta, k));
            Vector3 n = Unit(k, A(delta, k) >= 0 ? 1 : -1);
            Vector3 va = ra != null ? ra.velocity : Vector3.zero, vb = rb != null ? rb.velocity : Vector3.zero;
            // Mass is ignored and each dynamic body takes half the push, where Unity weighs the
            // response by mass.
            float share = db == null ? 1 : da == null ? 0 : 0.5f;
            Push(da, n, depth * share);
            Push(db, -n, depth * (1 - share));
            if (!isNew) return;
            Send(a, b, "OnCollisionEnter",
                new Collision { collider = b, contacts = new[] { new ContactPoint(n) }, relativeVelocity = vb - va },
                new Collision { collider = a, contacts = new[] { new ContactPoint(-n) }, relativeVelocity = va - vb });
        }

        static void Push(Rigidbody r, Vector3 n, float depth)
        {
            if (r == null) return;
            r.transform.position += n * depth;
            float into = Vector3.Dot(r.velocity, n);
            // The velocity into the surface is mirrored, which is a full bounce, while Unity's
            // default material gives no bounce.
            if (into < 0) r.velocity -= n * (2 * into);
        }

        static void Send(Collider a, Collider b, string message, object toA, object toB)
        {
            a.gameObject.SendMessage(message, toA, SendMessageOptions.DontRequireReceiver);
            b.gameObject.SendMessage(message, toB, SendMessageOptions.DontRequireReceiver);
        }

        static Collider[] Active() { return Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray(); }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
        static float A(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
        static int Axis(Vector3 v) { return v.x <= v.y && v.x <= v.z ? 0 : v.y <= v.z ? 1 : 2; }
        static Vector3 Unit(int i, float s) { return new Vector3(i == 0 ? s : 0, i == 1 ? s : 0, i == 2 ? s : 0); }
    }
}
