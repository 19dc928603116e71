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
            foreach (var l in new[] { "tap Start", "wait 3", "tap Level Editor", "wait 2", "tap CreateLevel", "wait 3", "move Ball 594 0",
                "tap Trickset2Button", "move Ball 270 0", "tap Trickset3Button", "move Ball 594 0", "tap Trickset4Button", "move Ball 270 0",
                "tap TestLevel", "wait 2", "swipe 960 280 1500 280", "wait 3", "swipe 1500 280 960 280", "wait 3", "swipe 960 280 1500 280", "wait 3", "swipe 1500 280 960 280", "wait 3", "screen", "tap Share", "wait 3" }) Run(l);
            output.WriteLine(log.ToString());
            output.WriteLine(string.Join("\n", Errors));
        }
    }
}
