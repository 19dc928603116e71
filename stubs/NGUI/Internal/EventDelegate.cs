// Stand-in for NGUI's EventDelegate: the callback lists that sliders, inputs, popup lists and
// buttons fire. A delegate set up in a scene names a target and its method, so it survives
// Instantiate (which points it at the copy's target).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback m_Callback;
    [SerializeField] private MonoBehaviour mTarget;
    [SerializeField] private string mMethodName;

    public EventDelegate(Callback call) { m_Callback = call; }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public void Execute()
    {
        if (m_Callback != null) m_Callback();
        else if (mTarget != null && mTarget.enabled)
            mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null).Invoke(mTarget, null);
    }

    /// <summary>Adds the callback to the list unless it is there already.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null || callback == null) return null;
        foreach (var d in list)
            if (d.m_Callback == callback) return d;
        var del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    /// <summary>Runs every delegate of the list in order.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var d in list.ToArray()) d.Execute();
    }
}
