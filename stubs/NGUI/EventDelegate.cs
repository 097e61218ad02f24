// Stand-in for NGUI's EventDelegate (NGUI is not available here): a callback kept in lists such as
// UIToggle.onChange or UITweener.onFinished, either a delegate or a target script + method name
// (the inspector's way).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    Callback mCallback;

    public EventDelegate() { }
    // As NGUI's, a callback on a script also keeps that script and method name (what a copy of
    // the object keeps, like the inspector's wiring).
    public EventDelegate(Callback call)
    {
        mCallback = call;
        target = call != null ? call.Target as MonoBehaviour : null;
        if (target != null) methodName = call.Method.Name;
    }

    public bool Execute()
    {
        if (mCallback != null) { mCallback(); return true; }
        if (target == null || string.IsNullOrEmpty(methodName)) return false;
        MethodInfo mi = target.GetType().GetMethod(methodName,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
        if (mi == null) { Debug.LogError("EventDelegate: no method " + methodName + " on " + target.GetType().Name); return false; }
        try { mi.Invoke(target, null); }
        catch (TargetInvocationException e)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
        }
        return true;
    }

    bool Matches(Callback call) { return mCallback != null && mCallback.Equals(call); }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del == null) { ++i; continue; }
            del.Execute();
            if (i >= list.Count) break;
            if (list[i] != del) continue;
            ++i;
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        foreach (EventDelegate d in list) if (d != null && d.Matches(callback)) return d;
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }
}
