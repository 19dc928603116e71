/*
 * Parameterless PropertyAttribute with no members; it only tags the fields it decorates.
 */
using UnityEngine;

namespace CYVATRA.Attributes
{
	public sealed class SceneField : PropertyAttribute
	{
		public SceneField()
		{
		}
	}
}
