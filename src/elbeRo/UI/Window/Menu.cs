using System;
using elbeRo.General;
using elbeRo.UI.Transition;
using UnityEngine;

namespace elbeRo.UI.Window
{
    /// <summary>
    /// A screen of the game, switched by the MenuManager. Activating makes its object active and
    /// runs its transitions in; deactivating runs them out and then makes the object inactive.
    /// Hide and Show only take it out of view and back while it stays active (under another menu
    /// or a dialog).
    /// </summary>
    public class Menu : CachedMonoBehaviour, IWindow, ITransitionContainer
    {
        private enum State
        {
            Deactivated,
            Activating,
            Active,
            Deactivating
        }

        [SerializeField]
        private bool useBackButton = true;

        private State state = State.Deactivated;
        private bool isHidden;
        private AbstractTransition[] transitions;

        public event Action<IWindow> OnActivationCompleted;

        public event Action<IWindow> OnDeactivationCompleted;

        /// <summary>
        /// The transitions on the menu and below it, inactive ones included, collected once.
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
        /// Activated and its transitions in.
        /// </summary>
        public bool IsActive
        {
            get { return state == State.Active; }
        }

        /// <summary>
        /// On its way in or out.
        /// </summary>
        public bool IsPending
        {
            get { return state == State.Activating || state == State.Deactivating; }
        }

        public bool IsActiveOrPending
        {
            get { return state != State.Deactivated; }
        }

        public bool IsDeactivated
        {
            get { return state == State.Deactivated; }
        }

        public bool IsDeactivatedOrPending
        {
            get { return state != State.Active; }
        }

        /// <summary>
        /// Taken out of view by Hide while still active.
        /// </summary>
        public bool IsHidden
        {
            get { return isHidden; }
        }

        /// <summary>
        /// Active or on its way in.
        /// </summary>
        internal bool IsActivatedOrActivating
        {
            get { return state == State.Activating || state == State.Active; }
        }

        public UnityEngine.Object Object
        {
            get { return gameObject; }
        }

        /// <summary>
        /// Makes the menu active and runs its transitions in; onComplete once they have arrived.
        /// </summary>
        public virtual void Activate(Action onComplete)
        {
            state = State.Activating;
            Show(true);
            OnActivate();

            this.TweenIn(() =>
            {
                if (state == State.Activating)
                {
                    state = State.Active;
                    if (OnActivationCompleted != null)
                    {
                        OnActivationCompleted(this);
                    }
                }

                if (onComplete != null)
                {
                    onComplete();
                }
            });
        }

        /// <summary>
        /// Called when an activation with transitions begins, after the object became active.
        /// </summary>
        protected virtual void OnActivate()
        {
        }

        /// <summary>
        /// Runs the transitions out and then makes the object inactive; onComplete after that.
        /// A menu that is not in view goes at once.
        /// </summary>
        public virtual void Deactivate(Action onComplete = null)
        {
            if (state == State.Deactivated || !cachedGameObject.activeInHierarchy)
            {
                FinishDeactivation();
                if (onComplete != null)
                {
                    onComplete();
                }
                return;
            }

            state = State.Deactivating;
            this.TweenOut(() =>
            {
                if (state == State.Deactivating)
                {
                    FinishDeactivation();
                }

                if (onComplete != null)
                {
                    onComplete();
                }
            });
        }

        /// <summary>
        /// Active at once, transitions at rest.
        /// </summary>
        public virtual void ActivateImmediately()
        {
            state = State.Active;
            Show(true);
            this.GoTo(1f);

            if (OnActivationCompleted != null)
            {
                OnActivationCompleted(this);
            }
        }

        /// <summary>
        /// Inactive at once; running transitions stop out of view.
        /// </summary>
        public virtual void DeactivateImmediately()
        {
            this.GoTo(0f);
            FinishDeactivation();
        }

        /// <summary>
        /// Brings a hidden menu back into view (its object active again), with its transitions
        /// unless skipTransitions, and unless it is on its way in or out already. It counts as
        /// hidden until its object is active, so a dialog it opens from OnEnable leaves it in view.
        /// </summary>
        public virtual void Show(bool skipTransitions = false)
        {
            cachedGameObject.SetActive(true);
            isHidden = false;

            if (!skipTransitions && !IsPending)
            {
                this.TweenIn();
            }
        }

        /// <summary>
        /// Takes the menu out of view without deactivating it: its transitions run out, then its
        /// object becomes inactive. While it is on its way in or out it goes at once.
        /// </summary>
        public virtual void Hide()
        {
            isHidden = true;

            if (IsPending || !cachedGameObject.activeInHierarchy)
            {
                cachedGameObject.SetActive(false);
                return;
            }

            this.TweenOut(() =>
            {
                if (isHidden)
                {
                    cachedGameObject.SetActive(false);
                }
            });
        }

        /// <summary>
        /// Runs the menu's transitions in without changing its state.
        /// </summary>
        public void TweenIn(Action onComplete = null)
        {
            TransitionContainerExtensions.TweenIn(this, onComplete);
        }

        /// <summary>
        /// Runs the menu's transitions out without changing its state.
        /// </summary>
        public void TweenOut(Action onComplete = null)
        {
            TransitionContainerExtensions.TweenOut(this, onComplete);
        }

        /// <summary>
        /// Switches the colliders of the menu's buttons on or off.
        /// </summary>
        public virtual void SetInteractable(bool interactable)
        {
            foreach (var c in GetComponentsInChildren<Collider>(true))
            {
                c.enabled = interactable;
            }
        }

        private void FinishDeactivation()
        {
            bool wasDeactivated = state == State.Deactivated;
            state = State.Deactivated;
            isHidden = false;
            cachedGameObject.SetActive(false);

            if (!wasDeactivated && OnDeactivationCompleted != null)
            {
                OnDeactivationCompleted(this);
            }
        }
    }
}
