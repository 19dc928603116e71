/*
 * State machine condition that fires once when an Animator layer enters or leaves a named state.
 * On state entry it caches the target object's Animator and records whether it is already in that
 * state. Each Validate compares the current state with the previous call and stores the new one,
 * so it reports changes, not steady states.
 */
using UnityEngine;
using elbeRo.StateMachine.Conditions;
using elbeRo.StateMachine.Parameters;

namespace CYVATRA.Shared.Conditions
{
    [AddComponentMenu("CYVATRA/Shared/Wait For Animation")]
    public sealed class WaitForAnimation : SerializedCondition, ISharedCondition
    {
        /// <summary>
        /// The transition state of an animation.
        /// </summary>
        public enum AnimationTransitionState
        {
            AnimationStateEnter,
            AnimationStateExit
        }

        [SerializeField]
        private GameObjectParameter gameObject;

        [SerializeField]
        private IntParameter animatorLayer = 0;

        [SerializeField]
        private StringParameter animationName;

        [SerializeField]
        private AnimationTransitionState condition;

        private Animator cachedAnimator;
        private bool wasInState;

        public override void OnStateEntered()
        {
            base.OnStateEntered();

            if (gameObject.Value) 
            {
                cachedAnimator = gameObject.Value.GetComponent<Animator>();
            }

            // Recording the starting state means an animation already playing on entry does not
            // count as an enter.
            wasInState = cachedAnimator && cachedAnimator.GetCurrentAnimatorStateInfo(animatorLayer.Value).IsName(animationName.Value);
        }

        /// <inheritdoc />
        public override bool Validate()
        {
            // Without an Animator both checks are false, so the condition never passes.
            bool isCurrentlyInState = cachedAnimator && cachedAnimator.GetCurrentAnimatorStateInfo(animatorLayer.Value).IsName(animationName.Value);
            bool result = false;

            switch (condition)
            {
                case AnimationTransitionState.AnimationStateEnter:
                    result = !wasInState && isCurrentlyInState;
                    break;

                case AnimationTransitionState.AnimationStateExit:
                    result = wasInState && !isCurrentlyInState;
                    break;
            }

            wasInState = isCurrentlyInState;

            return result;
        }
    }
}
