// Stand-in for UnityEngine.Collider, BoxCollider and SphereCollider (part of the plain Unity engine stand-in, see
// README): enabled, isTrigger, the attached rigidbody and world-space bounds for the overlap test in Physics.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal static readonly List<Collider> s_all = new List<Collider>();

        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        static Collider()
        {
            EngineLoop.PhysicsStep += Physics.Step;
        }

        public Collider()
        {
            s_all.Add(this);
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public Rigidbody attachedRigidbody
        {
            get { return m_gameObject != null ? m_gameObject.GetComponentInParent<Rigidbody>() : null; }
        }

        /// <summary>
        /// Unity reports empty bounds for a collider that is disabled or on an inactive object.
        /// Here this property and its overrides compute the box whatever enabled and
        /// activeInHierarchy are, and IsLive is the separate check for both.
        /// </summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        internal bool IsLive
        {
            get { return !m_destroyed && m_Enabled && m_gameObject != null && m_gameObject.activeInHierarchy; }
        }

        // the axis-aligned box around a box of the given half sizes turned by _rotation
        internal static Bounds Box(Vector3 _center, Quaternion _rotation, Vector3 _extents)
        {
            Vector3 ax = _rotation * new Vector3(_extents.x, 0f, 0f);
            Vector3 ay = _rotation * new Vector3(0f, _extents.y, 0f);
            Vector3 az = _rotation * new Vector3(0f, 0f, _extents.z);
            Vector3 e = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            return new Bounds(_center, e * 2f);
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        public override Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 s = Vector3.Scale(m_Size, t.lossyScale) * 0.5f;
                return Box(t.TransformPoint(m_Center), t.rotation, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        public override Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 s = t.lossyScale;
                float r = m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                return new Bounds(t.TransformPoint(m_Center), Vector3.one * (2f * r));
            }
        }
    }
}
