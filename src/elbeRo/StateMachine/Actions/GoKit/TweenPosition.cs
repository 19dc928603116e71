/*
 * Tweens the position of the cached target Transform toward endValue. isRelativ and
 * useLocalPosition are passed to PositionTweenProperty, and timing comes from the base settings.
 */
namespace elbeRo.StateMachine.Actions.GoKit
{
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    [AddComponentMenu("GoKit/GoKit: Tween Position")]
    public sealed class TweenPosition : AbstractTransformTweenAction
    {
        [SerializeField]
        private Vector3Parameter endValue = Vector3.zero;

        [SerializeField]
        private bool isRelativ;

        [SerializeField]
        private bool useLocalPosition;

        protected override GoTween CreateTween()
        {
            var tween = new GoTween(this.Transform, this.Duration, this.CreateTweenConfig());

            tween.addTweenProperty(new PositionTweenProperty(this.endValue, this.isRelativ, this.useLocalPosition));

            return tween;
        }
    }
}
