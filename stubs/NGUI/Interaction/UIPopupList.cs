// Stand-in for NGUI's UIPopupList: a choice among items. A tap opens the list (a child
// "Drop-down List" with one label per item, which can be tapped to choose it); choosing sets
// value and runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : UIWidgetContainer
{
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] private string mSelectedItem;

    /// <summary>The labels of the open list, one per item.</summary>
    private List<UILabel> mLabelList = new List<UILabel>();
    private GameObject mChild;

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value) return;
            mSelectedItem = value;
            EventDelegate.Execute(onChange);
        }
    }

    public bool isOpen { get { return mChild != null; } }

    private void OnClick()
    {
        if (isOpen) Close();
        else Show();
    }

    public void Show()
    {
        if (isOpen || items.Count == 0) return;
        mChild = new GameObject("Drop-down List");
        mChild.layer = gameObject.layer;
        mChild.transform.SetParent(transform, false);
        foreach (string item in items)
        {
            var go = new GameObject(item);
            go.layer = gameObject.layer;
            go.transform.SetParent(mChild.transform, false);
            var label = go.AddComponent<UILabel>();
            label.text = item;
            mLabelList.Add(label);
            UIEventListener.Get(go).onClick = delegate
            {
                value = item;
                Close();
            };
        }
    }

    public void Close()
    {
        mLabelList.Clear();
        if (mChild == null) return;
        mChild.SetActive(false);
        Destroy(mChild);
        mChild = null;
    }

    private void OnDisable()
    {
        Close();
    }
}
