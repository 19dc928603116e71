/*
 * On state entry, removes the particles that already exist in the resolved particle system, and
 * optionally those in its child systems.
 */
using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Actions.ParticleSystem
{
    [AddComponentMenu("ParticleSystem/ParticleSystem: Clear")]
    public class Clear : AbstractParticleSystemAction
    {
        [SerializeField]
        private BoolParameter includeChildren;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // Does nothing when no particle system was found under GameObject.
            if (particleSystem)
            {
                particleSystem.Clear(includeChildren);
            }
        }
    }
}
