using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// Sets the mass based on the attached colliders assuming a constant density.
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: Set Density")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbod.SetDensity.html")]
    public sealed class SetDensity : AbstractRigidbodyAction
    {
        [SerializeField]
        private Parameters.FloatParameter density;
        
        public override void OnStateEnter()
        {
            base.OnStateEnter();
            
            if (Rigidbody)
            {
                // Mass becomes density times collider volume, e.g. density 2 over one 1×1×1 box
                // collider gives mass 2.
                Rigidbody.SetDensity(density);
            }
        }
    }
}
