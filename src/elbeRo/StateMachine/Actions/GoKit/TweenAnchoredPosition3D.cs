/*
 * Tweens the 3D anchored position of the cached target Transform toward a Vector3 endValue,
 * optionally relative. It uses the duration, delay, easing and loops configured on the GoKit
 * action base.
 */
namespace elbeRo.StateMachine.Actions.GoKit
{
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    [AddComponentMenu("GoKit/GoKit: Tween Anchored Position 3D")]
    public sealed class TweenAnchoredPosition3D : AbstractTransformTweenAction
    {
        [SerializeField]
        private Vector3Parameter endValue = Vector3.zero;

        [SerializeField]
        private bool isRelativ;

        protected override GoTween CreateTween()
        {
            var tween = new GoTween(this.Transform, this.Duration, this.CreateTweenConfig());

            tween.addTweenProperty(new AnchoredPosition3DTweenProperty(this.endValue, this.isRelativ));

            return tween;
        }
    }
}
