/*
 * On state entry, switches emission of the resolved particle system on or off, and by default does
 * the same for each particle system beneath it.
 */
using elbeRo.Extensions;
using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Actions.ParticleSystem
{
    [AddComponentMenu("ParticleSystem/ParticleSystem: Enable Emission")]
    public class EnableEmission : AbstractParticleSystemAction
    {
        [SerializeField]
        private BoolParameter enable;
        /// <summary>
        /// Defaults to true, so child systems follow the setting unless this is turned off.
        /// </summary>
        [SerializeField]
        private BoolParameter includeChildren = true;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (particleSystem)
            {
                if (!includeChildren)
                {
                    particleSystem.EnableEmission(enable);
                }
                else
                {
                    // The search starts at the resolved system's own object. With a root that has
                    // child A(ps), A's child B(ps) and A's sibling C(ps), and A found first, A and
                    // B change but C does not.
                    foreach (UnityEngine.ParticleSystem ps in particleSystem.GetComponentsInChildren<UnityEngine.ParticleSystem>())
                    {
                        ps.EnableEmission(enable);
                    }
                }
            }
        }
    }
}
