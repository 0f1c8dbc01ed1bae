// Stands in for the engine: UnityEngine.Transform, the hierarchy and plain stored position, rotation and scale
// (world position = parent position + localPosition; no rotation or scale of the parent is applied).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal List<Transform> children = new List<Transform>();
        Vector3 m_LocalPosition;
        Vector3 m_LocalEuler;
        Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
        }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalEuler; } set { m_LocalEuler = value; } }
        public Vector3 eulerAngles
        {
            // as the engine gives them, each angle in 0..360
            get { Vector3 e = m_Parent == null ? m_LocalEuler : m_Parent.eulerAngles + m_LocalEuler; return new Vector3((e.x % 360f + 360f) % 360f, (e.y % 360f + 360f) % 360f, (e.z % 360f + 360f) % 360f); }
            set { m_LocalEuler = m_Parent == null ? value : value - m_Parent.eulerAngles; }
        }
        public Quaternion localRotation { get { return Quaternion.Euler(m_LocalEuler); } set { m_LocalEuler = value.eulerAngles; } }
        public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }
        /// <summary>
        /// Unity composes the turn with the current rotation about the local axes, but this stub
        /// only adds the three angles to the stored Euler angles.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) { m_LocalEuler += new Vector3(xAngle, yAngle, zAngle); }

        /// <summary>
        /// Unity's TransformPoint also applies this transform's rotation and scale, but here the
        /// point is only offset by the world position. From an object at (5,2,0), the point (1,0,0)
        /// gives (6,2,0) whatever its rotation or scale.
        /// </summary>
        public Vector3 TransformPoint(Vector3 position) { return this.position + position; }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool was = go.activeInHierarchy;
            Vector3 world = position, euler = eulerAngles;
            SetParentRaw(parent);
            if (worldPositionStays) { position = world; eulerAngles = euler; }
            if (was != go.activeInHierarchy) { if (was) GameObject.Deactivate(go, false); else GameObject.Activate(go); }
        }
        internal void SetParentRaw(Transform p)
        {
            if (m_Parent != null) m_Parent.children.Remove(this);
            m_Parent = p;
            if (p != null) p.children.Add(this);
        }

        // Finds a child by name or by a path of names ("a/b"), active or not. On a blank placeholder a
        // missing child is made as a blank placeholder, as the prefab it stands for would hold it.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = t.children.Find(c => c.name == part);
                if (next == null && t.go.placeholder)
                {
                    GameObject g = new GameObject(part);
                    g.placeholder = true;
                    g.transform.SetParentRaw(t);
                    next = g.transform;
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null) return;
            List<Transform> list = m_Parent.children;
            list.Remove(this);
            list.Insert(System.Math.Max(0, System.Math.Min(index, list.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        internal virtual void CopyTo(Transform t)
        {
            t.m_LocalPosition = m_LocalPosition; t.m_LocalEuler = m_LocalEuler; t.m_LocalScale = m_LocalScale;
        }
    }
}
