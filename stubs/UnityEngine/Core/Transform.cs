// Stand-in for the Unity engine (UnityEngine.Transform, RectTransform, Space): local TRS kept per object,
// world values computed through the parent chain with Unity's math.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        protected Transform()
        {
        }

        internal Transform(bool plain)
        {
        }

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
            get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            // This multiplies the local scales component by component up the parent chain and
            // ignores rotation, while Unity derives lossyScale from the world matrix, so the two
            // differ under a rotated parent with non-uniform scale.
            get { return (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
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

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
            return (object)m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = (object)m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            return Vector3.Scale(InverseScale(m_LocalScale), Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition));
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        private static Vector3 InverseScale(Vector3 s)
        {
            return new Vector3(s.x == 0f ? 0f : 1f / s.x, s.y == 0f ? 0f : 1f / s.y, s.z == 0f ? 0f : 1f / s.z);
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position = position + (relativeTo == Space.World ? translation : TransformDirection(translation));
        }

        public void Rotate(Vector3 eulerAngles)
        {
            ApplyRotation(Quaternion.Euler(eulerAngles));
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            ApplyRotation(Quaternion.Euler(xAngle, yAngle, zAngle));
        }

        public void Rotate(Vector3 axis, float angle)
        {
            ApplyRotation(Quaternion.AngleAxis(angle, axis));
        }

        private void ApplyRotation(Quaternion q)
        {
            m_LocalRotation = m_LocalRotation * q;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 0f)
            {
                rotation = Quaternion.LookRotation(dir, worldUp);
            }
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t;
            }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if ((object)parent == (object)m_Parent || m_Destroyed)
            {
                return;
            }
            for (Transform t = parent; (object)t != null; t = t.m_Parent)
            {
                if ((object)t == this)
                {
                    Debug.LogError("Cannot make " + name + " a child of itself or of one of its children.");
                    return;
                }
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            if ((object)m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = parent;
            if ((object)parent != null)
            {
                parent.m_Children.Add(this);
            }
            if (worldPositionStays)
            {
                rotation = rot;
                position = pos;
                m_LocalScale = (object)parent == null ? scale : Vector3.Scale(scale, InverseScale(parent.lossyScale));
            }
            Engine.OnParentChanged(m_GameObject);
        }

        public void DetachChildren()
        {
            foreach (Transform child in m_Children.ToArray())
            {
                child.SetParent(null, true);
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public int GetChildCount()
        {
            return m_Children.Count;
        }

        /// <summary>
        /// An index outside 0 to childCount - 1 throws the List's ArgumentOutOfRangeException here,
        /// where Unity throws a UnityException instead.
        /// </summary>
        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }

        // Finds a direct child by name, or a descendant by "a/b" path; inactive children count too.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform found = null;
                foreach (Transform child in t.m_Children)
                {
                    if (child.m_GameObject.m_Name == part)
                    {
                        found = child;
                        break;
                    }
                }
                if ((object)found == null)
                {
                    return null;
                }
                t = found;
            }
            return t;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public int GetSiblingIndex()
        {
            // A root object always gives 0 here, and SetSiblingIndex leaves root objects
            // untouched, whereas Unity orders root objects within their scene.
            return (object)m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if ((object)m_Parent == null)
            {
                return;
            }
            List<Transform> list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        internal virtual void CopyFrom(Transform src)
        {
            m_LocalPosition = src.m_LocalPosition;
            m_LocalRotation = src.m_LocalRotation;
            m_LocalScale = src.m_LocalScale;
        }

        // Puts t in this transform's place (AddComponent<RectTransform> on a plain object).
        internal void ReplaceWith(Transform t)
        {
            GameObject go = m_GameObject;
            t.m_GameObject = go;
            t.CopyFrom(this);
            t.m_Parent = m_Parent;
            if ((object)m_Parent != null)
            {
                m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = t;
            }
            foreach (Transform child in m_Children)
            {
                child.m_Parent = t;
                t.m_Children.Add(child);
            }
            m_Children.Clear();
            m_Parent = null;
            go.m_Components[go.m_Components.IndexOf(this)] = t;
            go.m_Transform = t;
            m_Destroyed = true;
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Anchors, pivot and size are only stored here, with Unity's defaults for a new
        /// RectTransform. No rect, corners or position is derived from them and nothing lays the
        /// object out, unlike Unity, where changing them moves and resizes it.
        /// </summary>
        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        internal RectTransform()
            : base(true)
        {
        }

        // Anchored position is kept as the local position (exact for point anchors on a centred parent).
        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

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

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { m_Pivot = value; }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            RectTransform rt = src as RectTransform;
            if ((object)rt != null)
            {
                m_AnchorMin = rt.m_AnchorMin;
                m_AnchorMax = rt.m_AnchorMax;
                m_Pivot = rt.m_Pivot;
                m_SizeDelta = rt.m_SizeDelta;
            }
        }
    }
}
