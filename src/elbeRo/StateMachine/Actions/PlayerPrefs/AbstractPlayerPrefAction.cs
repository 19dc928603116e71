/*
 * Shared base for the preference-reading actions. It holds the serialized key and an optional
 * encyptionSecret, which the derived Get actions pass to PlayerPrefsManager.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.PlayerPrefs
{
    public abstract class AbstractPlayerPrefAction : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        protected StringParameter key;
        [SerializeField]
        [Parameter(Optional = ParameterAttribute.OptionalType.Optional)]
        protected StringParameter encyptionSecret;
    }
}
