// Stand-in for UnityEngine's Rigidbody (moved by Physics.Simulate, no gravity).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        internal Vector3 acceleration;

        public Vector3 velocity { get; set; }
        /// <summary>
        /// Stored, but never turns the body, unlike Unity.
        /// </summary>
        public Vector3 angularVelocity { get; set; }
        [field: SerializeField] public float mass { get; set; } = 1;
        [field: SerializeField] public float drag { get; set; }
        [field: SerializeField] public bool isKinematic { get; set; }
        [field: SerializeField] public RigidbodyConstraints constraints { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse) velocity += force / mass;
            else acceleration += force / mass;
        }
    }
}
