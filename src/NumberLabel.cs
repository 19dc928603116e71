/*
 * Reformats the number shown by a sibling UILabel whenever its text changes. Awake formats the
 * initial text, and Update polls the label every frame. lastText holds the already-formatted
 * string, so each new value is formatted once rather than every frame, and label.Update() pushes
 * the change through.
 */
using elbeRo.Extensions;
using elbeRo.Legacy.NGUIExtensions.UI;
using UnityEngine;

public enum NumberType {
    Int,
    Float
}

[RequireComponent(typeof(UILabel))]
[AddComponentMenu("CYVATRA/UI/UINumberLabel")]
public sealed class UINumberLabel : UIBase {
    #region Project settings
    public NumberType numberType;
    public int digits = 2;
    #endregion

    private UILabel label;
    private string lastText;

    #region Event listeners
    protected override void Awake() {
        base.Awake();

        label = GetComponent<UILabel>();

        UpdateNumber();
        lastText = label.text;
    }

    private void UpdateNumber() {
        switch (numberType) {
            case NumberType.Int:
                int valueInt;
                // Text that does not parse as the chosen type is left unchanged.
                if (int.TryParse(label.text, out valueInt)) label.text = valueInt.IntToStringCulture();
                break;

            case NumberType.Float:
                float valueFloat;
                if (float.TryParse(label.text, out valueFloat)) label.text = valueFloat.ToStringCulture(digits);
                break;
        }
    }

    private void Update() {
        if (lastText != label.text) {
            UpdateNumber();
            lastText = label.text;
            label.Update();
        }
    }
    #endregion
}
