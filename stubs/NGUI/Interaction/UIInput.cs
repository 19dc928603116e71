// Stand-in for NGUI's UIInput: a typed text shown in its label (the default text while empty),
// with delegates run on change and on submit. A tap selects it; it then takes the typed
// characters (Input.inputString), a backspace removes one and a return submits.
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

    /// <summary>The input that takes typed characters.</summary>
    public static UIInput selection;

    private void Start()
    {
        UpdateLabel();
    }

    private void OnClick()
    {
        selection = this;
    }

    private void Update()
    {
        if (selection != this) return;
        foreach (char c in Input.inputString)
        {
            if (c == '\b') { if (mValue.Length > 0) value = mValue.Substring(0, mValue.Length - 1); }
            else if (c == '\n' || c == '\r') Submit();
            else value = mValue + c;
        }
    }

    private void UpdateLabel()
    {
        if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
    }
}
