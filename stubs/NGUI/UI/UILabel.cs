// Stand-in for NGUI's UILabel: a widget showing a text. The start program reads the screen's text
// through UILabel.GetVisibleLabels().
using System.Collections.Generic;
using UnityEngine;

public class UILabel : UIWidget
{
    private static readonly List<UILabel> s_Enabled = new List<UILabel>();

    [SerializeField] private string mText = "";

    public string text
    {
        get { return mText; }
        set
        {
            string v = value ?? "";
            if (mText == v) return;
            mText = v;
            MarkAsChanged();
        }
    }

    /// <summary>
    /// The labels on screen: enabled, in an active hierarchy and not faded out (alpha above zero
    /// after their widgets' and panels' alpha), in hierarchy order (earlier-made roots first, then
    /// children in sibling order). Their text may be empty.
    /// </summary>
    public static List<UILabel> GetVisibleLabels()
    {
        var list = s_Enabled.FindAll(l => l != null && l.isVisible);
        var keys = new Dictionary<UILabel, List<int>>();
        foreach (var l in list) keys[l] = HierarchyKey(l.cachedTransform);
        list.Sort((a, b) =>
        {
            List<int> x = keys[a], y = keys[b];
            for (int i = 0; i < x.Count && i < y.Count; i++)
                if (x[i] != y[i]) return x[i].CompareTo(y[i]);
            return x.Count != y.Count ? x.Count.CompareTo(y.Count) : s_Enabled.IndexOf(a).CompareTo(s_Enabled.IndexOf(b));
        });
        return list;
    }

    private static List<int> HierarchyKey(Transform t)
    {
        var key = new List<int>();
        for (; t.parent != null; t = t.parent) key.Insert(0, t.GetSiblingIndex());
        // Instance ids count down from -1, so an earlier root gets the smaller key.
        key.Insert(0, -t.GetInstanceID());
        return key;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (!s_Enabled.Contains(this)) s_Enabled.Add(this);
    }

    protected override void OnDisable()
    {
        s_Enabled.Remove(this);
        base.OnDisable();
    }
}
