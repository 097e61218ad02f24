// Stand-in for the Unity engine's Component and Behaviour (the Unity engine is not available here).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public Component() { m_gameObject = Engine.constructingFor; }

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return (object)m_gameObject == null ? null : m_gameObject.transform; } }

        public override string name
        {
            get { return (object)m_gameObject == null ? base.name : m_gameObject.name; }
            set { if ((object)m_gameObject == null) base.name = value; else m_gameObject.name = value; }
        }

        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
        public bool CompareTag(string t) { return m_gameObject.tag == t; }

        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component[] GetComponents(Type type) { return m_gameObject.GetComponents(type); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public Component GetComponentInChildren(Type type) { return m_gameObject.GetComponentInChildren(type); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return m_gameObject.GetComponentInChildren(type, includeInactive); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public Component GetComponentInParent(Type type) { return m_gameObject.GetComponentInParent(type); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName) { m_gameObject.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { m_gameObject.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { m_gameObject.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_gameObject.BroadcastMessage(methodName, parameter, options); }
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

        public bool isActiveAndEnabled { get { return m_enabled && (object)gameObject != null && gameObject.activeInHierarchy; } }
    }
}
