using CYVATRA.Game.Dolphin;
using CYVATRA.Level;
using CYVATRA.Multiplayer;
using CYVATRA.Show;
using Host.Scenes;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using Xunit.Abstractions;
using Commands = Host.Commands;

namespace Tests
{
    public class MultiplayerTests : GameTest
    {
        private readonly ITestOutputHelper output;
        public MultiplayerTests(ITestOutputHelper output) { this.output = output; }

        [Fact]
        public void Debug()
        {
            SceneSetup.Start();
            Commands.Run("tap Start");
            Commands.Run("tap Multiplayer");
            for (int i = 0; i < 80; i++)
            {
                Engine.RunSeconds(0.5f);
                var rt = ShowRuntimeManager.CurrentShowRuntime;
                var c = LevelManager.CurrentLevelController;
                string state = rt && rt.Controller != null && rt.Controller.Runtime != null && rt.Controller.Runtime.State != null ? rt.Controller.Runtime.State.UniqueName : "-";
                var d = Dolphin.Instance; var g = Ghost.Instance;
                output.WriteLine(i * 0.5f + " " + state + " idx=" + (c ? c.CurrentTricksetIndex : -9) + " D=" + (d ? d.transform.position + " sub" + d.Buoyancy.submerged + " k" + d.CachedRigidbody.isKinematic : "-") + " G=" + (g ? g.transform.position + " sub" + g.Buoyancy.submerged + " k" + g.CachedRigidbody.isKinematic : "-") + " " + Host.Screens.Describe());
            }
            foreach (var e in Errors) output.WriteLine("ERR " + e);
        }
    }
}
