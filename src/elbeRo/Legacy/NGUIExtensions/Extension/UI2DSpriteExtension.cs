/*
 * Adds sizing helpers to NGUI's UI2DSprite. MakePixelPerfect with keepScale set sizes the widget
 * to its sprite2D rect, with odd sizes made even. ApplyRatio keeps the current height and sets the
 * width from that rect's aspect ratio. ApplySprite assigns the sprite and the color, then runs
 * these two steps in that order.
 */
using UnityEngine;

/// <summary>
/// Add or Modification of some UI2DSprite methods.
/// </summary>
namespace elbeRo.Legacy.NGUIExtensions.Extension
{
    public static class UI2DSpriteExtension 
    {
        /// <summary>
        /// Makes the sprite one-to-one.
        /// </summary>
        public static void MakePixelPerfect(this UI2DSprite sprite, bool keepScale = false)
        {
        	if (!keepScale) 
				sprite.MakePixelPerfect ();
			else 
			{
				// Tiled sprites are never resized. Other types are resized only when they are
				// Simple, Filled or have no border.
				if (sprite.type == UIBasicSprite.Type.Tiled) return;

				Texture tex = sprite.mainTexture;

				if (tex == null) return;
				
				if (sprite.type == UIBasicSprite.Type.Simple ||
				   sprite.type == UIBasicSprite.Type.Filled ||
				   !sprite.hasBorder)
				{
					if (tex != null)
					{
						Rect t = sprite.sprite2D.rect;
                        int w = Mathf.RoundToInt(t.width);
                        int h = Mathf.RoundToInt(t.height);
						
						// Round to the nearest pixel.
						if ((w & 1) == 1) ++w;
						// An odd size gains one pixel, so a 33x20 rect gives a 34x20 widget.
						if ((h & 1) == 1) ++h;
						
						sprite.width = w;
						sprite.height = h;
					}
				}
			}
        }

		public static void ApplyRatio(this UI2DSprite sprite) {
			if (sprite.type == UIBasicSprite.Type.Tiled) return;

			Texture tex = sprite.mainTexture;

			if (tex == null) return;
			
			if (sprite.type == UIBasicSprite.Type.Simple ||
			   sprite.type == UIBasicSprite.Type.Filled ||
			   !sprite.hasBorder)
			{
				if (tex != null)
				{
					Rect t = sprite.sprite2D.rect;
                    int w = Mathf.RoundToInt(t.width);
                    int h = Mathf.RoundToInt(t.height);
					
					// Round to the nearest pixel.
					if ((w & 1) == 1) ++w;
					if ((h & 1) == 1) ++h;

					float ratio = (float)w/(float)h;
					
					// With a 34x20 rect and a height of 50, the ratio is 1.7 and the width becomes
					// 85.
					sprite.width = Mathf.FloorToInt(sprite.height * ratio);
				}
			}
		}

        public static void ApplySprite(this UI2DSprite sprite, Sprite sprite2D, Color color, bool makePixelPerfect = true,
        	bool keepRatio = false)
        {
            sprite.sprite2D = sprite2D;
            sprite.color = color;

            // Pixel-perfect sizing runs first, so the ratio step then works from the height it has
            // just set.
            if (makePixelPerfect)
                sprite.MakePixelPerfect (true);

			if (keepRatio)
				sprite.ApplyRatio ();
        }
   	}
}
