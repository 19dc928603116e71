/*
 * Platform subclass that, on the first launch only, detects the device and applies a quality level
 * chosen from a fixed device-to-name table.
 */
using System.Collections.Generic;
using elbeRo.Platform;

[UnityEngine.AddComponentMenu("CYVATRA/General/QualityDetection")]
public sealed class QualityDetection : Platform
{
    /// <summary>
    /// Dictionary containing the device strings mapped to the quality levels
    /// </summary>
    private Dictionary<Device, string> qualityMapping;
	
	/// <summary>
	/// Gets a value indicating whether this script has been auto initialized.
	/// </summary>
    private bool initialized;

    public QualityDetection()
    {
        // Maps each device to the quality level name passed to SetQuality; four entries map to Low
        // and the rest to High.
        qualityMapping = new Dictionary<Device, string>
        {
            {Device.IPHONE_3GS,  "Low"},
            {Device.IPHONE_4,  "Low"},
            {Device.IPHONE_4S,  "High"},
            {Device.IPHONE_5, "High"},

            {Device.IPAD_1, "Low"},
            {Device.IPAD_2, "High"},
            {Device.IPAD_3, "High"},
            {Device.IPAD_4, "High"},
            {Device.IPAD_MINI_1, "High"},

            {Device.IPODTOUCH_4, "Low"},
            {Device.IPODTOUCH_5, "High"},

            {Device.ANDROID, "High"},
            {Device.DESKTOP, "High"},
            {Device.UNKNOWN, "High"}
        };
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        // The flag defaults to true, so detection runs on a fresh install and not again once it
        // has been saved as false.
        bool isFirstDetection = PlayerPrefsManager.GetBool("first_quality_detection", true);
        
        if (isFirstDetection && !initialized)
        {
            Detect();

            // A device value missing from the table leaves the quality unchanged.
            if (qualityMapping.ContainsKey(Platform.device))
            {
                SetQuality(qualityMapping[Platform.device]);
            }

            // Cleared even when no mapping matched, so later launches do not retry.
            PlayerPrefsManager.SetBool("first_quality_detection", false);
            // Also keeps this instance from running detection twice.
            initialized = true;
        }
    }
}
