// Stand-in for NGUI's EventDelegate: the callback lists that sliders, inputs and popup lists fire.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback m_Callback;

    public EventDelegate(Callback call) { m_Callback = call; }

    public void Execute()
    {
        if (m_Callback != null) m_Callback();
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

    public static void Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return;
        list.Clear();
        Add(list, callback);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list != null && list.RemoveAll(d => d.m_Callback == callback) > 0;
    }

    /// <summary>Runs every delegate of the list in order.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var d in list.ToArray()) d.Execute();
    }
}
