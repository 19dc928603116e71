/*
 * Defines marker attributes for serialized fields. Those that carry data keep their constructor
 * arguments unchanged in public readonly fields for an inspector drawer to read; no value is
 * checked or reordered here, so a MinMaxRange of (5, 1) is kept exactly as given.
 */
using System;
using UnityEngine;

namespace elbeRo.Attributes
{
    /// <summary>
    /// Inspector-only markers: they tell a property drawer how to show a field and change
    /// nothing at runtime.
    /// </summary>
    public sealed class MinMaxRangeAttribute : PropertyAttribute
    {
        public readonly float Min;
        public readonly float Max;

        public MinMaxRangeAttribute(float min, float max)
        {
            Min = min;
            Max = max;
        }
    }

    public sealed class RangeLabelAttribute : PropertyAttribute
    {
        public readonly float Min;
        public readonly float Max;
        public readonly string MinLabel;
        public readonly string MaxLabel;

        /// <summary>
        /// MinLabel and MaxLabel are kept next to the numeric bounds, one text for each end of the
        /// range.
        /// </summary>
        public RangeLabelAttribute(float min, float max, string minLabel, string maxLabel)
        {
            Min = min;
            Max = max;
            MinLabel = minLabel;
            MaxLabel = maxLabel;
        }
    }

    public sealed class SpinnerAttribute : PropertyAttribute
    {
        public readonly float Step;

        public SpinnerAttribute(float step)
        {
            Step = step;
        }
    }

    public sealed class HideIfAttribute : PropertyAttribute
    {
        public readonly string FieldName;
        public readonly bool Value;

        /// <summary>
        /// The other field is named by a plain string that nothing here checks against the
        /// declaring type.
        /// </summary>
        public HideIfAttribute(string fieldName, bool value)
        {
            FieldName = fieldName;
            Value = value;
        }
    }

    public sealed class PreviewAttribute : PropertyAttribute
    {
        public readonly Type PreviewType;

        public PreviewAttribute(Type previewType)
        {
            PreviewType = previewType;
        }
    }

    public sealed class WindowFieldAttribute : PropertyAttribute
    {
        public readonly Type WindowType;

        /// <summary>
        /// The parameterless form leaves WindowType null.
        /// </summary>
        public WindowFieldAttribute()
        {
        }

        public WindowFieldAttribute(Type windowType)
        {
            WindowType = windowType;
        }
    }

    public sealed class ReorderableListAttribute : PropertyAttribute
    {
        public ReorderableListAttribute(bool draggable, bool displayHeader, bool displayAddButton, bool displayRemoveButton)
        {
        }
    }

    /// <summary>
    /// The only type here that declares its own usage: it may sit on classes as well as fields,
    /// several times on one target, and its values are given as named arguments such as Key = ...,
    /// since it has no constructor parameters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = true)]
    public sealed class QualitySettingAttribute : PropertyAttribute
    {
        public object DefaultValue { get; set; }
        public string Key { get; set; }
        public Type Type { get; set; }
    }

    public sealed class AudioClipControlAttribute : PropertyAttribute { }

    public sealed class GuidAttribute : PropertyAttribute { }

    public sealed class EnumFlagMaskAttribute : PropertyAttribute { }

    public sealed class LocalizedStringAttribute : PropertyAttribute { }

    public sealed class TimeSpanAttribute : PropertyAttribute { }

    public sealed class TagAttribute : PropertyAttribute { }

    public sealed class LayerFieldAttribute : PropertyAttribute { }

    public sealed class NavMeshAreaAttribute : PropertyAttribute { }

    public sealed class AreaMaskAttribute : PropertyAttribute { }
}
