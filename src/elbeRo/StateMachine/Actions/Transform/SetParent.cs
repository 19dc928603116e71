/*
 * Reparents the Transform under the GameObject held in gameObjectParent on state entry, and again
 * on each update while everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Transform
{
    [AddComponentMenu("Transform/Transform: SetParent")]
    public sealed class SetParent : AbstractTransformAction
    {
        [SerializeField]
        private GameObjectParameter gameObjectParent;

        [SerializeField]
        private bool everyFrame;

        /// <summary>
        /// When true, the world pose is kept and the local values are recomputed. When false, the
        /// old local values are kept relative to the new parent.
        /// </summary>
        [SerializeField]
        private bool worldPositionStays = true;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // Unity's truth test treats a missing or destroyed GameObject as false, which detaches
            // the Transform to the scene root.
            Transform.SetParent(!gameObjectParent.Value ? null : gameObjectParent.Value.transform, worldPositionStays);
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                Transform.SetParent(!gameObjectParent.Value ? null : gameObjectParent.Value.transform, worldPositionStays);
            }
        }
    }
}
