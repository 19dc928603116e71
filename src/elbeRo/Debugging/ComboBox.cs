/*
 * Draws an immediate-mode drop-down: a button that, when clicked, opens a scrollable single-column
 * selection grid beneath it and keeps the chosen row in SelectedIndex. It has to be called from
 * OnGUI on every pass, because the open state and scroll position live on the instance between
 * calls. Two static fields are shared by all instances, so opening one drop-down closes the one
 * opened before it. PopUp wraps List for an arbitrary item list, mapping items to labels and back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace elbeRo.Debugging
{
    public class ComboBox
    {
        private bool isClickedComboButton;
        private static bool forceToUnShow;
        /// <summary>
        /// Control id of the drop-down clicked most recently, or -1 before any click; comparing it
        /// with the current id detects that a different drop-down was clicked.
        /// </summary>
        private static int useControlID = -1;
        private Vector3 scrollPosition = Vector3.zero;

        public int SelectedIndex { get; private set; }

        public int List(string buttonText, string[] listContent, GUIStyle listStyle)
        {
            return List(new GUIContent(buttonText), listContent, "button", "box", listStyle);
        }

        public int List(GUIContent buttonContent, string[] listContent, GUIStyle listStyle)
        {
            return List(buttonContent, listContent, "button", "box", listStyle);
        }

        public int List(string buttonText, string[] listContent, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle)
        {
            return List(new GUIContent(buttonText), listContent, buttonStyle, boxStyle, listStyle);
        }

        public int List(GUIContent buttonContent, string[] listContent, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle)
        {
            // The button is at least as wide as the widest item label, and never narrower than 32
            // px.
            float minWidth = 32f;
            foreach (var a in listContent)
            {
                float tempMinWidth;
                float maxWidth;
                listStyle.CalcMinMaxWidth(new GUIContent(a), out tempMinWidth, out maxWidth);
                minWidth = Mathf.Max(minWidth, maxWidth);
            }

            // Raised when another drop-down's button was clicked. The first List call that sees it
            // consumes it and closes its own list, which is how the previously open drop-down gets
            // hidden.
            if (ComboBox.forceToUnShow)
            {
                ComboBox.forceToUnShow = false;
                isClickedComboButton = false;
            }

			bool done = false;
            int controlID = UnityEngine.GUIUtility.GetControlID(FocusType.Passive);

            // A mouse-up while the list is open only marks it to close; the close happens after
            // the grid below has been drawn, so the grid still receives this event.
            switch (Event.current.GetTypeForControl(controlID))
            {
                case EventType.MouseUp:
                    {
                        if (isClickedComboButton)
                        {
                            done = true;
                        }
                    }
                    break;
            }

            if (GUILayout.Button(buttonContent, buttonStyle, GUILayout.MinWidth(minWidth)))
            {
                // The very first click on any drop-down records this control as the active one.
                if (ComboBox.useControlID == -1)
                {
                    ComboBox.useControlID = controlID;
                    isClickedComboButton = false;
                }

                // Clicking a drop-down other than the last one raises the shared flag so the old
                // list closes on its next List call, then this control takes over.
                if (ComboBox.useControlID != controlID)
                {
                    ComboBox.forceToUnShow = true;
                    ComboBox.useControlID = controlID;
                }
                isClickedComboButton = true;
            }

            if (isClickedComboButton)
            {
                // This is the rect of the button just drawn, so the list is placed directly
                // beneath it.
                Rect listRect = GUILayoutUtility.GetLastRect();

                // Every row is sized from the first item's height, so listContent must be
                // non-empty while open. The content is full height while the visible area is
                // capped at 400 px: 30 rows of 20 px give a 600 px content rect in a 400 px area,
                // so it scrolls.
                Rect listItemsSize = new Rect(listRect.x, listRect.y + listStyle.CalcHeight(new GUIContent(listContent[0]), 1f), listRect.width, listStyle.CalcHeight(new GUIContent(listContent[0]), 1f) * listContent.Length);

                Rect listAreaSize = new Rect(listRect.x,
											 listRect.y + listStyle.CalcHeight(new GUIContent(listContent[0]), 1f),
											 listRect.width,
											 Mathf.Min(listStyle.CalcHeight(new GUIContent(listContent[0]), 1f) * listContent.Length, 400.0f));

                GUI.Box(listAreaSize, string.Empty, boxStyle);

                scrollPosition = GUI.BeginScrollView(listAreaSize, scrollPosition, listItemsSize);

                int newSelectedItemIndex = GUI.SelectionGrid(listItemsSize, SelectedIndex, listContent, 1, listStyle);

                if (newSelectedItemIndex != SelectedIndex)
                {
                    SelectedIndex = newSelectedItemIndex;
                }

                GUI.EndScrollView();
            }

            if (done)
            {
                isClickedComboButton = false;
            }

            return SelectedIndex;
        }

        /// <summary>
        /// SelectedIndex is reset from selected on each call, so the caller has to pass the
        /// returned item back in to keep a new choice. If selected is not in the list (IndexOf
        /// gives -1), nothing is drawn and default(T) is returned.
        /// </summary>
        public T PopUp<T>(string name, T selected, IList<T> list, Func<T, string> func, GUIStyle listStyle = null)
        {
            if (list != null)
            {
                var popUp = list.Select(func).ToArray();
                SelectedIndex = list.IndexOf(selected);

                if (SelectedIndex >= 0 && SelectedIndex < popUp.Length)
                {
                    // List updates SelectedIndex when a row is picked, so the next line returns
                    // the newly chosen item.
                    var selectedText = (popUp.Length > 0) ? popUp[List(popUp[SelectedIndex], popUp, listStyle ?? GUI.skin.button)] : null;
                    return list[SelectedIndex];
                }
            }

            return default(T);
        }
    }
}
