/*
 * Item of a UIGridExtended, which assigns its Grid and Index. Select marks the item as selected
 * and resets the timer. PerformSelection sends "OnSelected" to the GameObject, either at once from
 * a click when clickSelection is set, or from Update after selectionDelay seconds of selection
 * when delayedSelection is set. Highlight, Downplay and Deselect forward to the GameObject through
 * SendMessage and need no receiver. Start pushes the optional left and right objects out to the
 * screen edges.
 */
using UnityEngine;
using System.ComponentModel;
using elbeRo.Legacy.NGUIExtensions.UI;

[AddComponentMenu("CYVATRA/UI/UIGridItem")]
public class UIGridItem : UIBase
{
    public bool isSelected { get; private set; }

    [SerializeField]
    private GameObject left;
    [SerializeField]
    private GameObject right;
    [SerializeField]
    private bool isInactive;

    [SerializeField]
    private bool delayedSelection;
    [SerializeField]
    private float selectionDelay = 1f;

    [SerializeField]
    private bool scrollToOnClick = true;

    private float selectedTime = 0f;

    private bool performedSelection = false;

    protected bool clickSelection = true;
    
    [DefaultValue((string)null)]
    public CYVATRA.Legacy.UIGridExtended Grid { get; set; }

    [DefaultValue(-1)]
    public int Index { get; set; }

    protected virtual void Start()
    {
        // activeHeight / Screen.height converts pixels to root units. For example, with a
        // 1920x1080 screen and activeHeight 720: 720 / 1080 * 0.5 = 0.333, so width = 640 and left
        // and right are placed at x = -640 and x = 640.
        float aspectRatio = (float)UIBase.Root.activeHeight / Screen.height * 0.5f;
        float width = Screen.width * aspectRatio;

        if (left)
        {
            Vector3 vec = left.transform.localPosition;
            vec.x = -width;
            left.transform.localPosition = vec;
        }

        if (right)
        {
            Vector3 vec = right.transform.localPosition;
            vec.x = width;
            right.transform.localPosition = vec;
        }
    }

    void Update()
    {
        if (delayedSelection && isSelected && !performedSelection)
        {
            selectedTime += Time.deltaTime;

            // Counted from the last Select, which clears the timer and performedSelection, so the
            // delayed selection fires once for each Select.
            if (selectedTime >= selectionDelay)
            {
                PerformSelection();
            }
        }
    }

    public virtual void UpdateData() { }

    public void Highlight()
    {
        if (gameObject)
        {
            gameObject.SendMessage("OnHighlight", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void Downplay()
    {
        if (gameObject)
        {
            gameObject.SendMessage("OnDownplay", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void Select()
    {
        // Items marked isInactive ignore Select, so they never become selected or start the delay.
        if (!isInactive)
        {
            performedSelection = false;
            selectedTime = 0f;
            isSelected = true;
        }
    }

    public void Deselect()
    {
        isSelected = false;
        selectedTime = 0f;
        gameObject.SendMessage("OnDeselected", SendMessageOptions.DontRequireReceiver);
    }

    void OnPress(bool pressed)
    {
        UIDragObject dragObject = GetComponent<UIDragObject>();

        if (dragObject)
        {
            // Forwards the press state to the drag object's target.
            dragObject.target.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void OnClick()
    {
        if (scrollToOnClick)
        {
            // Grid is assigned by UIGridExtended.InitItems, so a click needs that to have run
            // whenever scrollToOnClick is set.
            Grid.ScrollTo(this);
        }

        if (clickSelection)
        {
            PerformSelection();
        }
    }

    private void PerformSelection()
    {
        performedSelection = true;
        
        // No check of isSelected or isInactive is made here, so a click-driven selection sends
        // OnSelected for any item.
        gameObject.SendMessage("OnSelected", SendMessageOptions.DontRequireReceiver);
    }
}
