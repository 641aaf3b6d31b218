// Stand-in for UnityEngine's Collision, ContactPoint and RaycastHit.
namespace UnityEngine
{
    public class Collision
    {
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
    }

    /// <summary>
    /// Unity's ContactPoint also gives the point and the colliders; this one carries only the
    /// normal.
    /// </summary>
    public struct ContactPoint
    {
        internal ContactPoint(Vector3 normal) { this.normal = normal; }

        public Vector3 normal { get; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform => collider == null ? null : rigidbody != null ? rigidbody.transform : collider.transform;
    }
}
