/*
 * On state entry, sets which layers the given layer collides with in 2D physics, using the bits of
 * layerMask.
 */
using elbeRo.Attributes;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Physics2D
{
    /// <summary>
    /// Make then layer1 collide with all the layers in the layerMask.
    /// </summary>
    [AddComponentMenu("Physics2D/Physics2D: Set Collision LayerMask")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.SetCollisionLayerMask.html")]
    public sealed class SetCollisionLayerMask : SerializedAction, IStateMachineAction
    {
        [LayerField]
        [SerializeField]
        private int layer;
        [LayerField]
        [SerializeField]
        private LayerMask layerMask;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // This changes the global 2D layer collision matrix, which stays changed after the
            // state exits.
            UnityEngine.Physics2D.SetLayerCollisionMask(layer, layerMask.value);
        }
    }
}
