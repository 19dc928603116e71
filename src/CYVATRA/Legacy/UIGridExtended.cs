/*
 * Keeps a list of the grid items under an NGUI grid and scrolls the enclosing UIScrollView so that
 * a chosen item ends up centered. Each time the component is enabled, InitItems lets a subclass
 * add children through FillGrid, collects every UIGridItem below, orders them by name when the
 * grid sorts alphabetically, and gives each item its index and a reference back to this grid.
 * ScrollTo waits until no centering job, spring or missing panel remains, then CenterOn runs
 * AdvanceTowardsPosition and keeps its handle in advanceTowardsPositionCoroutine. Dragging,
 * pressing or scrolling the drag area, and disabling the component, call StopAllMovement, which
 * halts both kinds of motion.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using elbeRo.General;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Legacy.NGUIExtensions.UI;
using Coroutine = elbeRo.General.Coroutine;

namespace CYVATRA.Legacy
{
    [AddComponentMenu("CYVATRA/UI/UIGridExtended")]
    public abstract class UIGridExtended : UIBase
    {
        public delegate void GridChangedDelegate();
        public event GridChangedDelegate OnCurrentChanged;

        [SerializeField]
        public bool resetCurrentWhenDisabled = true;

        protected bool useScrollTo = true;

        private UIScrollView scrollView;

        private Coroutine advanceTowardsPositionCoroutine;
        
        public List<UIGridItem> Items { get; private set; }
        
        public UIWidgetContainer Grid { get; private set; }

        protected override void Awake()
        {
            base.Awake();

            Grid = GetComponent<UIWidgetContainer>();
            // The next line uses scrollView without a null check, so Awake expects a UIScrollView
            // on this object or on one of its ancestors.
            scrollView = GetComponentInParent<UIScrollView>();

            UIDragScrollView dragScrollView = scrollView.GetComponentInParent<UIDragScrollView>();

            if (dragScrollView)
            {
                // These handlers are assigned with "=", so they replace any onScroll or onPress
                // handler already set on that listener.
                UIEventListener.Get(dragScrollView.gameObject).onScroll = (go, d) => StopAllMovement();
                UIEventListener.Get(dragScrollView.gameObject).onPress = (go, pressed) => StopAllMovement();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // The item list is rebuilt on every enable, so children added or removed while the
            // grid was disabled are picked up.
            InitItems();

            if (scrollView != null)
            {
                // Adding the handler here and removing it in OnDisable keeps exactly one
                // subscription for each enabled period.
                scrollView.onDragStarted += StopAllMovement;
            }
        }

        protected override void OnDisable()
        {
            if (!CachedMonoBehaviour.IsApplicationShuttingDown)
            {
                StopAllMovement();
            }

            if (resetCurrentWhenDisabled)
            {
                // For example, if the view sits at x = -120, it moves to 0 and clipOffset.x gains
                // -120, which cancels the shift of the content.
                Vector3 before = scrollView.transform.localPosition;
                scrollView.transform.localPosition = Vector3.zero;

                Vector2 cr = scrollView.panel.clipOffset;
                cr.x += before.x;
                cr.y += before.y;
                scrollView.panel.clipOffset = cr;
            }
            
            if (scrollView != null)
            {
                scrollView.onDragStarted -= StopAllMovement;
            }

            base.OnDisable();
        }

        /// <summary>
        /// Forwards the call to each item in list order. Before the first InitItems, Items is null
        /// and nothing happens.
        /// </summary>
        public virtual void UpdateData()
        {
            if (Items != null)
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    Items[i].UpdateData();
                }
            }
        }
        
        /// <summary>
        /// Hook that runs after every item has its Index and Grid set.
        /// </summary>
        protected virtual void PostInit() { }

        /// <summary>
        /// Runs after the list is cleared and before the children are collected, so any child it
        /// creates is included in Items.
        /// </summary>
        public virtual void FillGrid() { }

        private void OnTweenOut()
        {
            StopAllMovement();
        }

        protected void InitItems()
        {
            if (Items == null)
            {
                Items = new List<UIGridItem>();
            }
            else
            {
                Items.Clear();
            }
                
            FillGrid();
            
            Items.AddRange(GetComponentsInChildren<UIGridItem>());
            
            if (Grid.GetSorting() == UIGrid.Sorting.Alphabetic)
            {
                // OrderBy returns a new list ordered by GameObject name. For example, children "B"
                // and "A" get indices 0 for "A" and 1 for "B".
                Items = Items.OrderBy(item => item.name).ToList();
            }

            for (int i = 0; i < Items.Count; i++)
            {
                UIGridItem item = Items[i];
                
                item.Index = i;
                item.Grid = this;

                // HACK: Fix scroll view drag on grid items in scroll views.
                UIDragScrollView dragScrollView = item.GetComponent<UIDragScrollView>();
                if (dragScrollView)
                {
                    dragScrollView.scrollView = scrollView;
                }
            }
            
            PostInit();
        }

        /// <summary>
        /// Yields one frame at a time while a centering job is running, a SpringPanel is enabled,
        /// or the panel is still missing, then invokes the callback. Without a scroll view, the
        /// callback runs on the first step.
        /// </summary>
        internal IEnumerator WaitForScrollCompletion(Action onCompleteScroll = null)
        {
            if (scrollView)
            {
                SpringPanel sp = scrollView.GetComponent<SpringPanel>();

                // Wait for scroll view to stop moving.
                while (advanceTowardsPositionCoroutine != null || (sp != null && sp.enabled) || scrollView.panel == null)
                {
                    yield return null;
                }
            }

            if (onCompleteScroll != null)
            {
                onCompleteScroll();
            }
        }

        internal virtual void ScrollTo(UIGridItem item, bool smooth = true, Action<UIGridItem> onCompleted = null)
        {
            // Queues the centering until the current motion has ended, and then passes the item to
            // onCompleted once it is reached.
            Coroutine.Create(WaitForScrollCompletion(() => CenterOnChild(item, smooth, onCompleted)));
        }

        private void CenterOnChild(UIGridItem item, bool smooth = true, Action<UIGridItem> onCompleted = null)
        {
            CenterOn(item.transform, smooth, () =>
            {
                if (onCompleted != null)
                {
                    onCompleted(item);
                }
            });
        }

        public void CenterOn(Transform target, bool smooth = true, Action onFinished = null)
        {
            // If the target, the scroll view or its panel is missing, nothing starts and
            // onFinished is never called.
            if (target != null && scrollView != null && scrollView.panel != null)
            {
                // 8 is the spring strength that AdvanceTowardsPosition passes on to
                // NGUIMath.SpringLerp.
                advanceTowardsPositionCoroutine = Coroutine.Create(AdvanceTowardsPosition(scrollView.panel, target, 8f));
                // The handler runs onFinished and then clears the field, which is the condition
                // WaitForScrollCompletion polls before the next ScrollTo can go ahead.
                advanceTowardsPositionCoroutine.OnJobComplete += wasKillded =>
                {
                    if (onFinished != null)
                    {
                        onFinished();
                    }

                    advanceTowardsPositionCoroutine = null;
                };
            }
        }

        protected void StopAllMovement()
        {
            // DisableSpring stops the scroll view's SpringPanel motion. The centering job is then
            // killed separately.
            scrollView.DisableSpring();
            
            if (advanceTowardsPositionCoroutine != null)
            {
                advanceTowardsPositionCoroutine.KillCoroutine();
            }
        }

        /// <summary>
        /// Each frame, springs the panel toward the negated position of the target in panel space,
        /// so the target ends up at the panel's origin. The clip offset is moved against each step
        /// so the visible region stays fixed while the content slides underneath it.
        /// </summary>
        protected IEnumerator AdvanceTowardsPosition(UIPanel panel, Transform target, float strength)
        {
            bool done = false;

            while (!done)
            {
                // RealTime.deltaTime is NGUI's unscaled frame time, so centering still progresses
                // when Time.timeScale is 0.
                float deltaTime = RealTime.deltaTime;

                // Calculate the offset based on the scroll view's position
                Vector3 offset = -scrollView.panel.cachedTransform.InverseTransformPoint(target.position);

                // On an axis the scroll view cannot move along, the current position is kept as
                // the goal, so the panel only moves along scrollable axes.
                if (!scrollView.canMoveHorizontally) offset.x = scrollView.panel.cachedTransform.localPosition.x;
                if (!scrollView.canMoveVertically) offset.y = scrollView.panel.cachedTransform.localPosition.y;

                Vector3 before = panel.transform.localPosition;
                Vector3 after = NGUIMath.SpringLerp(panel.transform.localPosition, offset, strength, deltaTime);

                // If the remaining distance is not significant, move it to the desired position
                if ((after - offset).sqrMagnitude < 0.01f)
                {
                    after = offset;
                    done = true;
                }
                
                panel.transform.localPosition = after;

                // Calculate the remaining translation, adjust the clipping offset
                Vector3 distance = after - before;
                Vector2 cr = panel.clipOffset;
                // For example, a step of +30 in x lowers clipOffset.x by 30.
                cr.x -= distance.x;
                cr.y -= distance.y;
                panel.clipOffset = cr;

                // Continue the coroutine in the next frame
                yield return null;
            }
        }
    }
}
