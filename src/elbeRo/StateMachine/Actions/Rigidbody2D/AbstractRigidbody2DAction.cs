/*
 * Base for 2D physics actions: hands subclasses the Rigidbody2D of the action's GameObject, looked
 * up on first use and cached until that component is destroyed.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    public abstract class AbstractRigidbody2DAction : elbeRo.StateMachine.Actions.GameObject.AbstractGameObjectAction
    {
        private UnityEngine.Rigidbody2D cachedRigidbody2D;
        
        protected UnityEngine.Rigidbody2D Rigidbody2D
        {
            get
            {
                if (!cachedRigidbody2D && GameObject)
                {
                    cachedRigidbody2D = this.GameObject.GetComponent<UnityEngine.Rigidbody2D>();
                }

                // Null when there is no GameObject or it lacks the component.
                return cachedRigidbody2D;
            }
        }
    }
}
