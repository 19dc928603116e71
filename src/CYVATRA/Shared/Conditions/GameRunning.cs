using elbeRo.StateMachine.Conditions;
using UnityEngine;

namespace CYVATRA.Shared.Conditions
{
    [AddComponentMenu("CYVATRA/Shared/Is Game running")]
    public class GameRunning : SerializedCondition, ISharedCondition
    {
        /// <summary>
        /// True while CYVATRAGame is not paused.
        /// </summary>
        public override bool Validate()
        {
            return !CYVATRAGame.Paused;
        }
    }
}
