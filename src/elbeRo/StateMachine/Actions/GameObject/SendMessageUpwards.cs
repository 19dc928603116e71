/*
 * On entering the state, calls a named method through Unity's SendMessageUpwards. The call reaches
 * scripts on the action's GameObject and on each of its ancestors. The single argument comes from
 * whichever typed parameter field parameterType selects, and the rest are ignored.
 * DontRequireReceiver lets the call pass quietly when no script has the method.
 */
namespace elbeRo.StateMachine.Actions.GameObject
{
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    [AddComponentMenu("GameObject/GameObject: Send Message Upwards")]
    public sealed class SendMessageUpwards : AbstractGameObjectAction
    {
        /// <summary>
        /// Method name to call, cast to string when sent.
        /// </summary>
        [SerializeField]
        private StringParameter message;

        /// <summary>
        /// Chooses the field that supplies the argument; a value without a case below sends nothing
        /// at all.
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
        /// Shares its type with objectParameter; only the GameObject case reads it.
        /// </summary>
        [SerializeField]
        private ObjectParameter gameObjectParameter;

        [SerializeField]
        private InstanceParameter instanceParameter;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // Skipped entirely when the GameObject is missing or destroyed.
            if (GameObject)
            {
                // For example, Bool sends boolParameter.Value, so a receiver declared with a bool
                // parameter gets it.
                switch (parameterType)
                {
                    case ParameterType.Float:
                        this.GameObject.SendMessageUpwards((string)this.message, this.floatParameter.Value, SendMessageOptions.DontRequireReceiver);
                        break;

                    case ParameterType.Int:
                        this.GameObject.SendMessageUpwards((string)this.message, this.intParameter.Value, SendMessageOptions.DontRequireReceiver);
                        break;

                    case ParameterType.String:
                        this.GameObject.SendMessageUpwards((string)this.message, this.stringParameter.Value, SendMessageOptions.DontRequireReceiver);
                        break;

                    case ParameterType.Bool:
                        this.GameObject.SendMessageUpwards((string)this.message, this.boolParameter.Value, SendMessageOptions.DontRequireReceiver);
                        break;

                    case ParameterType.Object:
                        this.GameObject.SendMessageUpwards((string)this.message, this.objectParameter.Value, SendMessageOptions.DontRequireReceiver);
                        break;

                    case ParameterType.GameObject:
                        this.GameObject.SendMessageUpwards((string)this.message, this.gameObjectParameter.Value, SendMessageOptions.DontRequireReceiver);
                        break;

                    case ParameterType.Instance:
                        this.GameObject.SendMessageUpwards((string)this.message, this.instanceParameter.Value, SendMessageOptions.DontRequireReceiver);
                        break;
                }
            }
        }
    }
}
