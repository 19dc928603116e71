using UnityEngine;

namespace elbeRo.UI.Transition
{
    /// <summary>
    /// Moves the transform in from an offset: out of view it sits offset away from its resting
    /// position.
    /// </summary>
    [AddComponentMenu("elbeRo/UI/Transition/Transition: Position")]
    public class PositionTransition : AbstractTransformTransition
    {
        [SerializeField]
        private Vector3 offset;

        [SerializeField]
        private bool useLocalPosition = true;

        protected override GoTween CreateTween()
        {
            var tween = new GoTween(transform, GetDuration(offset.magnitude), CreateConfig());
            tween.addTweenProperty(new PositionTweenProperty(offset, true, useLocalPosition));
            return tween;
        }
    }
}
