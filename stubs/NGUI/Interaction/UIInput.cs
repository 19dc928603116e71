// Stand-in for NGUI's UIInput: a typed text shown in its label (the default text while empty),
// with delegates run on change and on submit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] private string mValue = "";
    [SerializeField] private string mDefaultText = "";

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (mValue == v) return;
            mValue = v;
            UpdateLabel();
            EventDelegate.Execute(onChange);
        }
    }

    /// <summary>The text shown while the input is empty.</summary>
    public string defaultText
    {
        get { return mDefaultText; }
        set
        {
            mDefaultText = value ?? "";
            UpdateLabel();
        }
    }

    /// <summary>Sends the typed text: runs the onSubmit delegates.</summary>
    public void Submit()
    {
        if (NGUITools.GetActive(this)) EventDelegate.Execute(onSubmit);
    }

    private void Start()
    {
        UpdateLabel();
    }

    private void UpdateLabel()
    {
        if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
    }
}
