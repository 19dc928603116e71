/*
 * Reformats a sibling UILabel's numeric text as currency, once on enable and afterwards only when
 * the text differs from lastText. lastText stores the formatted result, so each value is processed
 * once, and text that does not parse is left as is.
 */
using elbeRo.Extensions;
using elbeRo.Legacy.NGUIExtensions.UI;
using UnityEngine;

[AddComponentMenu("CYVATRA/UI/UICurrencyLabel")]
public sealed class UICurrencyLabel : UIBase {
    private string lastText;
    private UILabel label;

    #region Event listeners
    protected override void OnEnable() {
        base.OnEnable();

        label = GetComponent<UILabel>();


        UpdateLabel();
        lastText = label.text;
    }

    private void UpdateLabel() {
        float value;
        if (float.TryParse(label.text, out value)) label.text = value.ToStringCultureCurrency();
    }

    private void LateUpdate() {
        if (lastText != label.text) {
            UpdateLabel();
            lastText = label.text;
        }
    }
    #endregion
}
