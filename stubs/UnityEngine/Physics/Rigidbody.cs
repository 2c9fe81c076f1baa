// Stand-in for UnityEngine.Rigidbody and Collision (part of the plain Unity engine stand-in, see README): the body
// stores its values and is not simulated (the player moves cars by setting positions).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [SerializeField] bool m_IsKinematic;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public Vector3 centerOfMass { get; set; }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }
    }

    public class Collision
    {
        internal Collision(Collider _other)
        {
            collider = _other;
            rigidbody = _other.attachedRigidbody;
        }

        public Collider collider { get; }
        public Rigidbody rigidbody { get; }

        public GameObject gameObject
        {
            get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }
}
