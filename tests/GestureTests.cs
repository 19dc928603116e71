using System.Linq;
using CYVATRA.Level;
using CYVATRA.Score;
using CYVATRA.Show;
using CYVATRA.Tutorial;
using elbeRo.EventSystems;
using Host.Scenes;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using Commands = Host.Commands;

namespace Tests
{
    /// <summary>
    /// The tutorial in the Lagoon's first show (GestureAction and its TriggerIndicators) and the
    /// gesture trick in the Harbour's first show (GMGTrickset and its GestureBoard).
    /// </summary>
    public class GestureTests : GameTest
    {
        private static void Run(string line)
        {
            Assert.True(Commands.Run(line), line);
        }

        private static bool InputSuccessful { get { return ShowRuntimeManager.CurrentShowRuntime.Controller.GetBool("InputSuccessful"); } }

        private int Sounds(string clip)
        {
            return Log.ToString().Split('\n').Count(l => l.Contains("OneShot: " + clip));
        }

        private static void StartLevel(string world, string item)
        {
            SceneSetup.Start();
            Run("tap Start");
            Run("tap " + world);
            Run("tap " + item);
            Run("wait 1");
        }

        [Fact]
        public void Probe()
        {
            StartLevel("Lagoon", "Lagoon1Item");
            var action = Object.FindObjectOfType<GestureAction>();
            Assert.NotNull(action);
            foreach (var t in Object.FindObjectsOfType<TriggerIndicator>())
                System.Console.WriteLine(t.name + " " + t.transform.position + " " + Camera.main.WorldToScreenPoint(t.transform.position));
            Ray ray = Camera.main.ScreenPointToRay(new Vector2(1010, 280));
            foreach (var h in Physics.RaycastAll(ray.origin, ray.direction)) System.Console.WriteLine("hit " + h.collider.name + " " + (h.collider.GetComponent<UnityEngine.EventSystems.IEventSystemHandler>() != null));
            System.Console.WriteLine("started " + action.Started + " " + Time.realtimeSinceStartup);
            Run("swipe 960 280 1500 280");
            foreach (var t in Object.FindObjectsOfType<TriggerIndicator>()) System.Console.WriteLine(t.name + " " + t.IsStartTriggered + " " + t.TimeStartTriggered);
            System.Console.WriteLine("OK " + InputSuccessful);
        }
    }
}
