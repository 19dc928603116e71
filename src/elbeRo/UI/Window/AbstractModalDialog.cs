using System;
using elbeRo.Singleton;
using elbeRo.UI.Transition;
using UnityEngine;

namespace elbeRo.UI.Window
{
    /// <summary>
    /// A dialog that exists once. Its public Show methods set their data and call ShowInternal:
    /// the object becomes active, UpdateData fills it and its transitions run in. Hide runs them
    /// out, makes the object inactive and then calls the onHide given to ShowInternal. While it is
    /// shown the MenuManager counts it as an open dialog; with HideCurrentMenu the current menu is
    /// hidden meanwhile.
    /// </summary>
    public abstract class AbstractModalDialog<T> : MonoBehaviourSingleton<T>, IModalDialog, ITransitionContainer
        where T : MonoBehaviour, IModalDialog, ISingleton
    {
        [SerializeField]
        private bool useBackButton = true;

        [SerializeField]
        private bool hideCurrentMenu;

        private AbstractTransition[] transitions;
        private Action onHide;
        private Menu hiddenMenu;
        private bool hiding;

        public event Action<IWindow> OnActivationCompleted;

        public event Action<IWindow> OnDeactivationCompleted;

        /// <summary>
        /// The transitions on the dialog and below it, inactive ones included, collected once.
        /// </summary>
        public virtual AbstractTransition[] Transitions
        {
            get
            {
                if (transitions == null)
                {
                    transitions = GetComponentsInChildren<AbstractTransition>(true);
                }
                return transitions;
            }
        }

        public bool UseBackButton
        {
            get { return useBackButton; }
        }

        /// <summary>
        /// Shown, or on its way in or out.
        /// </summary>
        public bool IsActive
        {
            get { return cachedGameObject.activeInHierarchy; }
        }

        /// <summary>
        /// On its way out, or gone.
        /// </summary>
        public bool IsHiding
        {
            get { return hiding || !IsActive; }
        }

        public bool IsPending { get; private set; }

        public UnityEngine.Object Object
        {
            get { return gameObject; }
        }

        /// <summary>
        /// Whether the current menu is hidden while the dialog is shown.
        /// </summary>
        public virtual bool HideCurrentMenu
        {
            get { return hideCurrentMenu; }
            set { hideCurrentMenu = value; }
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            MenuManager.RegisterDialog(this);
        }

        protected virtual void Update()
        {
        }

        /// <summary>
        /// Fills the dialog with its data; called each time it is shown.
        /// </summary>
        public abstract void UpdateData();

        /// <summary>
        /// What the back key and the close button do: hide the dialog.
        /// </summary>
        protected virtual void PerformDefaultAction()
        {
            Hide();
        }

        public virtual void SetInteractable(bool interactable)
        {
        }

        /// <summary>
        /// Shows the dialog; onCompleted once its transitions have arrived, onHide once it has
        /// been hidden again. False when it is shown already.
        /// </summary>
        protected virtual bool ShowInternal(Action onHide = null, Action onCompleted = null)
        {
            if (IsActive && !IsHiding)
            {
                return false;
            }

            this.onHide = onHide;
            hiding = false;
            IsPending = true;
            cachedGameObject.SetActive(true);
            UpdateData();

            if (HideCurrentMenu && MenuManager.Instance)
            {
                Menu menu = MenuManager.Instance.CurrentMenu;
                // A menu still on its way in or back (opening this dialog from its OnEnable) stays
                // in view.
                if (menu && menu != hiddenMenu && !menu.IsHidden && !menu.IsPending)
                {
                    hiddenMenu = menu;
                    menu.Hide();
                }
            }

            this.TweenIn(() =>
            {
                IsPending = false;
                if (onCompleted != null)
                {
                    onCompleted();
                }
                if (OnActivationCompleted != null)
                {
                    OnActivationCompleted(this);
                }
            });
            return true;
        }

        /// <summary>
        /// Hides the dialog: the menu it hid comes back, its transitions run out, the object
        /// becomes inactive, then onHide (given to ShowInternal) and onComplete run. False when it
        /// is not shown.
        /// </summary>
        public virtual bool Hide(Action onComplete = null)
        {
            if (IsHiding)
            {
                return false;
            }

            hiding = true;
            IsPending = true;
            MenuManager.DialogHiding(this);

            // Unless it was deactivated meanwhile.
            if (hiddenMenu && hiddenMenu.IsHidden)
            {
                hiddenMenu.Show();
            }
            hiddenMenu = null;

            this.TweenOut(() =>
            {
                IsPending = false;
                cachedGameObject.SetActive(false);
                hiding = false;

                Action hidden = this.onHide;
                this.onHide = null;
                if (hidden != null)
                {
                    hidden();
                }
                if (onComplete != null)
                {
                    onComplete();
                }
                if (OnDeactivationCompleted != null)
                {
                    OnDeactivationCompleted(this);
                }
            });
            return true;
        }
    }
}
