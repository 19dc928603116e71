/*
 * Animates a single atlas sprite laid out as a sheetWidth × sheetHeight grid of equal cells. Awake
 * records the sprite's pixel rect. UpdateSprite maps currentFrame to a cell, and UpdateUVs writes
 * that cell's texture coordinates into UIBasicSprite's non-public mOuterUV through reflection,
 * resizing the widget to the cell. OnFill builds geometry from that rect, and OnDisable writes the
 * full sprite rect back.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI
{
	[ExecuteInEditMode]
	[AddComponentMenu("elbeRo/UI/UIAnimatedSpriteSheet")]
	public sealed class UIAnimatedSpriteSheet : UIAbstractAnimatedSprite
	{
		#region variables
		[SerializeField]
		public int sheetWidth = 1;
		
		[SerializeField]
		public int sheetHeight = 1;

		private Vector2 frame = Vector2.zero;
		private Rect originalUV = Rect.zero;
		private Vector2 frameSize = Vector2.zero;
		
		FieldInfo mOuterUVField = null;
		#endregion
		
		#region Properties
		public override int NumTotalFrames
		{
			get
			{
				return sheetHeight * sheetWidth; 
			}
		}

		/// <summary>
		/// Reflection over NGUI's non-public mOuterUV, cached after the first lookup; it relies on
		/// UIBasicSprite keeping that field name.
		/// </summary>
		Rect OuterUV
		{
		    get
		    {
		        if (mOuterUVField == null)
				{
		            mOuterUVField = typeof(UIBasicSprite).GetField("mOuterUV", BindingFlags.Instance | BindingFlags.NonPublic);
				}
		        return (Rect) mOuterUVField.GetValue(this);
		    }
		    set
		    {
				if (mOuterUVField == null)
				{
					mOuterUVField = typeof(UIBasicSprite).GetField("mOuterUV", BindingFlags.Instance | BindingFlags.NonPublic);
				}
		        mOuterUVField.SetValue(this,value);
		    }
		}
		#endregion
		
		#region UnityMethods
		protected override void Awake ()
		{	
			// Needs atlas set before Awake; if the sprite is missing, originalUV stays zero. This
			// setup precedes base.Awake because that calls UpdateSprite.
			var d = atlas.GetSprite(spriteName);
			if (d != null) originalUV = new Rect(d.x, d.y, d.width, d.height);
			
			frame = Vector2.zero;
			frameSize = new Vector2(1f/sheetWidth, 1f/sheetHeight);
			
			base.Awake();
		}
		
		protected override void OnEnable()
		{
			base.OnEnable();
			UpdateSprite();
		}
		
		protected override void OnDisable()
		{
			base.OnDisable();
			// Puts the whole sprite rect back once animation stops with the disable.
			OuterUV = NGUIMath.ConvertToTexCoords(originalUV, atlas.texture.width, atlas.texture.height);
			MarkAsChanged();
		}
		#endregion
				
		private void UpdateUVs()
		{
			if (atlas && atlas.texture != null)
			{
				var pos = frame;
				// Example: originalUV (100, 200, 64, 32) on a 4×2 sheet; frame 5 is column 1, row
				// 1, so frame = (0.25, 0.5) and the cell is (116, 216, 16, 16) in pixels.
				pos.x = originalUV.x + (pos.x * originalUV.width);
				pos.y = originalUV.y + (pos.y * originalUV.height);
				var info = new Rect(pos.x, pos.y, frameSize.x * originalUV.width, frameSize.y * originalUV.height);
				OuterUV = NGUIMath.ConvertToTexCoords(info, atlas.texture.width, atlas.texture.height);
				// The widget takes the cell size in pixels, truncated to int.
				width = (int)info.width;
				height  = (int)info.height;
				
				MarkAsChanged();		
			}
		}
		
		public 	override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols)
		{
			var tex = mainTexture;
			if (tex == null) return;
			if (mSprite == null) mSprite = atlas.GetSprite(spriteName);
			if (mSprite == null) return;
			
			// Vertex count before filling, so onPostFill receives the index where this sprite's
			// vertices start.
			int offset = verts.size;
			Fill(verts, uvs, cols, OuterUV, OuterUV);
			
			if (onPostFill != null)
				onPostFill(this, offset, verts, uvs, cols);
			
		}
		
		/// <summary>
		/// Forces WrapMode.Once, waits while play is true, restores the previous mode, then calls
		/// onComplete; Once ends rewound to the first frame.
		/// </summary>
		public IEnumerator PlayOnce(Action onComplete = null)
		{
			var prevMode = wrapeMode; 
			wrapeMode = WrapMode.Once;
			Play();
			while(play)
			{
				yield return null;
			}
			wrapeMode = prevMode;
			if (onComplete != null)
			{
				onComplete();
			}
		}

		public void SetFrame (int frame)
		{
			// E.g. with 8 frames, SetFrame(20) shows frame 7; the play flag is left as it was.
			currentFrame = Mathf.Clamp(frame, 0, this.NumTotalFrames - 1);
			this.UpdateSprite();
		}
		
		protected override void UpdateSprite ()
		{
			var frameIdx = currentFrame;
			// Row-major: column is the remainder and row the quotient of the index by sheetWidth.
			var x = frameIdx%sheetWidth;	
			var y = (frameIdx - x)/sheetWidth;
			
			this.frame.x = (float)x/sheetWidth;
			this.frame.y = (float)y/sheetHeight;

			UpdateUVs();
		}
	}
}
