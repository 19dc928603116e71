/*
 * Adds sizing helpers to NGUI's UISprite, based on the atlas sprite data. MakePixelPerfect with
 * keepScale set sizes the widget to the sprite's padded pixel size, with odd values raised to
 * even. ApplyRatio keeps the current height and derives the width from that padded aspect ratio.
 * ApplySerializedSprite unpacks a SerializedSprite into ApplySprite, which sets the atlas, the
 * name and the color, then runs the two sizing steps.
 */
using System;
using UnityEngine;
using elbeRo.Legacy.NGUIExtensions.Base;

namespace elbeRo.Legacy.NGUIExtensions.Extension 
{
	/// <summary>
	/// Add or Modification of some UISprite methods. 
	/// </summary>
	public static class UISpriteExtension 
	{
        /// <summary>
        /// This is the extension to fix the even-odd pixel glitching problem for some sprites.
        /// Makes the sprite one-to-one.
        /// </summary>
        public static void MakePixelPerfect(this UISprite sprite, bool keepScale = false)
        {
        	if (!keepScale) 
				sprite.MakePixelPerfect ();
			else 
			{
				// Without atlas data for the current spriteName, or without a texture, the widget
				// is left unchanged.
				UISpriteData sp = sprite.GetAtlasSprite();
				
				if (sp == null) 
					return;
				
				Texture tex = sprite.mainTexture;
				
				if (tex == null) 
					return;

				// Tiled and bordered sliced sprites keep their size. Only Simple or Filled
				// sprites, or sprites without a border, are resized.
				if (sprite.type == UIBasicSprite.Type.Simple ||
				   sprite.type == UIBasicSprite.Type.Filled ||
				   !sp.hasBorder)
				{
					if (tex != null)
					{
						// Padding counts toward the size. With pixelSize 1, width 30 and paddings
						// of 1 and 2, w is 33, and it is then raised to 34.
						int w = Mathf.RoundToInt(sprite.pixelSize * (sp.width +sp.paddingLeft+ sp.paddingRight)); 
						int h = Mathf.RoundToInt(sprite.pixelSize * (sp.height +sp.paddingTop+sp.paddingBottom));
						
						// Round to the nearest pixel.
						if ((w & 1) == 1) ++w;
						if ((h & 1) == 1) ++h;
						
						sprite.width = w;
						sprite.height = h;
					}
				}
			}
        }

		public static void ApplyRatio(this UISprite sprite) {
			UISpriteData sp = sprite.GetAtlasSprite();
			
			if (sp == null) return;
			
			Texture tex = sprite.mainTexture;
			
			if (tex == null) return;
			
			if (sprite.type == UIBasicSprite.Type.Simple ||
			   sprite.type == UIBasicSprite.Type.Filled ||
			   !sp.hasBorder)
			{
				if (tex != null)
				{
					int w = Mathf.RoundToInt(sprite.pixelSize * (sp.width +sp.paddingLeft+ sp.paddingRight));
					int h = Mathf.RoundToInt(sprite.pixelSize * (sp.height +sp.paddingTop+sp.paddingBottom));
					
					// Round to the nearest pixel.
					if ((w & 1) == 1) ++w;
					if ((h & 1) == 1) ++h;
					
					float ratio = (float)w/(float)h;

					// With a padded size of 34x20 and a height of 50, the width becomes floor(50 *
					// 1.7) = 85.
					sprite.width = Mathf.FloorToInt(sprite.height * ratio);
				}
			}
		}

		public static void ApplySerializedSprite(this UISprite sprite, SerializedSprite serializedSprite, 
			bool makePixelPerfect = true, bool keepRatio = false) 
		{
			// A null argument is only logged with this sprite as context. The sprite keeps its
			// current atlas and name.
			if (serializedSprite != null) {
				sprite.ApplySprite(serializedSprite.atlas, serializedSprite.spriteName, serializedSprite.color, 
					makePixelPerfect, keepRatio);
			} else {
				Debug.LogWarning("ApplySerializedSprite: serializedSprite is null!", sprite);
			}
		}

		public static void ApplySprite(this UISprite sprite, UIAtlas atlas, string spriteName, Color color, 
			bool makePixelPerfect = true, bool keepRatio = false) 
		{
			sprite.atlas = atlas;
			sprite.spriteName = spriteName;
			sprite.color = color;
			
			// The sizing steps run after the atlas and the name are set, because both read the
			// newly selected sprite data.
			if (makePixelPerfect)
				sprite.MakePixelPerfect (true);

			if (keepRatio)
				sprite.ApplyRatio ();
		}
	}
}
