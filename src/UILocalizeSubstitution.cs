/*
 * Replaces "{key}" placeholders in the UILabel on the same object with values from a dictionary.
 * The dictionary is filled from the serialized substitutions in Start and changed later through
 * SetValue. The label's text before substitution is kept as template. Update substitutes again
 * only when the label text differs from the last text this component wrote, so text set by other
 * code becomes the new template. Start assigns label, so it must run before Update or any SetValue
 * call.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LocalizationSubstitution
{
    public string key;
    public string replacement;
}

/// <summary>
/// Localized label where localized string contains substitutions.
/// </summary>
[RequireComponent(typeof(UILabel)), AddComponentMenu("elbeRo/UI/UILocalizeSubstitution")]
[System.Obsolete("Don't use it. Use UILocalizeLabel in combination with the parameter!")]
public class UILocalizeSubstitution : MonoBehaviour
{

    UILabel label;
    Dictionary<string, string> dictionary = new Dictionary<string, string>();
    string lastText;
    string template;
    public LocalizationSubstitution[] substitutions;

    void Start()
    {
        if (substitutions != null)
        {
            foreach (LocalizationSubstitution substitution in substitutions)
            {
                // Dictionary.Add throws on a duplicate key, so each key in substitutions must be
                // unique.
                dictionary.Add(substitution.key, substitution.replacement);
            }
        }

        label = GetComponent<UILabel>();
        UpdateSubstitution();
    }

    void Update()
    {
        // Save resources: update only when text changes
        if (lastText != label.text)
        {
            UpdateSubstitution();
        }
    }

    void UpdateSubstitution()
    {
        // After a SetValue the label still holds lastText, so the stored template is reused:
        // "Score {s}" becomes "Score 5" and later "Score 7", never losing the placeholder.
        if (label.text != lastText)
        {
            template = label.text;
        }
        string text = template;
        foreach (KeyValuePair<string, string> pair in dictionary)
        {
            // Each pair replaces every occurrence of its braced key; keys that are not in the text
            // leave it unchanged.
            text = text.Replace("{" + pair.Key + "}", pair.Value);
        }

        lastText = text;
        label.text = text;
    }

    public void SetValue(string key, float f)
    {
        // float.ToString formats with the current culture, so the decimal separator can differ
        // between machines.
        dictionary[key] = f.ToString();
        UpdateSubstitution();
    }

    public void SetValue(string key, int i)
    {
        dictionary[key] = i.ToString();
        UpdateSubstitution();
    }

    public void SetValue(string key, string s)
    {
        dictionary[key] = s;
        UpdateSubstitution();
    }
}
