/*
 * Bases for state-machine actions that run a GoKit tween. A subclass builds the tween in
 * CreateTween, using Duration and CreateTweenConfig. The base creates the tween lazily, keeps it
 * registered with Go, and reuses it on every state entry. Each entry restarts it from zero, and
 * completion sets the optional finished trigger. The two transform bases resolve and cache the
 * tween target from a GameObject parameter.
 */
namespace elbeRo.StateMachine.Actions.GoKit
{
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    public abstract class AbstractGoKitAction : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private FloatParameter duration = 1.0f;

        [SerializeField]
        private FloatParameter delay = 0.0f;

        [SerializeField]
        private GoUpdateType updateMode;

        [SerializeField]
        private GoEaseType easeType;

        [SerializeField]
        private bool pauseOnExit;

        [SerializeField]
        private int iterations = 1;

        [SerializeField]
        private bool from;

        [SerializeField]
        private GoLoopType loopType;

        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference, Optional = ParameterAttribute.OptionalType.Optional)]
        [SerializeField]
        private TriggerParameter finishedTrigger;

        private GoTween currentTweenDoNotUseDirectly;

        protected abstract GoTween CreateTween();

        /// <summary>
        /// Built once and kept for the action's lifetime, so it reflects parameter values at first
        /// use. It is paused before registration so it waits for OnStateEnter. Auto-removal is off
        /// so it can be replayed after completing.
        /// </summary>
        private GoTween CurrentTween
        {
            get
            {
                if (this.currentTweenDoNotUseDirectly == null)
                {
                    this.currentTweenDoNotUseDirectly = this.CreateTween();
                    this.currentTweenDoNotUseDirectly.pause();
                    this.currentTweenDoNotUseDirectly.autoRemoveOnComplete = false;
                    Go.addTween(currentTweenDoNotUseDirectly);
                }

                return this.currentTweenDoNotUseDirectly;
            }
        }

        protected float Duration
        {
            get
            {
                return this.duration;
            }
        }

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            this.CurrentTween.setOnCompleteHandler((tween) => this.OnTriggerFinish());

            // Rewinds to time 0 on every entry, even after a run that was paused or left
            // unfinished.
            this.CurrentTween.goToAndPlay(0, false);
        }

        /// <summary>
        /// Without pauseOnExit the tween keeps running after the state ends and can still raise the
        /// finished trigger.
        /// </summary>
        public override void OnStateExit()
        {
            if (this.pauseOnExit)
            {
                this.CurrentTween.pause();
            }

            base.OnStateExit();
        }

        /// <summary>
        /// Duration is not part of this config; subclasses pass it to the GoTween constructor
        /// separately.
        /// </summary>
        protected GoTweenConfig CreateTweenConfig()
        {
            var config = new GoTweenConfig().setDelay(this.delay).setUpdateType(this.updateMode).setIterations(this.iterations).setEaseType(this.easeType);

            config.loopType = this.loopType;

            if (this.from)
            {
                config.setIsFrom();
            }

            return config;
        }

        protected void OnTriggerFinish()
        {
            // The trigger is optional; with none assigned, completion does nothing.
            if (this.finishedTrigger.Parameter)
            {
                this.finishedTrigger.Value = true;
            }
        }
    }

    public abstract class AbstractRectTransformTweenAction : AbstractGoKitAction
    {
        [SerializeField]
        private GameObjectParameter gameObject;

        private RectTransform cachedTransform;

        /// <summary>
        /// Cached after the first successful lookup. Comparing with false also treats a destroyed
        /// component as missing, so it is fetched again. If the parameter holds no GameObject, null
        /// is returned and the lookup is retried next time.
        /// </summary>
        protected RectTransform RectTransform
        {
            get
            {
                if (this.cachedTransform == false)
                {
                    this.cachedTransform = gameObject.Value ? gameObject.Value.GetComponent<RectTransform>() : null;
                }

                return this.cachedTransform;
            }
        }
    }

    public abstract class AbstractTransformTweenAction : AbstractGoKitAction
    {
        [SerializeField]
        [Parameter(Optional = ParameterAttribute.OptionalType.Required)]
        private GameObjectParameter gameObject;

        private Transform cachedTransform;

        protected Transform Transform
        {
            get
            {
                // Same lazy caching as above, but it caches the GameObject's Transform.
                if (this.cachedTransform == false)
                {
                    this.cachedTransform = gameObject.Value ? gameObject.Value.transform : null;
                }

                return cachedTransform;
            }
        }
    }
}
