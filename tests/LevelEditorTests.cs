using System;
using System.IO;
using System.Linq;
using CYVATRA.LevelEditor;
using Host;
using Host.Scenes;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
    public class LevelEditorTests : GameTest
    {
        private readonly ITestOutputHelper output;

        public LevelEditorTests(ITestOutputHelper output)
        {
            this.output = output;
        }

        private void Run(string line)
        {
            Commands.Run(line);
            output.WriteLine("> " + line + "\n" + Screens.Describe());
        }

        private void Dump(Transform t, string indent)
        {
            output.WriteLine(indent + t.name + (t.gameObject.activeSelf ? "" : " (off)") + " " + string.Join(",", t.GetComponents<Component>().Select(c => c.GetType().Name)));
            foreach (Transform c in t) Dump(c, indent + "  ");
        }

        [Fact]
        public void Scratch()
        {
            var log = new StringWriter();
            Debug.Output = log;
            SceneSetup.Start();
            Engine.Run(10);
            ((CYVATRA.Level.RegularLevelData)CYVATRA.World.WorldDatabase.GetWorld(1).GetType().GetProperty("LevelDataList").GetValue(CYVATRA.World.WorldDatabase.GetWorld(1)).GetType().GetProperty("Item").GetValue(((System.Collections.IList)CYVATRA.World.WorldDatabase.GetWorld(1).GetType().GetProperty("LevelDataList").GetValue(CYVATRA.World.WorldDatabase.GetWorld(1))).Count > 0 ? ((System.Collections.IList)CYVATRA.World.WorldDatabase.GetWorld(1).GetType().GetProperty("LevelDataList").GetValue(CYVATRA.World.WorldDatabase.GetWorld(1))) : null, new object[] { 0 })).WonStars = 1;
            foreach (var l in new[] { "tap Start", "wait 3", "tap Level Editor", "wait 2", "tap CreateLevel", "wait 3", "drag Ball 0 270", "drag Donuts 200 270", "drag Bowling 400 0", "drag Donuts -200 -300", "tap Trickset1/Ball", "tap Delete", "tap Trickset2Button", "drag Ball 0 100", "tap Back", "wait 1", "tap ConfirmYes", "wait 3", "tap Unshared 1", "wait 3" }) Run(l);
            output.WriteLine(log.ToString());
            output.WriteLine(string.Join("\n", Errors));
        }
    }
}
