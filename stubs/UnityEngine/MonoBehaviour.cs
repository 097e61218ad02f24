// Stand-in for the Unity engine's MonoBehaviour, coroutines and script messages (the Unity engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class YieldInstruction { }

    // Waits while keepWaiting is true (WWW and other loaders derive from it).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator m_routine;
        internal bool done;
        object m_wait;           // what the coroutine waits for: null (a frame) or a WWW
        int m_readyFrame;        // not resumed before this frame

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            m_routine = routine;
        }

        internal bool OwnerAlive { get { return Object.IsAlive(owner) && owner.gameObject.activeInHierarchy; } }

        // Can it be resumed now?
        internal bool Ready()
        {
            if (done) return false;
            if (Time.frameCount < m_readyFrame) return false;
            if (m_wait is CustomYieldInstruction) return !((CustomYieldInstruction)m_wait).keepWaiting;
            return true;
        }

        // Runs the coroutine until its next yield.
        internal void Step()
        {
            m_wait = null;
            if (!OwnerAlive) { done = true; return; }
            bool moved;
            try { moved = m_routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e, owner); done = true; return; }
            if (!moved) { done = true; return; }
            m_wait = m_routine.Current;
            m_readyFrame = Time.frameCount + 1;
        }
    }

    // Finds script message methods by reflection (public or private, in the class or a base class), cached per type.
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_noArg = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_byName = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static MethodInfo[] AllNamed(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> d;
            if (!s_byName.TryGetValue(type, out d)) s_byName[type] = d = new Dictionary<string, MethodInfo[]>();
            MethodInfo[] r;
            if (d.TryGetValue(name, out r)) return r;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
                        && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
            d[name] = r = list.ToArray();
            return r;
        }

        // A life-cycle message (no parameter), most derived first.
        internal static MethodInfo Find(Type type, string name)
        {
            Dictionary<string, MethodInfo> d;
            if (!s_noArg.TryGetValue(type, out d)) s_noArg[type] = d = new Dictionary<string, MethodInfo>();
            MethodInfo r;
            if (d.TryGetValue(name, out r)) return r;
            foreach (MethodInfo m in AllNamed(type, name))
                if (m.GetParameters().Length == 0) { r = m; break; }
            d[name] = r;
            return r;
        }

        // The method that best takes this value: one parameter of a matching type, else no parameter,
        // else one parameter the value converts to.
        internal static MethodInfo FindForValue(Type type, string name, object value)
        {
            MethodInfo[] all = AllNamed(type, name);
            foreach (MethodInfo m in all)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
            }
            foreach (MethodInfo m in all) if (m.GetParameters().Length == 0) return m;
            foreach (MethodInfo m in all) if (m.GetParameters().Length == 1) return m;
            return null;
        }

        internal static object Convert(object value, Type to)
        {
            if (value == null) return to.IsValueType ? Activator.CreateInstance(to) : null;
            if (to.IsInstanceOfType(value)) return value;
            if (to.IsEnum) return Enum.ToObject(to, System.Convert.ChangeType(value, Enum.GetUnderlyingType(to)));
            if (value is Enum) value = System.Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            return System.Convert.ChangeType(value, to, System.Globalization.CultureInfo.InvariantCulture);
        }

        // Calls a life-cycle message; an exception in the script is logged and the frame goes on.
        internal static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return null;
            return Invoke(m, mb, null);
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target as Object); }
            catch (Exception e) { Debug.LogException(e, target as Object); }
            return null;
        }

        // SendMessage to every script on the object (disabled ones too, as Unity does).
        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (!Object.IsAlive(mb)) continue;
                MethodInfo m = FindForValue(mb.GetType(), name, value);
                if (m == null) continue;
                received = true;
                object[] args = null;
                if (m.GetParameters().Length == 1)
                {
                    try { args = new[] { Convert(value, m.GetParameters()[0].ParameterType) }; }
                    catch (Exception) { Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": the parameter does not match."); continue; }
                }
                object r = Invoke(m, mb, args);
                if (r is IEnumerator && mb.gameObject.activeInHierarchy) mb.StartCoroutine((IEnumerator)r);
            }
            return received;
        }
    }
}
