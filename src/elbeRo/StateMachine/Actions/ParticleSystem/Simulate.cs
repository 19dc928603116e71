/*
 * On state entry, fast-forwards the resolved particle system by time seconds using
 * ParticleSystem.Simulate, which leaves the system paused afterwards.
 */
using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Actions.ParticleSystem
{
    [AddComponentMenu("ParticleSystem/ParticleSystem: Simulate")]
    public class Simulate : AbstractParticleSystemAction
    {
        [SerializeField]
        private FloatParameter time;
        [SerializeField]
        private BoolParameter widthChildren;
        /// <summary>
        /// restart and fixedTimeStep are plain bools set in the inspector, not parameters, so they
        /// cannot change at runtime through parameters.
        /// </summary>
        [SerializeField]
        private bool restart;
        [SerializeField]
        private bool fixedTimeStep;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (particleSystem)
            {
                particleSystem.Simulate(time, widthChildren, restart, fixedTimeStep);
            }
        }
    }
}
