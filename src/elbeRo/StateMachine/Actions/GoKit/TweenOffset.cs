/*
 * Tweens an offset on the cached target Transform toward a 2D endValue. isRelativ and useMax are
 * passed unchanged to OffsetTweenProperty, which decides how they apply.
 */
namespace elbeRo.StateMachine.Actions.GoKit
{
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    [AddComponentMenu("GoKit/GoKit: Tween Offset")]
    public sealed class TweenOffset : AbstractTransformTweenAction
    {
        [SerializeField]
        private Vector2Parameter endValue = Vector2.zero;

        [SerializeField]
        private bool isRelativ;

        [SerializeField]
        private bool useMax;

        protected override GoTween CreateTween()
        {
            var tween = new GoTween(this.Transform, this.Duration, this.CreateTweenConfig());

            tween.addTweenProperty(new OffsetTweenProperty(this.endValue, this.isRelativ, this.useMax));

            return tween;
        }
    }
}
