/*
 * On entering the state, calls a named method on the scripts of the action's GameObject through
 * Unity's SendMessage, passing one argument. parameterType picks which of the typed parameter
 * fields supplies that argument, and the other fields are not read. DontRequireReceiver means a
 * missing method is skipped without an error being logged.
 */
namespace elbeRo.StateMachine.Actions.GameObject
{
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    [AddComponentMenu("GameObject/Send Message")]
    public sealed class SendMessage : AbstractGameObjectAction
    {
        /// <summary>
        /// Name of the method to invoke; it is cast to string at send time.
        /// </summary>
        [SerializeField]
        private StringParameter message;

        /// <summary>
        /// Selects the one field below that is read; a value with no matching case sends nothing.
        /// </summary>
        [SerializeField]
        private ParameterType parameterType;

        [SerializeField]
        private FloatParameter floatParameter;

        [SerializeField]
        private IntParameter intParameter;

        [SerializeField]
        private StringParameter stringParameter;

        [SerializeField]
        private BoolParameter boolParameter;

        [SerializeField]
        private ObjectParameter objectParameter;

        /// <summary>
        /// Same type as objectParameter, but read only for the GameObject case.
        /// </summary>
        [SerializeField]
        private ObjectParameter gameObjectParameter;

        [SerializeField]
        private InstanceParameter instanceParameter;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // A missing or destroyed GameObject fails this Unity check, and no message is sent.
            if (GameObject)
            {
                // For example, Int reads intParameter.Value and sends it boxed as the single
                // argument.
                switch (parameterType)
                {
                    case ParameterType.Float:
                        this.GameObject.SendMessage((string)this.message, this.floatParameter.Value, SendMessageOptions.DontRequireReceiver);
                        break;

                    case ParameterType.Int:
                        this.GameObject.SendMessage((string)this.message, this.intParameter.Value, SendMessageOptions.DontRequireReceiver);
                        break;

                    case ParameterType.String:
                        this.GameObject.SendMessage((string)this.message, this.stringParameter.Value, SendMessageOptions.DontRequireReceiver);
                        break;

                    case ParameterType.Bool:
                        this.GameObject.SendMessage((string)this.message, this.boolParameter.Value, SendMessageOptions.DontRequireReceiver);
                        break;

                    case ParameterType.Object:
                        this.GameObject.SendMessage((string)this.message, this.objectParameter.Value, SendMessageOptions.DontRequireReceiver);
                        break;

                    case ParameterType.GameObject:
                        this.GameObject.SendMessage((string)this.message, this.gameObjectParameter.Value, SendMessageOptions.DontRequireReceiver);
                        break;

                    case ParameterType.Instance:
                        this.GameObject.SendMessage((string)this.message, this.instanceParameter.Value, SendMessageOptions.DontRequireReceiver);
                        break;
                }
            }
        }
    }
}
