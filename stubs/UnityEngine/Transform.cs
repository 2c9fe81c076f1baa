// Stand-in for UnityEngine.Transform and RectTransform (part of the plain Unity engine stand-in, see README): a real
// hierarchy with local/world position, rotation and scale maths.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        [SerializeField] Vector3 m_LocalPosition = Vector3.zero;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;
        Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        internal void TakeOver(Transform _old)
        {
            m_LocalPosition = _old.m_LocalPosition;
            m_LocalRotation = _old.m_LocalRotation;
            m_LocalScale = _old.m_LocalScale;
            m_parent = _old.m_parent;
            if (m_parent != null)
            {
                m_parent.m_children[m_parent.m_children.IndexOf(_old)] = this;
            }
            m_children.AddRange(_old.m_children);
            m_children.ForEach(c => c.m_parent = this);
        }

        #region Hierarchy

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return m_parent == null ? this : m_parent.root; }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int _index)
        {
            return m_children[_index];
        }

        public IEnumerator GetEnumerator()
        {
            return m_children.ToList().GetEnumerator();
        }

        public void SetParent(Transform _parent)
        {
            SetParent(_parent, true);
        }

        public void SetParent(Transform _parent, bool worldPositionStays)
        {
            if (_parent == m_parent)
            {
                return;
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            List<GameObject> subtree = gameObject.Subtree().ToList();
            List<bool> before = subtree.Select(g => g.activeInHierarchy).ToList();
            DetachFromParent();
            m_parent = _parent;
            if (_parent != null)
            {
                _parent.m_children.Add(this);
                if (!gameObject.IsAsset || _parent.gameObject.IsAsset)
                {
                    gameObject.MoveToScene(_parent.gameObject.m_scene);
                }
            }
            if (worldPositionStays)
            {
                rotation = rot;
                Vector3 parentScale = _parent != null ? _parent.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Div(scale.x, parentScale.x), Div(scale.y, parentScale.y), Div(scale.z, parentScale.z));
                position = pos;
            }
            EngineLoop.RefreshActive(subtree, before);
        }

        static float Div(float _a, float _b)
        {
            return _b == 0f ? _a : _a / _b;
        }

        internal void DetachFromParent()
        {
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
                m_parent = null;
            }
        }

        public Transform Find(string _name)
        {
            Transform current = this;
            foreach (string part in _name.Split('/'))
            {
                current = current.m_children.FirstOrDefault(c => c.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        public bool IsChildOf(Transform _parent)
        {
            for (Transform t = this; t != null; t = t.m_parent)
            {
                if (t == _parent)
                {
                    return true;
                }
            }
            return false;
        }

        public int GetSiblingIndex()
        {
            // A transform with no parent always gives 0 in this stub, whereas Unity gives its
            // index among the scene's root objects.
            return m_parent != null ? m_parent.m_children.IndexOf(this) : 0;
        }

        public void SetSiblingIndex(int _index)
        {
            // A transform with no parent is left where it is in this stub, whereas Unity moves it
            // to the given place among the scene's root objects.
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
                m_parent.m_children.Insert(System.Math.Clamp(_index, 0, m_parent.m_children.Count), this);
            }
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        #endregion

        #region Space

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return m_parent == null ? m_LocalPosition : m_parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_LocalRotation : m_parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return m_parent == null ? m_LocalScale : Vector3.Scale(m_parent.lossyScale, m_LocalScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 TransformPoint(Vector3 _point)
        {
            Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, _point);
            return m_parent == null ? local : m_parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 _point)
        {
            Vector3 local = m_parent == null ? _point : m_parent.InverseTransformPoint(_point);
            Vector3 p = Quaternion.Inverse(m_LocalRotation) * (local - m_LocalPosition);
            return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
        }

        public Vector3 TransformDirection(Vector3 _direction)
        {
            return rotation * _direction;
        }

        public Vector3 InverseTransformDirection(Vector3 _direction)
        {
            return Quaternion.Inverse(rotation) * _direction;
        }

        public void SetPositionAndRotation(Vector3 _position, Quaternion _rotation)
        {
            position = _position;
            rotation = _rotation;
        }

        public void Translate(Vector3 _translation, Space _relativeTo = Space.Self)
        {
            position += _relativeTo == Space.Self ? TransformDirection(_translation) : _translation;
        }

        public void Translate(float _x, float _y, float _z, Space _relativeTo = Space.Self)
        {
            Translate(new Vector3(_x, _y, _z), _relativeTo);
        }

        public void Rotate(Vector3 _eulers, Space _relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(_eulers);
            if (_relativeTo == Space.Self)
            {
                m_LocalRotation = m_LocalRotation * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        public void Rotate(float _x, float _y, float _z, Space _relativeTo = Space.Self)
        {
            Rotate(new Vector3(_x, _y, _z), _relativeTo);
        }

        public void LookAt(Transform _target)
        {
            LookAt(_target.position);
        }

        public void LookAt(Vector3 _worldPosition)
        {
            Vector3 dir = _worldPosition - position;
            if (dir != Vector3.zero)
            {
                rotation = Quaternion.LookRotation(dir);
            }
        }

        #endregion
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_AnchoredPosition;
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { m_AnchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { m_AnchorMax = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return m_AnchoredPosition; }
            set
            {
                m_AnchoredPosition = value;
                // The anchored position is copied straight into the local position here, with
                // anchors, pivot and the parent's rect ignored; Unity works the local position out
                // from the anchor reference point inside the parent rect, so the two agree in
                // Unity only in special layouts.
                localPosition = new Vector3(value.x, value.y, localPosition.z);
            }
        }

        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(m_AnchoredPosition.x, m_AnchoredPosition.y, localPosition.z); }
            set
            {
                m_AnchoredPosition = new Vector2(value.x, value.y);
                localPosition = value;
            }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { m_Pivot = value; }
        }

        public Vector2 offsetMin
        {
            get { return m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
            set
            {
                Vector2 max = offsetMax;
                m_SizeDelta = max - value;
                anchoredPosition = value + Vector2.Scale(m_SizeDelta, m_Pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
            set
            {
                Vector2 min = offsetMin;
                m_SizeDelta = value - min;
                anchoredPosition = min + Vector2.Scale(m_SizeDelta, m_Pivot);
            }
        }

        public Rect rect
        {
            // The size here is sizeDelta alone, while in Unity it is sizeDelta plus the parent's
            // size times (anchorMax - anchorMin), so stretched anchors give a larger rect in Unity
            // than in this stub.
            get { return new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y); }
        }
    }
}
