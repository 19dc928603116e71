/*
 * Reads an int stored under key through PlayerPrefsManager, passing the optional defaultValue and
 * encyptionSecret, and writes it into the result reference on state entry.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.PlayerPrefs
{
    /// <summary>
    /// Gets the value corresponding to key in the preferences if it exists.
    /// </summary>
    [AddComponentMenu("PlayerPrefs/PlayerPrefs: Get Int")]
    public sealed class GetPlayerPrefInt : AbstractPlayerPrefAction
    {
        [SerializeField]
        [Parameter(Optional = ParameterAttribute.OptionalType.Optional)]
        private IntParameter defaultValue;
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private IntParameter result;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // The value is fetched once per entry into the state, and result keeps it until the
            // state is entered again.
            result.Value = elbeRo.Platform.PlayerPrefsManager.GetInt(this.key, defaultValue, this.encyptionSecret);
        }
    }
}
