// The start program's way in to the engine stand-in's Input: what the player types becomes
// key presses, pointer positions and text, each taking effect in a coming frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.Hosting
{
    public static class HostInput
    {
        /// <summary>Presses and releases a key over the next two frames.</summary>
        public static void PressKey(KeyCode key) { Input.Press(key); }

        /// <summary>Queues a change of input state for the next frame that takes one.</summary>
        public static void Queue(Action change) { Input.Queue(change); }

        /// <summary>Sets the touches that Input reports.</summary>
        public static void SetTouches(IEnumerable<Touch> touches) { Input.SetTouches(touches); }

        /// <summary>Text typed in the next frame (Input.inputString).</summary>
        public static void TypeText(string text) { Input.Type(text); }

        /// <summary>True while queued input is still waiting for its frame.</summary>
        public static bool Pending { get { return Input.HasQueued; } }
    }
}
