/*
 * Picks a font setting for the current language and an HD or SD variant, then points the shared
 * UIFont's replacement at a font loaded from Resources. OnStart subscribes to language changes and
 * takes the first setting as a default. Outside play mode it uses HD; in play mode it chooses from
 * screen width and memory. ChangeQuality and HandleLanguageChangedEvent each set state that
 * UpdateFont reads, so either one triggers a reload.
 */
using System.Collections.Generic;
using elbeRo.Localization;
using elbeRo.Singleton;
using UnityEngine;

[System.Serializable]
public class FontQualitySettings
{
    public List<string> languages;
    public string hdPath;
    public string sdPath;
}

[ExecuteInEditMode]
public sealed class AutoDetectQualitySettings : MonoBehaviourSingleton<AutoDetectQualitySettings>
{
    [SerializeField, Header("Fonts")]
    private UIFont languageFont;
    [SerializeField]
    private FontQualitySettings[] fontSettings;

    private bool useHDTextures;
    private FontQualitySettings currentFontSetting;

    protected override void OnStart()
    {
        base.OnStart();

        Localizer.OnLanguageChangedEvent += HandleLanguageChangedEvent;

        if (fontSettings.Length > 0)
        {
            currentFontSetting = fontSettings[0];
        }

        if (!Application.isPlaying)
        {
            ChangeQuality(true);
        }
        else
        {
            // HD needs a screen at least 1280 pixels wide plus either 128 MB of graphics memory or
            // 500 MB of system memory, as SystemInfo reports megabytes. Because || binds looser
            // than &&, the editor always gets HD.
            bool useHD = (Screen.width >= 1280) && (SystemInfo.graphicsMemorySize >= 128 || SystemInfo.systemMemorySize >= 500) || Application.isEditor;
            Localizer.CurrentLanguage = Localizer.CurrentLanguage; // Needed so the font loads correctly.
            ChangeQuality(useHD);
            HandleLanguageChangedEvent();
        }
    }

    private void ClearQuality()
    {
        currentFontSetting = fontSettings[0];
        ChangeQuality(false);

        Resources.UnloadUnusedAssets();
    }

    private void ChangeQuality(bool useHD)
    {
        useHDTextures = useHD;

        if (currentFontSetting != null)
        {
            UpdateFont();
        }
    }

    private void HandleLanguageChangedEvent()
    {
        // With no setting listing the current language, the first entry is kept; otherwise the
        // first match wins.
        currentFontSetting = fontSettings[0];

        for (int i = 0; i < fontSettings.Length; i++)
        {
            if (fontSettings[i].languages.Contains(Localizer.CurrentLanguage))
            {
                currentFontSetting = fontSettings[i];
                break;
            }
        }

        UpdateFont();
    }

    private void UpdateFont()
    {
        string path = useHDTextures ? currentFontSetting.hdPath : currentFontSetting.sdPath;

        // An empty path for the chosen quality leaves the current replacement font untouched.
        if (!string.IsNullOrEmpty(path))
        {
            var font = Resources.Load(path, typeof(UIFont)) as UIFont;
            languageFont.replacement = font;

            Resources.UnloadUnusedAssets();
        }
    }
}
