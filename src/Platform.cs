/*
 * Singleton that stores, in static fields, the project's quality level names and a rough device
 * classification, and switches the quality level by name or by index. Detect scans the qualities
 * before checking the device. The name-based SetQuality and the conversion helpers find nothing
 * until DetectAvailableQualities has run. UpdateShaderQuality and UpdateTextureQuality are empty
 * hooks for subclasses, called after each real quality change.
 */
using UnityEngine;
using System.Collections.Generic;
using elbeRo.Singleton;

public class Platform : MonoBehaviourSingleton<Platform> {

    public static Device device;
    public static DeviceType type;
    public static OS os;
    /// <summary>
    /// Maps each quality name to its index in QualitySettings.names; being static, it is shared by
    /// all instances and kept between scans.
    /// </summary>
    protected static Dictionary<string, int> availableQualities = new Dictionary<string, int>();

    public void Detect() {
        DetectAvailableQualities();
        DetectDevice();
    }

    public void DetectAvailableQualities() {
        string[] strQualities = QualitySettings.names;

        for (int i = 0, imax = strQualities.Length; i < imax; i++) {
            // Repeated scans add only names not already present, so each name keeps the index it
            // was first stored with.
            if (!availableQualities.ContainsKey(strQualities[i]))
                availableQualities.Add(strQualities[i], i);
        }
    }

    public void DetectDevice() {
        device = Device.UNKNOWN;
        // The pixel diagonal divided by dpi is rounded to whole inches. For example, 1080x1920 at
        // 440 dpi gives about 5.0, a phone, while 1536x2048 at 264 dpi gives about 9.7, which
        // rounds to 10, a tablet.
        float inches = Mathf.Sqrt((Screen.height * Screen.height) + (Screen.width * Screen.width)) / Screen.dpi;
        inches = Mathf.Round(inches);
        if (inches >= 7)
            type = DeviceType.TABLET;
        else
            type = DeviceType.PHONE;

        // The OS and device fields are set to Android whatever platform is running.
        os = OS.ANDROID;
        device = Device.ANDROID;
    }

    public void SetQuality(string qualityLevel) {
        if(availableQualities.ContainsKey(qualityLevel)) {
            int currentQualityLevel = QualitySettings.GetQualityLevel();
            int newQualityLevel = QualityStringToValue(qualityLevel);

            if (currentQualityLevel != newQualityLevel) {
                QualitySettings.SetQualityLevel(newQualityLevel, false);
                UpdateShaderQuality();
                UpdateTextureQuality();                
            }
        }
    }

    public virtual void SetQuality(int qualityLevel) {        
        int currentQualityLevel = QualitySettings.GetQualityLevel();

        if (currentQualityLevel != qualityLevel) {
            QualitySettings.SetQualityLevel(qualityLevel, false);
            UpdateShaderQuality();
            UpdateTextureQuality();
        }
    }

    public virtual void UpdateShaderQuality() {}
    public virtual void UpdateTextureQuality() {}

    public int QualityStringToValue(string qualityLevel) {        
        int result = -1;

        if (availableQualities.ContainsKey(qualityLevel)) {
            result = availableQualities[qualityLevel];
        }

        return result;
    }

    /// <summary>
    /// Returns the first name mapped to the index, or an empty string if no name matches.
    /// </summary>
    public string QualityValueToString(int qualityLevel) {        
        foreach (KeyValuePair<string, int> pair in availableQualities) {
            if (pair.Value == qualityLevel)
                return pair.Key;
        }
        return string.Empty;
    }

    public enum Device {
        UNKNOWN,

        IPHONE_3GS,
        IPHONE_4,
        IPHONE_4S,
        IPHONE_5,

        IPAD_1,
        IPAD_2,
        IPAD_3,
        IPAD_4,
        IPAD_MINI_1,

        IPODTOUCH_4,
        IPODTOUCH_5,

        ANDROID,

        DESKTOP
    }

    public enum DeviceType {
        UNKNOWN,
        PHONE,
        TABLET,
        DESKTOP
    }

    public enum OS {
        UNKNOWN,
        IOS,
        ANDROID,
        WINDOWS,
        OSX
    }

}
