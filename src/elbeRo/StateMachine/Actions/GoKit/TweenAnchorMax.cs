/*
 * Tweens the AnchorMax property on the Transform from the inherited GameObject parameter toward
 * endValue. The move can be absolute or relative, and uses the base's shared timing, easing and
 * loop settings.
 */
namespace elbeRo.StateMachine.Actions.GoKit
{
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    [AddComponentMenu("GoKit/GoKit: Tween Anchor Max")]
    public sealed class TweenAnchorMax : AbstractTransformTweenAction
    {
        [SerializeField]
        private Vector2Parameter endValue = Vector2.zero;

        [SerializeField]
        private bool isRelativ;

        protected override GoTween CreateTween()
        {
            var tween = new GoTween(this.Transform, this.Duration, this.CreateTweenConfig());

            tween.addTweenProperty(new AnchorMaxTweenProperty(this.endValue, this.isRelativ));

            return tween;
        }
    }
}
