// Stand-in for UnityEngine's Collider, BoxCollider, SphereCollider and PhysicMaterial (world bounds are axis-aligned boxes).
using System;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        [field: SerializeField] public bool isTrigger { get; set; }
        [field: SerializeField] public PhysicMaterial sharedMaterial { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public abstract Bounds bounds { get; }

        internal Vector3 WorldPoint(Vector3 local) => transform.position + transform.rotation * Vector3.Scale(local, transform.lossyScale);
    }

    public class BoxCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale);
                Quaternion r = transform.rotation;
                Vector3 ext = Physics.Abs(r * new Vector3(s.x, 0, 0)) + Physics.Abs(r * new Vector3(0, s.y, 0)) + Physics.Abs(r * new Vector3(0, 0, s.z));
                return new Bounds(WorldPoint(center), ext);
            }
        }
    }

    public class SphereCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public float radius { get; set; } = 0.5f;

        /// <summary>
        /// Physics here tests only this box, so a sphere collides and is hit by rays as a cube,
        /// unlike Unity.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 s = Physics.Abs(transform.lossyScale);
                float d = 2 * radius * Math.Max(s.x, Math.Max(s.y, s.z));
                return new Bounds(WorldPoint(center), new Vector3(d, d, d));
            }
        }
    }

    public class PhysicMaterial : Object
    {
    }
}
