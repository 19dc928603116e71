/*
 * Condition for a show state machine that is true when the custom level controller's
 * all-tricksets-finished flag matches the configured boolean.
 */
using UnityEngine;
using CYVATRA;
using elbeRo;
using CYVATRA.LevelEditor.Level;
using CYVATRA.Show.Conditions;
using CYVATRA.Level;
using elbeRo.StateMachine.Parameters;

namespace CYVATRA.LevelEditor.Conditions
{
	[AddComponentMenu("CYVATRA/LevelEditor/All Tricksets Played")]
	public class AllTricksetsPlayed : AbstractShowCondition 
	{
        [SerializeField]
		private BoolParameter equals;

		public override bool Validate ()
		{
			// Only valid while the running level controller is a CustomLevelController; for any
			// other controller the as-cast yields null and reading the property throws.
			return (Runtime.LevelController as CustomLevelController).AllTricksetsFinished == equals.Value;
		}
	}
}
