using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// Applies a force to a rigidbody that simulates explosion effects.
    /// </summary>
    /// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody.AddExplosionForce.html"/>

    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody.AddExplosionForce.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: AddExplosionForce")]
    public sealed class AddExplosionForce : AbstractRigidbodyAction
    {
        /// <summary>
        /// How strong the explosion force is.
        /// </summary>
        [SerializeField]
        private FloatParameter force;

        /// <summary>
        /// The center of the sphere within which the explosion has its effect, in world coordinates.
        /// </summary>
        [SerializeField]
        private Vector3Parameter explosionPosition;

        /// <summary>
        /// The radius of the sphere within which the explosion has its effect.
        /// </summary>
        [Tooltip("The radius of the sphere within which the explosion has its effect.")]
        [SerializeField]
        private FloatParameter explosionRadius;

        /// <summary>
        /// Adjustment to the apparent position of the explosion to make it seem to lift objects.
        /// </summary>
        [SerializeField]
        [Tooltip("Adjustment to the apparent position of the explosion to make it seem to lift objects.")]
        private FloatParameter upwardsModifier;

        /// <summary>
        /// The method used to apply the force to its targets.
        /// </summary>
        [SerializeField]
        [Tooltip("The method used to apply the force to its targets.")]
        private ForceMode forceMode;

        /// <summary>
        /// Flag indicating that <see cref="AddExplosionForce"/> was already executed.
        /// </summary>
        private bool wasExecuted = false;

        /// <summary>
        /// Called by the <see cref="StateMachine"/> when a state is entered.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // Clearing the flag is what lets the explosion fire again each time the state is
            // entered. Without it the action would fire only once for the object's lifetime.
            this.wasExecuted = false;
        }

        /// <summary>
        /// Called by the <see cref="StateMachine"/> every frame during physics update.
        /// </summary>
        public override void OnStateFixedUpdated()
        {
            base.OnStateFixedUpdated();

            if(this.wasExecuted == false)
            {
                // The flag is set before the body check. If no body is present on the first step,
                // the explosion is skipped for this visit and not retried. There is no every-frame
                // option: at most one explosion per entry.
                this.wasExecuted = true;

                // The body is pushed away from explosionPosition. upwardsModifier shifts the
                // apparent centre down along Y, so the push gains lift.
                if(this.Rigidbody)
                    this.Rigidbody.AddExplosionForce(force, explosionPosition, explosionRadius, upwardsModifier, forceMode);
            }
        }
    }
}
