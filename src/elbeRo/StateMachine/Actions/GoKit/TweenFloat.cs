/*
 * Tweens a float parameter toward endValue. The tween's target is this action, and
 * FloatTweenProperty drives the public Value property by name, which forwards each step to the
 * result parameter. The property name must stay "Value" for that lookup to work.
 */
namespace elbeRo.StateMachine.Actions.GoKit
{
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    [AddComponentMenu("GoKit/GoKit: Tween Float")]
    public sealed class TweenFloat : AbstractGoKitAction
    {
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private FloatParameter result;

        [SerializeField]
        private FloatParameter endValue = 0f;

        public float Value
        {
            get
            {
                return this.result.Value;
            }

            set
            {
                this.result.Value = value;
            }
        }

        protected override GoTween CreateTween()
        {
            var tween = new GoTween(this, this.Duration, this.CreateTweenConfig());

            tween.addTweenProperty(new FloatTweenProperty("Value", this.endValue));

            return tween;
        }
    }
}
