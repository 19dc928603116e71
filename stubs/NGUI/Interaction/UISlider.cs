// Stand-in for NGUI's UISlider: a value from 0 to 1 whose changes run the onChange delegates.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : UIWidgetContainer
{
    [SerializeField] private float mValue = 1f;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }
}
