// Stand-in for UnityEngine.Physics and RaycastHit (part of the plain Unity engine stand-in, see README): each
// physics step an overlap test of collider bounds sends OnTriggerEnter/OnTriggerExit and OnCollisionEnter;
// Linecast tests the segment against the bounds of the colliders in the layer mask.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
    }

    public static class Physics
    {
        sealed class Contact
        {
            public Collider A;
            public Collider B;
            public bool Trigger;
        }

        static readonly Dictionary<(int, int), Contact> s_contacts = new Dictionary<(int, int), Contact>();

        #region Overlaps

        static bool Dynamic(Rigidbody _body)
        {
            return _body != null && !_body.isKinematic;
        }

        /// <summary>
        /// Pairs are tested by overlap of their axis-aligned bounds, not by the collider shapes as
        /// in Unity, and only the enter messages and OnTriggerExit are sent, never OnCollisionExit
        /// or the Stay messages that Unity sends on every physics step.
        /// </summary>
        internal static void Step()
        {
            Collider.s_all.RemoveAll(c => c.m_destroyed);
            List<Collider> live = Collider.s_all.Where(c => c.IsLive).ToList();
            Dictionary<(int, int), Contact> now = new Dictionary<(int, int), Contact>();
            for (int i = 0; i < live.Count; i++)
            {
                Collider a = live[i];
                Rigidbody ra = a.attachedRigidbody;
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider b = live[j];
                    Rigidbody rb = b.attachedRigidbody;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // A trigger pair is reported here even when neither collider has a rigidbody,
                    // whereas Unity sends trigger messages only when at least one side has a
                    // rigidbody.
                    if (ra == rb || (!trigger && !Dynamic(ra) && !Dynamic(rb)) || !a.bounds.Intersects(b.bounds))
                    {
                        continue;
                    }
                    (int, int) key = a.GetInstanceID() < b.GetInstanceID() ? (a.GetInstanceID(), b.GetInstanceID()) : (b.GetInstanceID(), a.GetInstanceID());
                    now[key] = s_contacts.TryGetValue(key, out Contact old) ? old : new Contact { A = a, B = b, Trigger = trigger };
                }
            }
            List<Contact> left = s_contacts.Where(p => !now.ContainsKey(p.Key)).Select(p => p.Value).ToList();
            List<Contact> entered = now.Where(p => !s_contacts.ContainsKey(p.Key)).Select(p => p.Value).ToList();
            s_contacts.Clear();
            foreach (KeyValuePair<(int, int), Contact> p in now)
            {
                s_contacts.Add(p.Key, p.Value);
            }
            foreach (Contact c in left.Where(c => c.Trigger))
            {
                Send(c.A, "OnTriggerExit", c.B);
                Send(c.B, "OnTriggerExit", c.A);
            }
            foreach (Contact c in entered)
            {
                if (c.Trigger)
                {
                    Send(c.A, "OnTriggerEnter", c.B);
                    Send(c.B, "OnTriggerEnter", c.A);
                }
                else
                {
                    Send(c.A, "OnCollisionEnter", new Collision(c.B));
                    Send(c.B, "OnCollisionEnter", new Collision(c.A));
                }
            }
        }

        // to the collider's GameObject and to its rigidbody's, when that is another one
        static void Send(Collider _self, string _message, object _arg)
        {
            if (_self.m_destroyed)
            {
                return;
            }
            GameObject own = _self.gameObject;
            Deliver(own, _message, _arg);
            Rigidbody body = _self.attachedRigidbody;
            if (body != null && body.gameObject != own)
            {
                Deliver(body.gameObject, _message, _arg);
            }
        }

        static void Deliver(GameObject _go, string _message, object _arg)
        {
            if (_go == null || !_go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in _go.m_components.ToList())
            {
                if (c is Behaviour && !c.m_destroyed)
                {
                    EngineLoop.SendMessage(c, _message, _arg);
                }
            }
        }

        #endregion

        #region Casts

        public static bool Linecast(Vector3 _start, Vector3 _end, int _layerMask)
        {
            return Linecast(_start, _end, out RaycastHit hit, _layerMask);
        }

        /// <summary>
        /// The hit is found against bounds rather than collider shapes, and only point is filled
        /// in, unlike Unity, which also sets collider, normal and distance.
        /// </summary>
        public static bool Linecast(Vector3 _start, Vector3 _end, out RaycastHit _hitInfo, int _layerMask)
        {
            _hitInfo = default(RaycastHit);
            float best = float.MaxValue;
            foreach (Collider c in Collider.s_all.Where(c => c.IsLive && (_layerMask & (1 << c.gameObject.layer)) != 0).ToList())
            {
                Bounds b = c.bounds;
                if (!b.Contains(_start) && Enter(b, _start, _end, out float t) && t < best)
                {
                    best = t;
                    _hitInfo.point = Vector3.LerpUnclamped(_start, _end, t);
                }
            }
            return best <= 1f;
        }

        // where along the segment (0..1) it enters the box
        static bool Enter(Bounds _b, Vector3 _from, Vector3 _to, out float _t)
        {
            float[] from = { _from.x, _from.y, _from.z };
            float[] to = { _to.x, _to.y, _to.z };
            float[] min = { _b.min.x, _b.min.y, _b.min.z };
            float[] max = { _b.max.x, _b.max.y, _b.max.z };
            float lo = 0f, hi = 1f;
            for (int i = 0; i < 3; i++)
            {
                float d = to[i] - from[i];
                if (Mathf.Abs(d) < 1e-7f)
                {
                    if (from[i] < min[i] || from[i] > max[i])
                    {
                        _t = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - from[i]) / d, t2 = (max[i] - from[i]) / d;
                lo = Math.Max(lo, Math.Min(t1, t2));
                hi = Math.Min(hi, Math.Max(t1, t2));
            }
            _t = lo;
            return lo <= hi;
        }

        #endregion
    }
}
