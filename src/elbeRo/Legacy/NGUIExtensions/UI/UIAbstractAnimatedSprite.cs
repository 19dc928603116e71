/*
 * Frame-stepping base for animated NGUI sprites. Subclasses report NumTotalFrames and draw the
 * frame at currentFrame in UpdateSprite; this class decides when and where currentFrame moves.
 * Each OnUpdate adds scaled or unscaled delta time. Once a frame interval has passed, it advances
 * one frame in the current direction and applies the wrap mode when the index leaves the valid
 * range. Disabling restores the initial direction and first frame.
 */
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI
{
	[ExecuteInEditMode]
	[AddComponentMenu("")]
	public abstract class UIAbstractAnimatedSprite : UISprite
	{
		
		#region Variables
		
		/// <summary>
		/// Changing fps after Awake only takes effect through FPS, which also refreshes the cached
		/// invertedFrameRate.
		/// </summary>
		[SerializeField]
		protected float fps = 30;//framepersecond
		
		public WrapMode wrapeMode = WrapMode.Loop;
		public bool autoStart = true;
		public bool ignoreTimeScale;
		public Direction direction = Direction.Forward;
		
		protected float time;
		protected float invertedFrameRate;
		protected int currentFrame;
		/// <summary>
		/// Counts PingPong end hits; only Play resets it.
		/// </summary>
		protected int currentIteration;
		
		protected Direction initialDirection;		
		
		protected bool play = true;
		
		#endregion
		
		#region Properties
		/// <summary>
		/// Despite the name, this is the duration of one frame, e.g. 1/30 ≈ 0.033 s at 30 fps.
		/// </summary>
		public float Length
		{
			get
			{
				return 1f / this.fps;
			}
		}
		
		private int FirstFrame
		{
			get
			{
				if (this.direction == Direction.Forward)
				{
					return 0;
				}
				else
				{
					return this.NumTotalFrames - 1;	
				}
			}
		}
		
		private int LastFrame
		{
			get
			{
				if (this.direction == Direction.Forward)
				{
					return this.NumTotalFrames - 1;
				}
				else
				{
					return 0;	
				}
			}
		}
		
		public float FPS
		{
			get
			{
				return fps;
			}
			set
			{
				fps = value;
				invertedFrameRate = 1f / fps;
			}
		}
		
		public abstract int NumTotalFrames { get; }
		
		#endregion
		
		protected override void Awake ()
		{
			base.Awake();
			this.initialDirection = this.direction;
			this.invertedFrameRate = 1f / this.fps;
			// Starts at 0 even when direction is Reverse.
			this.currentFrame = 0;
			this.time = 0;
			this.play = this.autoStart;
			// Subclasses must have their frame data ready before calling base.Awake, because frame
			// 0 is drawn here right away.
			this.UpdateSprite();
		}
		
		protected override void OnDisable()
		{
			base.OnDisable();
			// Direction is restored before FirstFrame is read, so the rewind uses the initial
			// direction.
			this.direction = this.initialDirection;
			this.currentFrame = this.FirstFrame;
		}
		
		protected override void OnEnable ()
		{
			base.OnEnable();
		}
		
		protected override void OnUpdate ()
		{
			base.OnUpdate();
			if (this.play)
			{
				// With ignoreTimeScale the unscaled frame time is used, so the animation keeps
				// running at any timeScale, including 0.
				this.time += this.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
				if (this.time >= this.invertedFrameRate)
				{
					// Reset to 0 rather than reduced by the interval, so leftover time is dropped
					// and at most one frame advances per update; at 30 fps with 0.05 s updates,
					// the sprite steps every update, i.e. 20 frames per second.
					this.time = 0;
					currentFrame = currentFrame + (this.direction == Direction.Forward ? 1 : -1);
					if (currentFrame > this.NumTotalFrames - 1 || currentFrame < 0)
					{
						switch (this.wrapeMode)
						{
							case WrapMode.Loop:
								this.currentFrame = this.FirstFrame;
								break;
		
							case WrapMode.Once:
								this.currentFrame = this.FirstFrame;
								this.play = false;
								break;
		
							// ClampForever holds the end frame of the current direction; Once and
							// the default case rewind to its start.
							case WrapMode.ClampForever:
								this.currentFrame = this.LastFrame;
								this.play = false;
								break;
		
							// E.g. 4 frames forward: index 4 is set back to 3 and direction flips;
							// the sprite then steps 2, 1, 0, and at -1 it is set to 0, where the
							// second end hit flips direction again and stops. Each end frame is
							// drawn twice in a row.
							case WrapMode.PingPong:
								this.currentFrame = this.LastFrame;
								this.currentIteration++;
								if(this.currentIteration <= 1)
								{
									this.direction = this.direction == Direction.Forward ? Direction.Reverse : Direction.Forward;
								}else{
									this.direction = this.direction == Direction.Forward ? Direction.Reverse : Direction.Forward;
									this.play = false;
								}
								break;
		
							default:
								this.currentFrame = this.FirstFrame;
								this.play = false;
								break;
						}
					}
					this.UpdateSprite();
				}
			}
		}
		
		#region Virtual Functions
		protected abstract void UpdateSprite();
		
		protected override void OnStart()
		{	
			base.OnStart();
			// Runs the enable logic again once the widget starts, e.g. UIAnimatedSpriteSheet
			// refreshing its UVs.
			this.OnEnable();
		}
		
		/// <summary>
		/// Does not redraw; the next step draws FirstFrame + 1 (or − 1 in reverse).
		/// </summary>
		public virtual void Play()
		{
			this.currentIteration = 0;
			this.currentFrame = this.FirstFrame;
			this.play = true;
		}

		/// <summary>
		/// Unlike Play, it redraws at once.
		/// </summary>
		public virtual void Stop()
		{
			this.currentFrame = this.FirstFrame;
			this.UpdateSprite();
			this.play = false;
		}
		
		/// <summary>
		/// Pause and Continue keep currentFrame and the accumulated time.
		/// </summary>
		public void Pause()
		{
			this.play = false;
		}
		
		public void Continue()
		{
			this.play = true;
		}
		#endregion
		
		public enum Direction
		{
			Forward,
			Reverse
		}
	}
}
