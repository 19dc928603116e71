/*
 * Reads a bool stored under key through PlayerPrefsManager, passing defaultValue and
 * encyptionSecret, and writes it into the result reference once on state entry.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.PlayerPrefs
{
    /// <summary>
    /// Gets the value corresponding to key in the preferences if it exists.
    /// </summary>
    [AddComponentMenu("PlayerPrefs/PlayerPrefs: Get Bool")]
    public sealed class GetPlayerPrefBool : AbstractPlayerPrefAction
    {
        [SerializeField]
        [Parameter(Optional = ParameterAttribute.OptionalType.Optional)]
        private BoolParameter defaultValue;
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private BoolParameter result;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // The read happens only on entry, so later changes to the stored preference are not
            // seen while the state stays active.
            result.Value = elbeRo.Platform.PlayerPrefsManager.GetBool(this.key, defaultValue, this.encyptionSecret);
        }
    }
}
