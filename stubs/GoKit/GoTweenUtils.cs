// Stands in for GoKit's GoTweenUtils: delegates to a target's property found by name, and the
// easing curves (Robert Penner's formulas).
using System;
using System.Reflection;
using UnityEngine;

public static class GoTweenUtils
{
    /// <summary>A delegate (such as Action&lt;float&gt;) to the named property's setter, or null.</summary>
    public static T setterForProperty<T>(object target, string propertyName) where T : class
    {
        var property = findProperty(target, propertyName);
        var method = property == null ? null : property.GetSetMethod(true);
        return method == null ? null : Delegate.CreateDelegate(typeof(T), target, method, false) as T;
    }

    /// <summary>A delegate (such as Func&lt;float&gt;) to the named property's getter, or null.</summary>
    public static T getterForProperty<T>(object target, string propertyName) where T : class
    {
        var property = findProperty(target, propertyName);
        var method = property == null ? null : property.GetGetMethod(true);
        return method == null ? null : Delegate.CreateDelegate(typeof(T), target, method, false) as T;
    }

    private static PropertyInfo findProperty(object target, string propertyName)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (var type = target == null ? null : target.GetType(); type != null; type = type.BaseType)
        {
            var property = type.GetProperty(propertyName, flags);
            if (property != null) return property;
        }

        return null;
    }

    /// <summary>The ease as (time, start, change, duration) => value.</summary>
    internal static Func<float, float, float, float, float> easeFunctionForType(GoEaseType easeType)
    {
        return (t, b, c, d) => b + c * ease(easeType, d > 0f ? t / d : 1f);
    }

    /// <summary>The eased share of the change at the given share of the duration.</summary>
    private static float ease(GoEaseType easeType, float p)
    {
        const float s = 1.70158f;
        const float s2 = s * 1.525f;
        switch (easeType)
        {
            case GoEaseType.SineIn: return 1f - Mathf.Cos(p * Mathf.PI / 2f);
            case GoEaseType.SineOut: return Mathf.Sin(p * Mathf.PI / 2f);
            case GoEaseType.SineInOut: return 0.5f * (1f - Mathf.Cos(p * Mathf.PI));
            case GoEaseType.QuadIn: return p * p;
            case GoEaseType.QuadOut: return p * (2f - p);
            case GoEaseType.QuadInOut: return p < 0.5f ? 2f * p * p : -1f + (4f - 2f * p) * p;
            case GoEaseType.ExpoIn: return p <= 0f ? 0f : Mathf.Pow(2f, 10f * (p - 1f));
            case GoEaseType.ExpoOut: return p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p);
            case GoEaseType.ExpoInOut:
                if (p <= 0f || p >= 1f) return p <= 0f ? 0f : 1f;
                return p < 0.5f ? 0.5f * Mathf.Pow(2f, 20f * p - 10f) : 1f - 0.5f * Mathf.Pow(2f, 10f - 20f * p);
            case GoEaseType.BackIn: return p * p * ((s + 1f) * p - s);
            case GoEaseType.BackOut: p -= 1f; return p * p * ((s + 1f) * p + s) + 1f;
            case GoEaseType.BackInOut:
                p *= 2f;
                if (p < 1f) return 0.5f * p * p * ((s2 + 1f) * p - s2);
                p -= 2f;
                return 0.5f * (p * p * ((s2 + 1f) * p + s2) + 2f);
            case GoEaseType.Punch: return p <= 0f || p >= 1f ? 0f : Mathf.Sin(p * Mathf.PI * 6f) * (1f - p);
            default: return p;
        }
    }
}
