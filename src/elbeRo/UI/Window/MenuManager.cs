using System;
using System.Collections.Generic;
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using elbeRo.Singleton;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace elbeRo.UI.Window
{
    /// <summary>
    /// Switches the menus: one is the current menu, the ones it was opened over are kept in a
    /// history in order (each still active, hidden or deactivated), so NavigateBack can bring the
    /// previous one back. Menus are found by their object's name, below
    /// the manager or in any loaded scene, active or not. Every change of the current menu sends
    /// a MenuSwitchEvent. Dialogs register themselves so the back key can leave the menus alone
    /// while one is open.
    /// </summary>
    public class MenuManager : MonoBehaviourSingleton<MenuManager>
    {
        private static readonly List<IModalDialog> s_dialogs = new List<IModalDialog>();
        private static int s_dialogHideFrame = -1;

        private readonly List<Menu> menus = new List<Menu>();
        private readonly List<Menu> history = new List<Menu>();
        private Menu currentMenu;

        public Menu CurrentMenu
        {
            get { return currentMenu; }
        }

        /// <summary>
        /// True while any menu is on its way in or out.
        /// </summary>
        public bool IsPendingTransition
        {
            get
            {
                foreach (var menu in menus)
                {
                    if (menu && menu.IsPending)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// True while a dialog is shown (also on its way in or out), and in the frame a dialog
        /// was told to hide, so one back key press does not also navigate back.
        /// </summary>
        public bool IsAnyDialogActive
        {
            get
            {
                if (s_dialogHideFrame == Time.frameCount)
                {
                    return true;
                }

                s_dialogs.RemoveAll(d => !(d.Object));
                return s_dialogs.Exists(d => d.IsActive);
            }
        }

        /// <summary>
        /// Dialogs call this once they are awake.
        /// </summary>
        public static void RegisterDialog(IModalDialog dialog)
        {
            if (!s_dialogs.Contains(dialog))
            {
                s_dialogs.Add(dialog);
            }
        }

        /// <summary>
        /// Dialogs call this when they start to hide.
        /// </summary>
        public static void DialogHiding(IModalDialog dialog)
        {
            s_dialogHideFrame = Time.frameCount;
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            s_dialogHideFrame = -1;
            FindMenus();
        }

        /// <summary>
        /// The menu whose object has the name, or null.
        /// </summary>
        public Menu GetMenu(string menuName)
        {
            Menu menu = menus.Find(m => m && m.name == menuName);
            if (!menu)
            {
                FindMenus();
                menu = menus.Find(m => m && m.name == menuName);
            }
            return menu;
        }

        /// <summary>
        /// The menu that was current before the given one, or null.
        /// </summary>
        public Menu GetPreviousMenu(Menu menu)
        {
            int index = menu == currentMenu ? history.Count : history.IndexOf(menu);
            for (int i = index - 1; i >= 0; i--)
            {
                if (history[i])
                {
                    return history[i];
                }
            }
            return null;
        }

        public void ActivateMenu(string menuName, Action complete = null, MenuDeactivationType deactivationType = MenuDeactivationType.None)
        {
            Menu menu = GetMenu(menuName);
            if (!menu)
            {
                Debug.LogError("MenuManager: there is no menu named " + menuName);
                return;
            }
            ActivateMenu(menu, complete, deactivationType);
        }

        /// <summary>
        /// Makes the menu the current one. The menu that was current stays active, is hidden or
        /// is deactivated, as deactivationType says, and is remembered for NavigateBack. A menu
        /// that is already in the history is gone back to instead: the menus after it are
        /// deactivated. complete runs once the menu's transitions have arrived.
        /// </summary>
        public void ActivateMenu(Menu menu, Action complete = null, MenuDeactivationType deactivationType = MenuDeactivationType.None)
        {
            SwitchTo(menu, deactivationType, false, complete);
        }

        public void ActivateMenuImmediately(string menuName, MenuDeactivationType deactivationType = MenuDeactivationType.None)
        {
            Menu menu = GetMenu(menuName);
            if (!menu)
            {
                Debug.LogError("MenuManager: there is no menu named " + menuName);
                return;
            }
            SwitchTo(menu, deactivationType, true, null);
        }

        public void DeactivateMenu(string menuName, Action onComplete = null)
        {
            DeactivateMenu(GetMenu(menuName), onComplete);
        }

        /// <summary>
        /// Deactivates the menu and forgets it. When it is the current menu, the one before it
        /// becomes current again as it is (it is not activated or shown here).
        /// </summary>
        public void DeactivateMenu(Menu menu, Action onComplete = null)
        {
            if (!menu)
            {
                if (onComplete != null)
                {
                    onComplete();
                }
                return;
            }

            Forget(menu);
            menu.Deactivate(onComplete);
        }

        public void DeactivateMenuImmediately(Menu menu)
        {
            if (!menu)
            {
                return;
            }

            Forget(menu);
            menu.DeactivateImmediately();
        }

        /// <summary>
        /// Deactivates the current menu and brings back the one before it (activating or showing
        /// it as needed). onComplete runs when both have finished; at once when there is nothing
        /// to go back to.
        /// </summary>
        public void NavigateBack(Action onComplete = null)
        {
            Menu leaving = currentMenu;
            Menu previous = GetPreviousMenu(leaving);
            if (!previous)
            {
                if (onComplete != null)
                {
                    onComplete();
                }
                return;
            }

            TruncateHistory(history.LastIndexOf(previous));
            SetCurrent(previous);

            Action done = Join(2, onComplete);
            if (leaving)
            {
                leaving.Deactivate(done);
            }
            else
            {
                done();
            }
            Restore(previous, done);
        }

        private void SwitchTo(Menu menu, MenuDeactivationType deactivationType, bool immediately, Action complete)
        {
            if (!menu)
            {
                return;
            }
            if (!menus.Contains(menu))
            {
                menus.Add(menu);
            }

            Menu previous = currentMenu;
            if (menu != previous)
            {
                int index = history.IndexOf(menu);
                if (index >= 0)
                {
                    // Going back to a menu of the history: whatever was opened after it goes.
                    TruncateHistory(index);
                    deactivationType = MenuDeactivationType.Deactivate;
                }
                else if (previous)
                {
                    history.Add(previous);
                }

                SetCurrent(menu);

                if (previous)
                {
                    if (deactivationType == MenuDeactivationType.Deactivate)
                    {
                        if (immediately)
                        {
                            previous.DeactivateImmediately();
                        }
                        else
                        {
                            previous.Deactivate();
                        }
                    }
                    else if (deactivationType == MenuDeactivationType.Hide)
                    {
                        previous.Hide();
                    }
                }
            }

            if (immediately)
            {
                if (!menu.IsActive)
                {
                    menu.ActivateImmediately();
                }
                else if (menu.IsHidden)
                {
                    menu.Show(true);
                }
            }
            else
            {
                Restore(menu, complete ?? delegate { });
            }
        }

        /// <summary>
        /// Brings a menu back into view: activates it unless it is active or on its way in, shows
        /// it if it was hidden.
        /// </summary>
        private static void Restore(Menu menu, Action done)
        {
            if (!menu.IsActivatedOrActivating)
            {
                menu.Activate(done);
                return;
            }

            if (menu.IsHidden)
            {
                menu.Show();
            }
            done();
        }

        /// <summary>
        /// Takes the menu out of the history; when it is current, the menu before it becomes
        /// current.
        /// </summary>
        private void Forget(Menu menu)
        {
            if (menu == currentMenu)
            {
                Menu previous = GetPreviousMenu(menu);
                if (previous)
                {
                    TruncateHistory(history.LastIndexOf(previous));
                }
                else
                {
                    history.Clear();
                }
                SetCurrent(previous);
            }
            else
            {
                history.RemoveAll(m => m == menu);
            }
        }

        /// <summary>
        /// Removes the entry at index and every later one; menus among the later ones that are
        /// still active are deactivated.
        /// </summary>
        private void TruncateHistory(int index)
        {
            for (int i = history.Count - 1; i > index; i--)
            {
                Menu menu = history[i];
                if (menu && menu.IsActivatedOrActivating)
                {
                    menu.Deactivate();
                }
            }
            history.RemoveRange(index, history.Count - index);
        }

        private void SetCurrent(Menu menu)
        {
            Menu previous = currentMenu;
            currentMenu = menu;
            if (previous != menu)
            {
                EventSystem.Instance.SendEvent<MenuSwitchEvent>(e =>
                {
                    e.Menu = menu;
                    e.PreviousMenu = previous;
                });
            }
        }

        /// <summary>
        /// The menus below the manager and in every loaded scene, inactive ones included.
        /// </summary>
        private void FindMenus()
        {
            menus.RemoveAll(m => !m);
            AddMenus(cachedGameObject);
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                Scene scene = SceneManager.GetSceneAt(i);
                if (scene.isLoaded)
                {
                    foreach (var root in scene.GetRootGameObjects())
                    {
                        AddMenus(root);
                    }
                }
            }
        }

        private void AddMenus(GameObject root)
        {
            foreach (var menu in root.GetComponentsInChildren<Menu>(true))
            {
                if (!menus.Contains(menu))
                {
                    menus.Add(menu);
                }
            }
        }

        /// <summary>
        /// An action that calls onComplete on its count-th call.
        /// </summary>
        private static Action Join(int count, Action onComplete)
        {
            return () =>
            {
                count--;
                if (count == 0 && onComplete != null)
                {
                    onComplete();
                }
            };
        }
    }
}
