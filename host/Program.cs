using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using elbeRo.UI.Window;
using Host.Scenes;
using SpilGames.Unity;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host
{
    /// <summary>
    /// The start program: boots the game's first scene, then reads one typed line at a time
    /// from standard input (see README) and runs frames, printing the log and the screen.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Debug.Output = Console.Out;
            SceneSetup.RegisterAll();
            Engine.Boot(SceneSetup.FirstScene);
            Engine.Run(Commands.FramesPerAction);
            string screen = Screens.Print(Console.Out, null);

            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) continue;
                Console.WriteLine("> " + line);
                if (!Commands.Run(line)) continue;
                screen = Screens.Print(Console.Out, screen);
            }
            if (!Engine.QuitRequested) Engine.Quit();
            return 0;
        }
    }

    /// <summary>
    /// The typed lines: each stands for what the player does.
    /// </summary>
    public static class Commands
    {
        /// <summary>Frames run after each typed action, so that its effects play out.</summary>
        public const int FramesPerAction = 10;

        /// <summary>Runs one typed line; false when it printed something instead of acting.</summary>
        public static bool Run(string line)
        {
            string[] parts = line.Split(new[] { ' ' }, 2);
            string verb = parts[0].ToLowerInvariant();
            string rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            switch (verb)
            {
                case "tap":
                    string[] at = rest.Split(' ');
                    float tx, ty;
                    if (at.Length == 2 && float.TryParse(at[0], NumberStyles.Float, CultureInfo.InvariantCulture, out tx) && float.TryParse(at[1], NumberStyles.Float, CultureInfo.InvariantCulture, out ty))
                    {
                        // tap <x> <y>: a tap on the screen at that pixel, seen by TouchKit's gestures.
                        TouchKit.Tap(new Vector2(tx, ty));
                        break;
                    }
                    if (HostGUI.Shows(rest))
                    {
                        HostGUI.Tap(rest);
                        break;
                    }
                    GameObject target = Find(rest);
                    if (target == null || !UICamera.Tap(target))
                    {
                        Console.WriteLine("nothing to tap named '" + rest + "'");
                        return false;
                    }
                    break;
                case "move":
                    // move <name> <x> <y>: drags the object (NGUI drag and drop) until the finger is at (x, y), UI units from the screen's centre.
                    string[] args = rest.Split(' ');
                    GameObject dragged = args.Length >= 3 ? Find(string.Join(" ", args, 0, args.Length - 2)) : null;
                    if (dragged == null || !UICamera.BeginDrag(dragged))
                    {
                        Console.WriteLine("nothing to move in '" + rest + "'");
                        return false;
                    }
                    Transform finger = UICamera.draggedObject.transform;
                    Vector3 screen = new Vector3(Screen.width / 2f + float.Parse(args[args.Length - 2], CultureInfo.InvariantCulture), Screen.height / 2f + float.Parse(args[args.Length - 1], CultureInfo.InvariantCulture));
                    Vector3 local = finger.parent.InverseTransformPoint(UICamera.mainCamera.ScreenToWorldPoint(screen));
                    UICamera.MoveDrag(new Vector2(local.x - finger.localPosition.x, local.y - finger.localPosition.y));
                    Engine.Run(3);
                    UICamera.EndDrag();
                    break;
                case "slide":
                    int space = rest.LastIndexOf(' ');
                    GameObject knob = space > 0 ? Find(rest.Substring(0, space)) : null;
                    UISlider slider = knob != null ? knob.GetComponent<UISlider>() : null;
                    float value;
                    if (slider == null || !float.TryParse(rest.Substring(space + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    {
                        Console.WriteLine("no slider to set in '" + rest + "'");
                        return false;
                    }
                    slider.value = value;
                    break;
                case "key":
                    KeyCode key;
                    if (!Enum.TryParse(rest, true, out key))
                    {
                        Console.WriteLine("no key named '" + rest + "'");
                        return false;
                    }
                    HostInput.PressKey(key);
                    break;
                case "type":
                    HostGUI.Type(rest);
                    HostInput.TypeText(rest);
                    break;
                case "app":
                    // The game goes to the background ("app pause") or comes back ("app resume").
                    foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>())
                        go.SendMessage("OnApplicationPause", rest == "pause", SendMessageOptions.DontRequireReceiver);
                    break;
                case "ad":
                    // The ad network's side, never the store's: whether a rewarded video is ready,
                    // and whether the videos played from now on are watched or dismissed.
                    if (rest == "available" || rest == "unavailable") SpilAdsStandIn.Available = rest == "available";
                    else if (rest == "watched" || rest == "dismissed") SpilAdsStandIn.NextAdResult = rest == "watched" ? SpilAdsStandIn.AdResult.Watched : SpilAdsStandIn.AdResult.Dismissed;
                    else
                    {
                        Console.WriteLine("ad: available, unavailable, watched or dismissed");
                        return false;
                    }
                    return true;
                case "earn":
                    // Coins won where this program doesn't go (shows, videos, prizes) reach the wallet so.
                    CYVATRA.LocalPlayer.AddCredits(int.Parse(rest, CultureInfo.InvariantCulture), MoneyType.Coin, null, null);
                    break;
                case "swipe":
                case "drag":
                case "trace":
                    // trace x1 y1 x2 y2 x3 y3 ...: the finger goes through every point and lifts.
                    float[] p = Array.ConvertAll(rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), x => float.Parse(x, CultureInfo.InvariantCulture));
                    var path = new Vector2[verb == "trace" ? p.Length / 2 : 2];
                    for (int i = 0; i < path.Length; i++) path[i] = new Vector2(p[2 * i], p[2 * i + 1]);
                    Slide(path, verb == "drag" ? p.Length > 4 ? p[4] : 1f : 0f);
                    break;
                case "config":
                    string[] setting = rest.Split(' ');
                    var global = (ControlGlobals)Enum.Parse(typeof(ControlGlobals), setting[0], true);
                    if (global == ControlGlobals.Scheme) ConfigGlobals.SetInt(global, int.Parse(setting[1], CultureInfo.InvariantCulture));
                    else ConfigGlobals.SetFloat(global, float.Parse(setting[1], CultureInfo.InvariantCulture));
                    break;
                case "frames":
                    Engine.Run(int.Parse(rest, CultureInfo.InvariantCulture));
                    return true;
                case "wait":
                    Engine.RunSeconds(float.Parse(rest, CultureInfo.InvariantCulture));
                    return true;
                case "screen":
                    Screens.Print(Console.Out, null);
                    return false;
                case "quit":
                    Engine.Quit();
                    return false;
                default:
                    Console.WriteLine("unknown line: " + line);
                    return false;
            }
            Engine.Run(FramesPerAction);
            return true;
        }

        /// <summary>
        /// A finger touches the screen at the path's start, moves to each next point over 5
        /// frames, stays at the end for hold seconds and lifts (Input.touches, finger 0).
        /// </summary>
        private static void Slide(Vector2[] path, float hold)
        {
            for (int i = 0; i <= 5 * (path.Length - 1); i++)
            {
                int leg = Math.Min(i / 5, path.Length - 2);
                var touch = new Touch { fingerId = 0, position = Vector2.Lerp(path[leg], path[leg + 1], (i - 5 * leg) / 5f), phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved };
                HostInput.Queue(() => { HostInput.SetTouches(new[] { touch }); Point(touch); });
            }
            while (HostInput.Pending) Engine.Step();
            Engine.RunSeconds(hold);
            var end = new Touch { fingerId = 0, position = path[path.Length - 1], phase = TouchPhase.Ended };
            HostInput.Queue(() => { HostInput.SetTouches(new[] { end }); Point(end); });
            HostInput.Queue(() => HostInput.SetTouches(new Touch[0]));
        }

        private static GameObject pointed;

        /// <summary>
        /// The uGUI pointer events of the finger (a physics raycaster on the main camera): down on
        /// the nearest collider with handlers where it lands, enter and exit as it moves over
        /// such colliders, up and exit where it lifts.
        /// </summary>
        private static void Point(Touch touch)
        {
            GameObject over = null;
            float nearest = float.MaxValue;
            Ray ray = Camera.main != null ? Camera.main.ScreenPointToRay(touch.position) : default(Ray);
            if (Camera.main != null)
                foreach (RaycastHit hit in Physics.RaycastAll(ray.origin, ray.direction))
                    if (hit.distance < nearest && hit.collider.GetComponent<UnityEngine.EventSystems.IEventSystemHandler>() != null)
                    {
                        nearest = hit.distance;
                        over = hit.collider.gameObject;
                    }
            bool lifted = touch.phase == TouchPhase.Ended;
            if (lifted) Send(over, "OnPointerUp");
            if (pointed != over || lifted) Send(pointed, "OnPointerExit");
            if (pointed != over && !lifted) Send(over, "OnPointerEnter");
            if (touch.phase == TouchPhase.Began) Send(over, "OnPointerDown");
            pointed = lifted ? null : over;
        }

        private static void Send(GameObject target, string handler)
        {
            if (target != null)
                foreach (var listener in target.GetComponents<UnityEngine.EventSystems.IEventSystemHandler>())
                    listener.GetType().GetMethod(handler)?.Invoke(listener, new object[] { null });
        }

        /// <summary>
        /// Finds an active object by name, or by a path ending in its name ("Shop/Buy"), the
        /// most recently created first.
        /// </summary>
        public static GameObject Find(string name)
        {
            GameObject found = null;
            foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>())
            {
                if (go.name == name || (name.Contains("/") && PathOf(go).EndsWith(name, StringComparison.Ordinal))) found = go;
            }
            if (found == null)
            {
                // Else what the screen shows: a visible label's text or sprite, touched where its collider is.
                foreach (var widget in UnityEngine.Object.FindObjectsOfType<UIWidget>())
                {
                    var label = widget as UILabel;
                    var sprite = widget as UISprite;
                    if (widget.isVisible && ((label != null && label.text == name) || (sprite != null && sprite.spriteName == name)))
                    {
                        Collider touched = widget.GetComponentInParent<Collider>();
                        if (touched != null) found = touched.gameObject;
                    }
                }
            }
            return found == null || IsUI(found) ? found : UIOver(found) ?? found;
        }

        private static bool IsUI(GameObject go)
        {
            return go.GetComponentInParent<UIRoot>() != null || go.GetComponentInParent<UIPanel>() != null;
        }

        /// <summary>
        /// An object of the game's world is touched through the UI drawn over it: the UI object
        /// whose collider covers the point where a world camera shows it, if any.
        /// </summary>
        private static GameObject UIOver(GameObject target)
        {
            Camera ui = UICamera.mainCamera;
            Camera world = null;
            foreach (var cam in UnityEngine.Object.FindObjectsOfType<Camera>())
                if (world == null && cam.enabled && cam.GetComponent<UICamera>() == null && !IsUI(cam.gameObject)) world = cam;
            if (ui == null || world == null) return null;
            Vector3 point = ui.ScreenToWorldPoint(world.WorldToScreenPoint(target.transform.position));
            GameObject over = null;
            foreach (var collider in UnityEngine.Object.FindObjectsOfType<Collider>())
            {
                Bounds b = collider.bounds;
                if (collider.enabled && IsUI(collider.gameObject) && point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y
                    && (over == null || Depth(collider.transform) >= Depth(over.transform))) over = collider.gameObject;
            }
            return over;
        }

        private static int Depth(Transform t)
        {
            int depth = 0;
            for (; t.parent != null; t = t.parent) depth++;
            return depth;
        }

        private static string PathOf(GameObject go)
        {
            var sb = new StringBuilder(go.name);
            for (Transform t = go.transform.parent; t != null; t = t.parent) sb.Insert(0, t.name + "/");
            return sb.ToString();
        }
    }

    /// <summary>
    /// What the screen shows: the active menu, the text of the visible labels, the active sliders' values, the rows an OnGUI window drew, the clipboard's first line,
    /// and in a level where the dolphin and the camera are, the gesture board's points left to trace and the tutorial's spots.
    /// </summary>
    public static class Screens
    {
        public static string Describe()
        {
            var sb = new StringBuilder();
            var texts = new List<string>();
            foreach (UILabel label in UILabel.GetVisibleLabels())
                if (!string.IsNullOrEmpty(label.text)) texts.Add(label.text.Replace("\n", " "));
            MenuManager menus = MenuManager.Instance;
            sb.Append("[screen] ").Append(menus && menus.CurrentMenu ? menus.CurrentMenu.name : "(no menu)").Append(": ");
            sb.Append(texts.Count == 0 ? "(no labels)" : string.Join(" | ", texts.ToArray()));
            foreach (UISlider slider in UnityEngine.Object.FindObjectsOfType<UISlider>())
                sb.Append("\n[slider] ").Append(slider.name).Append(' ').Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            foreach (string row in HostGUI.LastFrame) sb.Append("\n[gui] ").Append(row);
            string[] clipboard = (HostGUI.Clipboard ?? string.Empty).Split('\n');
            if (clipboard[0].Length > 0) sb.Append("\n[clipboard] ").Append(clipboard[0]).Append(clipboard.Length > 1 ? " (and " + (clipboard.Length - 1) + " lines more)" : string.Empty);
            CYVATRA.Game.Dolphin.Dolphin dolphin = CYVATRA.Game.Dolphin.Dolphin.Instance;
            if (dolphin && dolphin.Spawner && dolphin.Spawner.CurrentCostume != null && Camera.main)
            {
                Vector3 at = dolphin.transform.position, camera = Camera.main.transform.position;
                sb.AppendFormat(CultureInfo.InvariantCulture, "\n[view] dolphin ({0}) at ({1:F0}, {2:F0}) {3}, camera at ({4:F0}, {5:F0})",
                    dolphin.Spawner.CurrentCostume.CostumeName, at.x, at.y, dolphin.Buoyancy.submerged > 0f ? "in the water" : "in the air", camera.x, camera.y);
            }
            foreach (GestureBoard board in UnityEngine.Object.FindObjectsOfType<GestureBoard>())
            {
                string points = At(UICamera.mainCamera, board.GetComponentsInChildren<GesturePoint>().Where(p => !p.triggered).Select(p => p.gameObject));
                if (points.Length > 0) sb.Append("\n[gesture] trace ").Append(points);
            }
            foreach (CYVATRA.Tutorial.GestureAction tutorial in UnityEngine.Object.FindObjectsOfType<CYVATRA.Tutorial.GestureAction>())
            {
                CYVATRA.Show.ShowRuntime show = CYVATRA.Show.ShowRuntimeManager.CurrentShowRuntime;
                sb.Append("\n[tutorial] ").Append(show && show.Controller.GetBool("InputSuccessful") ? "InputSuccessful" : "swipe through " + At(Camera.main, tutorial.gestures[0].triggerObjects));
            }
            return sb.ToString();
        }

        /// <summary>Where the camera shows the objects on the screen, in pixels.</summary>
        private static string At(Camera camera, IEnumerable<GameObject> objects)
        {
            return string.Join(" ", objects.Select(o => camera.WorldToScreenPoint(o.transform.position)).Select(s => string.Format(CultureInfo.InvariantCulture, "({0:F0}, {1:F0})", s.x, s.y)));
        }

        /// <summary>Prints the screen when it differs from the last print; returns it.</summary>
        public static string Print(System.IO.TextWriter output, string last)
        {
            string now = Describe();
            if (now != last) output.WriteLine(now);
            return now;
        }
    }
}
