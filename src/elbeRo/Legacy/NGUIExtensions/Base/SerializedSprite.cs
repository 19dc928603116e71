/*
 * A serializable atlas, sprite name and tint. Converting to bool, or testing it in a condition, is
 * true only when it is non-null, has an atlas and has a non-empty name.
 */
using UnityEngine;
using System;

namespace elbeRo.Legacy.NGUIExtensions.Base
{
	/// <summary>
	/// Added Support for Serialized Sprites containing atlas and spriteName
	/// </summary>
	[Serializable]
	public class SerializedSprite 
	{
		public UIAtlas atlas;
		public string spriteName;
		public Color color = Color.white;
		
		public static implicit operator bool(SerializedSprite obj) 
		{
			return obj != null && obj.atlas && !String.IsNullOrEmpty(obj.spriteName);
		}
		
		public static bool operator true(SerializedSprite obj) 
		{
			return obj != null && obj.atlas && !String.IsNullOrEmpty(obj.spriteName);
		}
		
		/// <summary>
		/// This is the exact negation of operator true, so the operators &amp;&amp; and || on these
		/// objects agree with a plain if-test.
		/// </summary>
		public static bool operator false(SerializedSprite obj) 
		{
			return obj == null || !obj.atlas || String.IsNullOrEmpty(obj.spriteName);
		}
	}
}
