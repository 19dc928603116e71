using System;

namespace elbeRo.UI.Transition
{
    /// <summary>
    /// Something that comes in and goes out through a set of transitions: menus, dialogs,
    /// previews, the camera fade.
    /// </summary>
    public interface ITransitionContainer
    {
        AbstractTransition[] Transitions { get; }
    }

    public static class TransitionContainerExtensions
    {
        /// <summary>
        /// Runs every enabled transition in; onComplete runs once all of them have arrived (at once
        /// when there are none). A transition turned round before it arrives never reports, so a
        /// later call takes over.
        /// </summary>
        public static void TweenIn(this ITransitionContainer container, Action onComplete = null)
        {
            Run(container, true, onComplete);
        }

        /// <summary>
        /// Runs every enabled transition out; onComplete as for TweenIn.
        /// </summary>
        public static void TweenOut(this ITransitionContainer container, Action onComplete = null)
        {
            Run(container, false, onComplete);
        }

        /// <summary>
        /// Stops every enabled transition at the given point: 0 out of view, 1 at rest.
        /// </summary>
        public static void GoTo(this ITransitionContainer container, float position)
        {
            foreach (var transition in container.Transitions)
            {
                if (transition && transition.enabled)
                {
                    transition.GoTo(position);
                }
            }
        }

        private static void Run(ITransitionContainer container, bool tweenIn, Action onComplete)
        {
            var transitions = Array.FindAll(container.Transitions ?? new AbstractTransition[0], t => t && t.enabled);
            int remaining = transitions.Length;
            if (remaining == 0)
            {
                if (onComplete != null)
                {
                    onComplete();
                }
                return;
            }

            Action<AbstractGoTween> arrived = t =>
            {
                remaining--;
                if (remaining == 0 && onComplete != null)
                {
                    onComplete();
                }
            };

            foreach (var transition in transitions)
            {
                if (tweenIn)
                {
                    transition.TweenIn(-1f, null, arrived);
                }
                else
                {
                    transition.TweenOut(-1f, null, arrived);
                }
            }
        }
    }
}
