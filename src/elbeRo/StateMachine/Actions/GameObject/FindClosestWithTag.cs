/*
 * Stores in result the GameObject with the given tag that is nearest to the target, computed on
 * state enter and, with everyFrame, again on each update.
 */
using System;
using UnityEngine;
using elbeRo.Attributes;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.GameObject
{
	[AddComponentMenu("GameObject/GameObject: Find Closest With Tag")]
	public sealed class FindClosestWithTag : AbstractGameObjectAction
	{
		#region Variables

		[SerializeField, Tag] private string tag;
		[SerializeField] private bool everyFrame = false;
		[SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)] private GameObjectParameter result;

		#endregion

		#region Public Methods

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			if(GameObject) {
				result.Value = GetClosestGameObjectWithTag(GameObject, tag);
			}
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			if(everyFrame && GameObject) {
				result.Value = GetClosestGameObjectWithTag(GameObject, tag);
			}
		}

		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// Does a linear scan over every object with the tag and keeps the smallest squared
		/// distance; squaring preserves the order of distances without taking a square root.
		/// </summary>
		private UnityEngine.GameObject GetClosestGameObjectWithTag(UnityEngine.GameObject source, string tag)
		{
			UnityEngine.GameObject[] list = UnityEngine.GameObject.FindGameObjectsWithTag(tag);
			UnityEngine.GameObject retval = null;
			float distance = Mathf.Infinity;
			Vector3 pos = source.transform.position;
			for(int i = 0;i < list.Length;i++) {
				UnityEngine.GameObject g = list[i];
				// Skips the source itself, so it is not picked at distance zero when it carries
				// the tag; if no other tagged object exists, the result is null.
				if(g.transform != source.transform) {
					Vector3 diff = g.transform.position - pos;
					float curDistance = diff.sqrMagnitude;
					if(curDistance < distance) {
						retval = g;
						distance = curDistance;
					}
				}
			}

			return retval;
		}

		#endregion Private Methods
	}
}
