/*
 * Tweens the anchored position of the Transform chosen by the inherited GameObject parameter
 * toward a 2D endValue. isRelativ makes the move relative, and timing comes from the GoKit action
 * base.
 */
namespace elbeRo.StateMachine.Actions.GoKit
{
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    [AddComponentMenu("GoKit/GoKit: Tween Anchored Position")]
    public sealed class TweenAnchoredPosition : AbstractTransformTweenAction
    {
        [SerializeField]
        private Vector2Parameter endValue = Vector2.zero;

        [SerializeField]
        private bool isRelativ;

        protected override GoTween CreateTween()
        {
            var tween = new GoTween(this.Transform, this.Duration, this.CreateTweenConfig());

            tween.addTweenProperty(new AnchoredPositionTweenProperty(this.endValue, this.isRelativ));

            return tween;
        }
    }
}
