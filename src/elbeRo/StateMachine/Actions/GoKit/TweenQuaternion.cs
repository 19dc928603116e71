/*
 * Rotates a quaternion parameter toward endValue by spherical interpolation, with this action as
 * the tween target and its Value property as the animated member. endValue is converted once, when
 * the base first builds the tween, so later edits are not picked up. With from set, the tween
 * instead runs from endValue back to the result's current value.
 */
namespace elbeRo.StateMachine.Actions.GoKit
{
    using elbeRo.StateMachine.Parameters;
    using UnityEngine;

    [AddComponentMenu("GoKit/GoKit: Tween Quaternion")]
    public sealed class TweenQuaternion : AbstractGoKitAction
    {
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private QuaternionParameter result;

        [SerializeField]
        private QuaternionParameter endValue = Quaternion.identity;

        public Quaternion Value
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

            tween.addTweenProperty(new QuaternionTweenProperty("Value", this.endValue));

            return tween;
        }
    }
}
