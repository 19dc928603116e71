using CYVATRA.Game.Costumes;
using UnityEngine;

using elbeRo.StateMachine;
using elbeRo.StateMachine.Parameters;

namespace CYVATRA.Shared.Actions
{
    /// <summary>
    /// Action that sets the visibility state of an item.
    /// </summary>
    [AddComponentMenu("CYVATRA/Shared/Set Costume Visible")]
    public class SetCostumeVisible : AbstractBlockingAction, ISharedAction
    {
        // Item that will be modified.
        [SerializeField]
        private CostumeItem costume;

        /// <summary> Whether the costume should be visible or not.</summary>
        [SerializeField]
        private BoolParameter visible;

        /// <inheritdoc/>
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // Unity null check: an unassigned or destroyed costume is skipped. Visibility is
            // applied once on entry and IsFinished stays true.
            if (costume)
            {
                costume.IsVisible = visible.Value;
            }
        }
    }
}
