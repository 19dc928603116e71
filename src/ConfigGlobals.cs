/*
 * Keeps tuning values in PlayerPrefs under "Config_" plus a key name and falls back to per-device
 * defaults that Init chooses once. The enum value cast to int indexes both controlKeys and the
 * default array, so the enum order must match the key order. The setters write only when the value
 * changes and then send a GlobalsChangedEvent naming the entry; Reset writes every default and
 * sends one event of type Reset.
 */
using System;

using UnityEngine;
using elbeRo.EventSystems;

public sealed class ConfigGlobals
{
    private static float[] controlValues;

    /// <summary>
    /// Entry i of each default array is the default for controlKeys[i]; both arrays hold 16
    /// entries, which matches the loop in Reset.
    /// </summary>
    private static float[] controlValuesTablet = new float[] {600, 3, 0.25f, 0.103f, 0.3f, 0.953f, 3f, 0f, 1f, 0.7f, 10, 1000, 0.5f, 0.125f, 0.5f, 0.125f};
    private static float[] controlValuesPhone = new float[] {600, 9, 0.3f, 0.103f, 0.3f, 0.953f, 1f, 0f, 1f, 0.7f, 10, 1000, 0.5f, 0.125f, 0.5f, 0.125f};

    public static string[] controlKeys = new string[] {
    "SwipeLength",
    "SwipePower",
    "AirForce",
    "AirDrag",
    "WaterForce",
    "WaterDrag",
    "ForceModifier",
    "Scheme",
    "Quality",
    "JointDamping",
    "JointSpring",
    "JointMaxForce",
    "BuffsAirTimeRange",
    "BuffsAirTimeMultiplier",
    "BuffsSpeedRange",
    "BuffsSpeedMultiplier"
    };

    public static void Reset()
    {
        Init();
    
        for (int i = 0; i < 16; i++)
            PlayerPrefs.SetFloat("Config_" + controlKeys[i], controlValues[i]);

        EventSystem.Instance.SendEvent(delegate (CYVATRA.Events.GlobalsChangedEvent @event)
        {
            @event.Type = ControlGlobals.Reset;
        });
    }

    private static bool initialized = false;

    /// <summary>
    /// Phone devices get the phone defaults and every other device type gets the tablet defaults;
    /// the flag makes this choice happen only once.
    /// </summary>
    public static void Init()
    {
        if (!initialized)
        {
            if (Platform.type == Platform.DeviceType.PHONE)
                controlValues = controlValuesPhone;
            else
                controlValues = controlValuesTablet;

            initialized = true;
        }
    }

    public static float GetFloat(ControlGlobals type)
    {
        Init();
        return PlayerPrefs.GetFloat("Config_" + controlKeys[(int)type], controlValues[(int)type]);
    }
    public static void SetFloat(ControlGlobals type, float f)
    {
        Init();

        // The comparison uses the stored value or, if none is stored, the default, so setting a
        // value equal to the default when nothing is stored writes nothing and sends no event.
        if (GetFloat(type) != f)
        {
            PlayerPrefs.SetFloat("Config_" + controlKeys[(int)type], f);
            EventSystem.Instance.SendEvent(delegate(CYVATRA.Events.GlobalsChangedEvent @event)
            {
                @event.Type = type;
            });
        }
    }

    public static int GetInt(ControlGlobals type)
    {
        Init();
        // The cast truncates the float default, so for example 0.7 becomes 0.
        int value = PlayerPrefs.GetInt("Config_" + controlKeys[(int)type], (int)controlValues[(int)type]);

        return value;
    }
    public static void SetInt(ControlGlobals type, int i)
    {
        Init();

        if (GetInt(type) != i)
        {
            PlayerPrefs.SetInt("Config_" + controlKeys[(int)type], i);
            EventSystem.Instance.SendEvent(delegate (CYVATRA.Events.GlobalsChangedEvent @event)
            {
                @event.Type = type;
            });
        }
    }
}
