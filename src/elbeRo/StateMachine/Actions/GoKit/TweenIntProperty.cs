/*
 * Tweens an int parameter toward endValue. IntTweenProperty is pointed at this action's public
 * Value property by name. That property reads from and writes to the result parameter, so the name
 * must match the literal passed below.
 */
namespace elbeRo.StateMachine.Actions.GoKit
{
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    [AddComponentMenu("GoKit/GoKit: Tween Int")]
    public sealed class TweenIntProperty : AbstractGoKitAction
    {
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private IntParameter result;

        [SerializeField]
        private IntParameter endValue = 1;

        public int Value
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

            tween.addTweenProperty(new IntTweenProperty("Value", this.endValue));

            return tween;
        }
    }
}
