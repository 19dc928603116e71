/*
 * Tweens a colour parameter toward endValue. The tween targets this action itself, and
 * ColorTweenProperty is given the name "Value". It reads and writes the result parameter through
 * that public property, so renaming Value breaks the lookup. Timing and easing come from the GoKit
 * action base.
 */
namespace elbeRo.StateMachine.Actions.GoKit
{
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    [AddComponentMenu("GoKit/GoKit: Tween Color")]
    public sealed class TweenColor : AbstractGoKitAction
    {
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private ColorParameter result;

        [SerializeField]
        private ColorParameter endValue = Color.white;

        public Color Value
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

            tween.addTweenProperty(new ColorTweenProperty("Value", this.endValue));

            return tween;
        }
    }
}
