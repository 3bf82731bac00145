// A small working replacement for NGUI's EventDelegate, written from this project's callers (not NGUI):
// a call kept in a list, given in code (a Callback) or in the inspector form (a target and a method name).
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    /// <summary>The inspector form: the behaviour and the name of its method (no arguments) to call.</summary>
    public MonoBehaviour target;
    public string methodName;
    [NonSerialized] Callback mCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public void Execute()
    {
        if (mCallback != null) mCallback();
        else if (target != null && !string.IsNullOrEmpty(methodName) && !Host.Call(target, methodName, null))
            Debug.LogError("EventDelegate: " + target + " has no method " + methodName);
    }

    /// <summary>Runs each entry of a copy of the list, so that a call may change the list; null entries are skipped.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray()) if (d != null) d.Execute();
    }

    /// <summary>Adds the call unless the list already holds it.</summary>
    public static void Add(List<EventDelegate> list, Callback call) { if (!list.Exists(d => d != null && d.mCallback == call)) list.Add(new EventDelegate(call)); }
}
