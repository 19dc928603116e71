/*
 * Immediate-mode GUILayout helpers for debug panels: a grey separator line, a string selection
 * grid, labelled int and float text fields, and DrawProperties, which reflects over an object's
 * writable int, float, bool and string properties and draws an editor for each. DrawProperties
 * passes each current value to the field helpers and calls the setter only when the returned value
 * differs. Float fields remember their last typed text per label in a static dictionary, so input
 * such as "1.50" stays as typed while it still parses to the current value. Labels are the only
 * key, so fields with the same label share one entry. All methods must be called during Unity's
 * GUI pass.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace elbeRo.Debugging
{
    /// <summary>
    /// This class shares its name with UnityEngine.GUIUtility. Inside elbeRo.Debugging namespaces
    /// this one is found first unless the Unity class is fully qualified.
    /// </summary>
    public static class GUIUtility
    {
        /// <summary>
        /// One grey 1x1 texture, created by the first DrawSeparator call and stretched over every
        /// separator.
        /// </summary>
        private static Texture2D lineTex;

        /// <summary>
        /// Last text typed into each float field, keyed by label.
        /// </summary>
        private static readonly Dictionary<string, string> floatTexts = new Dictionary<string, string>();

        /// <summary>
        /// Returns the remembered text only when it parses to exactly value, otherwise
        /// value.ToString(). Example: stored "1.50" with value 1.5 gives "1.50"; if the value was
        /// changed elsewhere to 2, or the stored text does not parse, the result is "2" or the
        /// plain formatted value.
        /// </summary>
        private static string FloatText(string label, float value)
        {
            string text;
            float parsed;
            if (floatTexts.TryGetValue(label, out text) && float.TryParse(text, out parsed) && parsed == value)
            {
                return text;
            }

            return value.ToString();
        }


        #region Custom UI

        /// <summary>
        /// Draws separator
        /// </summary>
        /// <param name="vertical"></param>
        public static void DrawSeparator(bool vertical = false, float size = 2)
        {
            if (lineTex == null)
            {
                lineTex = new Texture2D(1, 1);
                lineTex.SetPixel(0, 0, Color.grey);
                lineTex.Apply();
            }

            // A label-styled empty box reserves the space: full width and size pixels tall when
            // horizontal, full height and size pixels wide when vertical; the grey texture is then
            // drawn over that box's rect.
            if (vertical == false)
            {
                GUILayout.Box(string.Empty, GUI.skin.label, GUILayout.ExpandWidth(true), GUILayout.Height(size));
            }
            else
            {
                GUILayout.Box(string.Empty, GUI.skin.label, GUILayout.ExpandHeight(true), GUILayout.Width(size));
            }

            var rect = GUILayoutUtility.GetLastRect();
            GUI.DrawTexture(rect, lineTex);
        }

        /// <summary>
        /// Draws selection list
        /// </summary>
        /// <param name="list"></param>
        /// <param name="selection"></param>
        /// <returns></returns>
        public static string DrawList(string[] list, string selection, params GUILayoutOption[] options)
        {
            // A null or empty list draws nothing and returns null.
            if (list != null && list.Length > 0)
            {
                var index = 0;

                // A null or empty selection falls back to the first entry.
                if (selection == null || selection == string.Empty)
                {
                    selection = list[0];
                }

                if (selection != null && selection != string.Empty)
                {
                    for (int i = 0; i < list.Length; i++)
                    {
                        // Matching ignores case, and a selection not in the list leaves the index
                        // at 0: with ["alpha", "beta"], "BETA" selects 1 and "gamma" selects 0.
                        if (selection.Equals(list[i], System.StringComparison.OrdinalIgnoreCase))
                        {
                            index = i;
                            break;
                        }
                    }
                }

                // Five columns per row; the entry is returned in the list's own casing, so "BETA"
                // comes back as "beta".
                index = GUILayout.SelectionGrid(index, list, 5, options);
                return list[index];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The field text is rebuilt from value on every call, so nothing typed is kept between
        /// frames.
        /// </summary>
        public static int IntField(string label, int value)
        {
            var result = value;

            GUILayout.Label(label);
            // The out argument overwrites the initial result; when parsing fails TryParse sets it
            // to 0, so clearing the field or typing "12a" returns 0, not the previous value.
            if (int.TryParse(GUILayout.TextField(value.ToString()), out result) == true)
            {
            }

            return result;
        }

        /// <summary>
        /// The layout options are applied to both the label and the text field.
        /// </summary>
        public static int IntField(string label, int value, GUIStyle labelStyle, GUIStyle textFieldStyle, params GUILayoutOption[] options)
        {
            var result = value;

            GUILayout.Label(label, labelStyle, options);
            if (int.TryParse(GUILayout.TextField(value.ToString(), textFieldStyle, options), out result) == true)
            {
            }

            return result;
        }

        public static float FloatField(string label, float value)
        {
            var result = value;

            GUILayout.Label(label);
            // Same rules as IntField, except typed text that still parses to value is kept as typed.
            // Formatting and parsing both use the current culture.
            var text = GUILayout.TextField(FloatText(label, value));
            // The raw text is stored even when it does not parse; the next FloatText call keeps it
            // only if it parses to the value passed in then.
            floatTexts[label] = text;
            // A failed parse yields 0f: clearing the field returns 0, and on the next frame the
            // stored empty text no longer parses, so the field shows "0".
            if (float.TryParse(text, out result) == true)
            {
            }

            return result;
        }

        public static float FloatField(string label, float value, GUIStyle labelStyle, GUIStyle textFieldStyle, params GUILayoutOption[] options)
        {
            var result = value;

            GUILayout.Label(label, labelStyle, options);
            // Same text memory and parse rules as the overload above.
            var text = GUILayout.TextField(FloatText(label, value), textFieldStyle, options);
            floatTexts[label] = text;
            if (float.TryParse(text, out result) == true)
            {
            }

            return result;
        }

        public static void DrawProperties(object obj, BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
        {
            // By default only public instance properties declared on the object's own type are
            // drawn, not inherited ones; each property gets a horizontal group even when it is
            // read-only or of another type and draws nothing.
            var objProperties = obj.GetType().GetProperties(bindingAttr);
            foreach (var prop in objProperties)
            {
                GUILayout.BeginHorizontal();
                {
                    if (prop.CanWrite == true)
                    {
                        var value = prop.GetValue(obj, null);

                        if (prop.PropertyType == typeof(int))
                        {
                            var newValue = IntField(prop.Name, (int) value);
                            // The setter runs only when the edited value differs, so unchanged
                            // frames never trigger its side effects.
                            if (newValue != (int) value)
                            {
                                prop.SetValue(obj, newValue, null);
                            }
                        }
                        else if (prop.PropertyType == typeof(float))
                        {
                            var newValue = FloatField(prop.Name, (float) value);
                            if (newValue != (float) value)
                            {
                                prop.SetValue(obj, newValue, null);
                            }
                        }
                        else if (prop.PropertyType == typeof(bool))
                        {
                            var newValue = GUILayout.Toggle((bool) value, prop.Name);
                            if (newValue != (bool) value)
                            {
                                prop.SetValue(obj, newValue, null);
                            }
                        }
                        else if (prop.PropertyType == typeof(string))
                        {
                            GUILayout.Label(prop.Name);
                            var newValue = GUILayout.TextField((string) value);
                            if (newValue != (string) value)
                            {
                                prop.SetValue(obj, newValue, null);
                            }
                        }
                    }
                }
                GUILayout.EndHorizontal();
            }
        }

        /// <summary>
        /// Same rules as the overload above, with the given styles; the field helpers are called
        /// without layout options.
        /// </summary>
        public static void DrawProperties(object obj, GUIStyle labelStyle, GUIStyle textFieldStyle, GUIStyle toggleStyle, BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
        {
            var objProperties = obj.GetType().GetProperties(bindingAttr);
            foreach (var prop in objProperties)
            {
                GUILayout.BeginHorizontal();
                {
                    if (prop.CanWrite == true)
                    {
                        var value = prop.GetValue(obj, null);

                        if (prop.PropertyType == typeof(int))
                        {
                            var newValue = IntField(prop.Name, (int) value, labelStyle, textFieldStyle);
                            if (newValue != (int) value)
                            {
                                prop.SetValue(obj, newValue, null);
                            }
                        }
                        else if (prop.PropertyType == typeof(float))
                        {
                            var newValue = FloatField(prop.Name, (float) value, labelStyle, textFieldStyle);
                            if (newValue != (float) value)
                            {
                                prop.SetValue(obj, newValue, null);
                            }
                        }
                        else if (prop.PropertyType == typeof(bool))
                        {
                            var newValue = GUILayout.Toggle((bool) value, prop.Name, toggleStyle);
                            if (newValue != (bool) value)
                            {
                                prop.SetValue(obj, newValue, null);
                            }
                        }
                        else if (prop.PropertyType == typeof(string))
                        {
                            GUILayout.Label(prop.Name, labelStyle);
                            var newValue = GUILayout.TextField((string) value, textFieldStyle);
                            if (newValue != (string) value)
                            {
                                prop.SetValue(obj, newValue, null);
                            }
                        }
                    }
                }
                GUILayout.EndHorizontal();
            }
        }

        #endregion
    }
}
