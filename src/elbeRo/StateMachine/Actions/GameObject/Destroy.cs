/*
 * On state enter, removes the target GameObject either by handing it back to GameObjectPool or by
 * destroying it after time seconds.
 */
using UnityEngine;
using elbeRo.Pooling;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.GameObject
{
	[AddComponentMenu("GameObject/Destroy")]
	public sealed class Destroy : AbstractGameObjectAction
	{
		#region Variables

		[SerializeField] private BoolParameter usePool = false;
		[SerializeField] private FloatParameter time = 0.0f;

		#endregion

		#region Public Methods

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			if(GameObject) {
				if(usePool.Value) {
					// The pooled path ignores time, so the delay applies only to Destroy.
					GameObjectPool.ReturnToPool(GameObject);
				}
				else {
					UnityEngine.MonoBehaviour.Destroy(GameObject, time.Value);
				}
			}
		}

		#endregion Public Methods
	}
}
