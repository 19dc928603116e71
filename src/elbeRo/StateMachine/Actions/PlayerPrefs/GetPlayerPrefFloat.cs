/*
 * Reads a float stored under key through PlayerPrefsManager, passing the optional defaultValue and
 * encyptionSecret, and writes it into the result reference on state entry.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.PlayerPrefs
{
    /// <summary>
    /// Gets the value corresponding to key in the preferences if it exists.
    /// </summary>
    [AddComponentMenu("PlayerPrefs/PlayerPrefs: Get Float")]
    public sealed class GetPlayerPrefFloat : AbstractPlayerPrefAction
    {
        [SerializeField]
        [Parameter(Optional = ParameterAttribute.OptionalType.Optional)]
        private FloatParameter defaultValue;
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private FloatParameter result;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // There is no update handler, so this single read is the only time result is refreshed
            // while the state is active.
            result.Value = elbeRo.Platform.PlayerPrefsManager.GetFloat(this.key, defaultValue, this.encyptionSecret);
        }
    }
}
