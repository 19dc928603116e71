/*
 * On state enter, clones the target, through GameObjectPool when usePool is set or through
 * Object.Instantiate otherwise, and stores the copy in result; placement comes from the
 * parameters, the parent or defaults.
 */
using System;
using UnityEngine;
using elbeRo.Pooling;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.GameObject
{
    [AddComponentMenu("GameObject/Instantiate")]
    public sealed class Instantiate : AbstractGameObjectAction
    {
        #region Variables

        [SerializeField] private GameObjectParameter parentObject;
		[SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)] private GameObjectParameter result;
		[SerializeField] private Vector3Parameter position = Vector3.zero;
        [SerializeField] private QuaternionParameter rotation = UnityEngine.Quaternion.identity;
		[SerializeField] private Vector3Parameter localScale = Vector3.one;

		[SerializeField] private BoolParameter usePool = false;

		#endregion

		#region Public Methods

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			if(GameObject) {
                // A constant or linked parameter wins; otherwise the parent's world position is
                // used, and with no parent the origin is used. For example, an unset position
                // under a parent at (1, 2, 3) spawns the copy at (1, 2, 3).
                Vector3 pos = position.IsConstant || position.Parameter ? position.Value : (parentObject.Value ? parentObject.Value.transform.position : Vector3.zero);
                UnityEngine.Quaternion rot = rotation.IsConstant || rotation.Parameter ? rotation.Value : (parentObject.Value ? parentObject.Value.transform.rotation : UnityEngine.Quaternion.identity);
				Vector3 localSc = localScale.IsConstant || localScale.Parameter ? localScale.Value : Vector3.one;
				if(usePool) {
					result.Value = GameObjectPool.Instantiate(GameObject, parentObject.Value ? parentObject.Value.transform : null, pos, rot, localSc);
				}
				else {
					result.Value = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(GameObject, pos, rot);
					if(result.Value) {
						// Setting the parent after spawning keeps the world position and rotation;
						// localScale is then applied relative to the new parent.
						result.Value.transform.parent = parentObject.Value ? parentObject.Value.transform : null;
						result.Value.transform.localScale = localSc;
					}
				}
			}
		}

		#endregion
	}
}
