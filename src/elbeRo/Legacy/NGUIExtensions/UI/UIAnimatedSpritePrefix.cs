/*
 * Animated sprite whose frames are the atlas sprites with names starting with prefix, played in
 * sorted name order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI
{
	public sealed class UIAnimatedSpritePrefix : UIAbstractAnimatedSprite
	{
		
		private List<string> spriteNames = new List<string>();
		
		public string prefix;
		
		public override int NumTotalFrames
		{
			get
			{
				return spriteNames.Count;
			}
		}
		
		protected override void Awake ()
		{	
			// Built before base.Awake, which draws frame 0 from this list; it is built only here,
			// so later prefix or atlas changes are not picked up.
			RebuildSpriteList();
			
			base.Awake();
		}
		
		protected override void UpdateSprite ()
		{
			spriteName = spriteNames[currentFrame];
			this.MakePixelPerfect();
		}
		
		void RebuildSpriteList ()
		{
			spriteNames.Clear();
			
			if (atlas != null)
			{
				var sl = atlas.spriteList;
				
				int count = sl.Count;
				for (int i = 0, imax = count; i < imax; i++)
				{
					var sd = sl[i];
					// A null or empty prefix takes every sprite in the atlas.
					if (string.IsNullOrEmpty(prefix) || sd.name.StartsWith(prefix))
					{
						spriteNames.Add(sd.name);
					}
				}
				
				// Plain string sort, so "run10" comes before "run2".
				spriteNames.Sort();
			}
		}
		
	}
}
