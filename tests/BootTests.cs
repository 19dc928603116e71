using elbeRo.Singleton;
using Host.Scenes;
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
            Assert.True(MonoBehaviourSingleton<OBBDownloader>.Instance);
            Assert.Empty(Errors);
        }
    }
}
