/*
 * Boots the game through SceneSetup.Start and a few engine runs, then checks what the boot scene
 * leaves behind. It expects the MainMenu scene loaded next to the boot scene and the OBB
 * downloader singleton present. It also expects the device classed as a phone, with its swipe
 * power and quality level set, and no logged errors.
 */
using elbeRo.Platform;
using elbeRo.Singleton;
using Host.Scenes;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class BootTests : GameTest
    {
        [Fact]
        public void StartLoadsMainMenuBesideTheBootScene()
        {
            SceneSetup.Start();
            Engine.Run(3);

            Assert.True(SceneManager.GetSceneByName("MainMenu").isLoaded);
            // The instance goes through its conversion to bool, so this passes only for an
            // instance that exists.
            Assert.True(MonoBehaviourSingleton<OBBDownloader>.Instance);
            Assert.Empty(Errors);
        }

        /// <summary>The boot scene detects the 5-inch screen (1920x1080 at 440 dpi) as a phone before anything reads ConfigGlobals, once per install.</summary>
        [Fact]
        public void FirstStartDetectsThePhoneAndChoosesTheQuality()
        {
            // Each test starts from a fresh install, so the detection runs here.
            SceneSetup.Start();
            Engine.Run(3);

            Assert.Equal(Platform.DeviceType.PHONE, Platform.type);
            Assert.Equal(9f, ConfigGlobals.GetFloat(ControlGlobals.SwipePower));
            // The default is true, so reading false proves the boot wrote the flag, which keeps
            // the detection from running again.
            Assert.False(PlayerPrefsManager.GetBool("first_quality_detection", true));
            Assert.Equal("High", QualitySettings.names[QualitySettings.GetQualityLevel()]);

            Assert.Empty(Errors);
        }
    }
}
