/*
 * Stores the name of the currently active scene in a StringParameter on state entry. It refreshes
 * that name on each update when everyFrame is true.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;
using UnityEngine.SceneManagement;

namespace elbeRo.StateMachine.Actions.Scene
{
    [AddComponentMenu("Scene/Scene: Get Active Scene Name")]
    public class GetActiveSceneName : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private StringParameter scene;

        /// <summary>
        /// A BoolParameter rather than a plain bool, so its value is read through Value on each
        /// update and can change at runtime.
        /// </summary>
        [SerializeField]
        private BoolParameter everyFrame = false;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // Reads whichever scene is active at entry. An additively loaded scene does not change
            // this name unless it is made active.
            scene.Value = SceneManager.GetActiveScene().name;
        }

        public override void OnStateUpdated()
        {
            base.OnStateLateUpdated();
            
            if(everyFrame.Value)
            {
               scene.Value = SceneManager.GetActiveScene().name; 
            }
        }

    }
}
