/*
 * On state entry, stops the resolved particle system, and optionally its child systems, using
 * Stop's default behaviour, which ends emission but lets living particles finish.
 */
using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Actions.ParticleSystem
{
    [AddComponentMenu("ParticleSystem/ParticleSystem: Stop")]
    public class Stop : AbstractParticleSystemAction
    {
        [SerializeField]
        private BoolParameter includeChildren;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // Does nothing when no particle system was found under GameObject.
            if (particleSystem)
            {
                particleSystem.Stop(includeChildren);
            }
        }
    }
}
