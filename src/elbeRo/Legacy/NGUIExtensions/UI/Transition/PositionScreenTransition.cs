/*
 * Slides the transform by one full screen width or height in the chosen direction with a relative
 * position tween. The screen size comes from the parent UIRoot's activeHeight and the screen
 * aspect ratio. When time is not positive and speed is, the duration is derived from the distance.
 */
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI.Transition
{
    [AddComponentMenu("elbeRo/UI/Transition/Transition: Position Screen")]
    public class PositionScreenTransition : elbeRo.UI.Transition.AbstractTransformTransition
    {
        public enum ScreenDirection
        {
            Left,
            Right,
            Up,
            Down
        }
        [SerializeField]
        private ScreenDirection direction;

        protected override GoTween CreateTween()
        {
            var offset = GetOffset();

            var newTime = time;

            if (newTime <= 0 && speed > 0)
            {
                // 1280 units at speed 2560 gives 0.5 seconds; the 0.001 floor avoids a zero-length
                // tween.
                newTime = Mathf.Max(0.001f, offset.magnitude/speed);
            }

            var tween = new GoTween(transform, newTime, CreateConfig());
            // Relative (true) adds the offset to the current world position (false means not
            // local) rather than moving to it.
            tween.addTweenProperty(new PositionTweenProperty(offset, true, false));
            return tween;
        }

        private Vector3 GetOffset()
        {
            var offset = Vector3.zero;

            // A UIRoot must exist in the parents; root.activeHeight is read without a null check.
            var root = GetComponentInParent<UIRoot>();
            var aspectRatio = (float) Screen.width/Screen.height;
            var screenHalfHeight = root.activeHeight/2f;
            // activeHeight 720 on a 1920x1080 screen gives half sizes of 360 and 640, so Left
            // moves by (-1280, 0, 0) and Up by (0, 720, 0).
            var screenHalfWidth = screenHalfHeight*aspectRatio;

            switch (direction)
            {
                case ScreenDirection.Left:
                    offset = Vector3.left*screenHalfWidth*2;
                    break;
                case ScreenDirection.Right:
                    offset = Vector3.right*screenHalfWidth*2;
                    break;
                case ScreenDirection.Up:
                    offset = Vector3.up*screenHalfHeight*2;
                    break;
                case ScreenDirection.Down:
                    offset = Vector3.down*screenHalfHeight*2;
                    break;
            }

            return offset;
        }
    }
}
