/*
 * Lists the 2D colliders that overlap the Collider2D on the collider GameObject, filtered by
 * contactFilter, and stores them as an array in the colliders reference. The component is looked
 * up once on state entry, and every later check reuses it.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Physics2D
{
    /// <summary>
    /// Check if a collider overlaps any other colliders.
    /// XYZ or XY (2D).
    /// </summary>
    [AddComponentMenu("Physics2D/Physics2D: OverlapCollider")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.OverlapCollider.html")]
    public sealed class OverlapCollider : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private GameObjectParameter collider;
        [SerializeField]
        private ContactFilter2D contactFilter;
        [SerializeField]
        private bool everyFrame;
        [Tooltip("The result is a collider.")]
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private InstanceParameter colliders;

        /// <summary>
        /// Set only in OnStateEnter, so a Collider2D that is added or swapped on the GameObject
        /// later is not seen until the state is entered again.
        /// </summary>
        private Collider2D cachedCollider;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            this.cachedCollider = this.collider.Value.GetComponent<Collider2D>();
            PerformCheckBox();
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            if (this.everyFrame)
            {
                this.PerformCheckBox();
            }
        }

        private void PerformCheckBox()
        {
            // At most 32 results fit in the buffer. OverlapCollider returns how many it wrote, and
            // Resize trims the array to that count, so 3 hits give a 3-element array.
            Collider2D[] colliders = new Collider2D[32];
            int count = UnityEngine.Physics2D.OverlapCollider(this.cachedCollider, this.contactFilter, colliders);
            System.Array.Resize(ref colliders, count);
            this.colliders.Value = colliders;
        }
    }
}
