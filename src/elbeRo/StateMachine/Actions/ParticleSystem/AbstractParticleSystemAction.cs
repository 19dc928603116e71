/*
 * Base for the particle actions: on state entry it first runs the inherited GameObject setup and
 * then finds the particle system that subclasses act on.
 */
using elbeRo.StateMachine.Actions.GameObject;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.ParticleSystem
{
    public abstract class AbstractParticleSystemAction : AbstractGameObjectAction, IStateMachineAction
    {
        protected UnityEngine.ParticleSystem particleSystem;

        protected AbstractParticleSystemAction()
        {
        }

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (GameObject)
            {
                // Takes the first particle system on GameObject or its descendants. Subclasses
                // call this base before they read the field, and when GameObject is missing the
                // field is left as it was.
                particleSystem = GameObject.GetComponentInChildren<UnityEngine.ParticleSystem>();
            }
        }
    }
}
