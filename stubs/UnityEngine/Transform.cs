// Stand-in for the Unity engine's Transform (the Unity engine is not available here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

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

        public Vector3 localEulerAngles
        {
            get { return m_localRotation.eulerAngles; }
            set { m_localRotation = Quaternion.Euler(value); }
        }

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

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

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

        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = (object)m_parent == null ? p : m_parent.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(m_localRotation) * (inParent - m_localPosition), m_localScale);
        }

        public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }

        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) m_localRotation = m_localRotation * q;
            else rotation = q * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.Self) position = position + TransformDirection(translation);
            else position = position + translation;
        }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.x != 0f || d.y != 0f || d.z != 0f) rotation = Quaternion.LookRotation(d);
        }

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

        public Transform root
        {
            get { Transform t = this; while ((object)t.m_parent != null) t = t.m_parent; return t; }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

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

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; (object)t != null; t = t.m_parent) if ((object)t == (object)p) return true;
            return false;
        }

        public int GetSiblingIndex() { return (object)m_parent == null ? 0 : IndexOfRef(m_parent.children, this); }

        public void SetSiblingIndex(int index)
        {
            if ((object)m_parent == null) return;
            List<Transform> l = m_parent.children;
            RemoveRef(l, this);
            if (index < 0) index = 0;
            if (index > l.Count) index = l.Count;
            l.Insert(index, this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void DetachChildren()
        {
            foreach (Transform c in new List<Transform>(children)) c.SetParent(null, true);
        }

        // Finds a child by name or by path "a/b/c". Under a placeholder a missing child is made
        // (an empty, active placeholder of that name).
        public Transform Find(string n) { return Walk(n, true); }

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
