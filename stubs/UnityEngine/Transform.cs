// Stand-in for the Unity engine's Transform (the Unity engine is not available here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 m_localPosition = new Vector3(0f, 0f, 0f);
        Quaternion m_localRotation = new Quaternion(0f, 0f, 0f, 1f);
        Vector3 m_localScale = new Vector3(1f, 1f, 1f);

        // ---- local values ----

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

        // ---- world values (world = parent's TRS applied to the local TRS) ----

        public Vector3 position
        {
            get { return (object)m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = (object)m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = (object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        /// <summary>
        /// Multiplies the scales up the chain component by component and ignores rotation. Under a
        /// rotated parent with unequal scale axes, this can differ from Unity's lossyScale, which
        /// is read from the world matrix.
        /// </summary>
        public Vector3 lossyScale
        {
            get { return (object)m_parent == null ? m_localScale : Mul(m_parent.lossyScale, m_localScale); }
        }

        public Vector3 right { get { return rotation * new Vector3(1f, 0f, 0f); } }
        public Vector3 up { get { return rotation * new Vector3(0f, 1f, 0f); } }
        public Vector3 forward
        {
            get { return rotation * new Vector3(0f, 0f, 1f); }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = m_localPosition + m_localRotation * Mul(m_localScale, p);
            return (object)m_parent == null ? inParent : m_parent.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = (object)m_parent == null ? p : m_parent.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(m_localRotation) * (inParent - m_localPosition), m_localScale);
        }

        public void Rotate(Vector3 eulerAngles) { m_localRotation = m_localRotation * Quaternion.Euler(eulerAngles); }

        static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == (object)m_parent) return;
            for (Transform t = p; (object)t != null; t = t.m_parent)
                if ((object)t == this) { Debug.LogError("Cannot make '" + name + "' a child of itself."); return; }
            GameObject go = gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            SetParentRaw(p);
            if ((object)p == null) Engine.AddRoot(go); else Engine.RemoveRoot(go);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                m_localScale = (object)p == null ? ws : Div(ws, p.lossyScale);
            }
            bool nowActive = go.activeInHierarchy;
            if (wasActive != nowActive)
            {
                if (nowActive) Engine.Activate(go); else Engine.Deactivate(go);
            }
        }

        // Relinks parent and children only (no world-value keeping, no roots list, no life cycle).
        internal void SetParentRaw(Transform p)
        {
            if ((object)m_parent != null) RemoveRef(m_parent.children, this);
            m_parent = p;
            if ((object)p != null) p.children.Add(this);
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        // Finds a child by name or by path "a/b/c". Under a placeholder a missing child is made
        // (an empty, active placeholder of that name).
        public Transform Find(string n) { return Walk(n, true); }

        /// <summary>
        /// This does the same walk as Find, so under a placeholder a missing child is made here
        /// too. Unity's Find and FindChild return null when no child of that name exists.
        /// </summary>
        public Transform FindChild(string n) { return Walk(n, true); }

        internal Transform Walk(string path, bool create)
        {
            if (path == null) return null;
            Transform cur = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in cur.children)
                    if (IsAlive(c.gameObject) && c.gameObject.name == part) { next = c; break; }
                if ((object)next == null)
                {
                    if (!create || !cur.gameObject.isPlaceholder || cur.gameObject.destroyed) return null;
                    GameObject child = new GameObject(part, false);
                    child.isPlaceholder = true;
                    child.layer = cur.gameObject.layer;
                    child.transform.SetParentRaw(cur);
                    next = child.transform;
                }
                cur = next;
            }
            return cur;
        }
    }

    public class UnityException : System.Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
