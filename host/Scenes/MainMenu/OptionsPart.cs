/*
 * Builds the options menu and the loading screen under ui. The music and sound sliders are first
 * linked to the menu's change handlers and then stored in its fields. The restore button gets a
 * UIRestoreTransactionsButton, whose checkmark is a label.
 */
using CYVATRA.UI;
using CYVATRA.UI.Menu;
using UnityEngine;

namespace Host.Scenes.MainMenu
{
    /// <summary>
    /// The options ("OptionsMenu": music and sound sliders wired to the menu's change handlers,
    /// privacy settings, restore purchases) and the loading screen ("LoadingScreen").
    /// </summary>
    public static class OptionsPart
    {
        public static void Build(Transform ui)
        {
            UIOptionsMenu options = Widgets.Menu<UIOptionsMenu>("OptionsMenu", ui);
            Transform t = options.transform;
            Widgets.Label("Title", t, "Options.Title");
            Widgets.Label("MusicLabel", t, "Options.Music");
            UISlider music = SceneSetup.Create<UISlider>("Music", t);
            // EventDelegate.Add appends the handler to onChange, so moving the music slider calls
            // OnMusicVolumeSliderChange. The sound slider below works the same way.
            EventDelegate.Add(music.onChange, options.OnMusicVolumeSliderChange);
            Widgets.Label("SoundLabel", t, "Options.Sound");
            UISlider sound = SceneSetup.Create<UISlider>("Sound", t);
            EventDelegate.Add(sound.onChange, options.OnSoundVolumeSliderChange);
            options.Set("backButton", Widgets.Button("Back", t, "Back"))
                .Set("privacyButton", Widgets.Button("Privacy", t, "Options.Privacy"))
                .Set("musicVolumeSlider", music)
                .Set("soundVolumeSlider", sound);

            GameObject restore = Widgets.Button("Restore", t, "Options.Restore");
            restore.AddComponent<UIRestoreTransactionsButton>()
                .Set("alphaContainer", restore.GetComponent<UISprite>())
                .Set("checkmarkSprite", Widgets.Label("Restored", restore.transform, "Options.Restored").gameObject);

            // The loading screen holds only its "Loading" label.
            UILoadingScreenMenu loading = Widgets.Menu<UILoadingScreenMenu>("LoadingScreen", ui);
            Widgets.Label("Loading", loading.transform, "Loading");
        }
    }
}
