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
            Utilities.LevelEditorWorld.TryInteraction();
            Run("wait 2");
            Run("tap CreateLevel");
            Run("wait 3");
            Run("drag Ball 0 270");
            Run("wait 1");
            Run("drag Donuts 200 270");
            Run("wait 1");
            output.WriteLine(log.ToString());
            output.WriteLine(string.Join("\n", Errors));
        }
    }
}
