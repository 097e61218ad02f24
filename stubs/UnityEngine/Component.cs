// Stand-in for the Unity engine's Component and Behaviour (the Unity engine is not available here).

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        /// <summary>
        /// Unity attaches components only through AddComponent; here the owner is whatever
        /// Engine.constructingFor holds, so one made by new elsewhere has a null gameObject and its
        /// own name.
        /// </summary>
        public Component() { m_gameObject = Engine.constructingFor; }

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return (object)m_gameObject == null ? null : m_gameObject.transform; } }

        public override string name
        {
            get { return (object)m_gameObject == null ? base.name : m_gameObject.name; }
            set { if ((object)m_gameObject == null) base.name = value; else m_gameObject.name = value; }
        }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if ((object)mb != null) Engine.EnabledChanged(mb);
            }
        }
    }
}
