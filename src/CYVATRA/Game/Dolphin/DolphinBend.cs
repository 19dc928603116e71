using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using elbeRo.General;
using CYVATRA.Physics;
using UnityEngine;
using System.Collections;
using System.Runtime.CompilerServices;
using Coroutine = elbeRo.General.Coroutine;

namespace CYVATRA.Game.Dolphin
{
	/// <summary>
	/// Drives the body animation states: bend and turn clips are frozen and posed by normalized
	/// time, swim speed follows force, and trick dances play on a separate Animation on this
	/// object.
	/// </summary>
	[AddComponentMenu("CYVATRA/Dolphin/DolphinBend")]
	public sealed class DolphinBend : AgentComponent
	{
		#region Fields

		/// <summary>
		/// Scales force before it is clamped in the swim speed formula in Update.
		/// </summary>
		public float forceFactor = 1;
		[HideInInspector]
		public float force = 0;
		
		public bool useDance = true;
		
		[SerializeField]
		private Animation animationTarget = null;
		
		// the speed is affected by this
		private AnimationState swim = null;
		
		// idle animation
		private AnimationState yawn = null;
		private AnimationState blink = null;
		
		// bendy animations
		private AnimationState bendIn = null;
		private AnimationState bendOut = null;
		private AnimationState turnIn = null;
		private AnimationState turnOut = null;
		
		// other
		private AnimationState nod = null;
		private AnimationState fail = null;
		
		// dance animations
		public AnimationClip danceClip = null;
		private Animation danceAnimation = null;
		[HideInInspector]
		public bool isDancing = false;
		// Dance done
		public delegate void DanceDelegate(DolphinAnimation dance);
		public event DanceDelegate OnDanceComplete;
		
		/// <summary>
		/// Time.time of the last blink start, so a new blink waits at least 0.5 s.
		/// </summary>
		private float lastBlink = 0;
		/// <summary>
		/// Time.time of the last yawn start; TryYawn waits 5 s from it.
		/// </summary>
		private float lastYawn = 0;
		public DolphinAnimation[] danceAnimations;
		private DolphinAnimation currentDance;
		
		// buoyancy component
		private Buoyancy buoyancy;
		private DolphinCostume costume = null;
		
		#endregion
		
		#region Accessors
		[HideInInspector]
		public Vector3 bend { get; private set; }
		public bool EnableBend
		{
			get { return IsAnimationEnabled(bendIn); }
			set 
			{
				EnableAnimation(bendIn, value);
				EnableAnimation(bendOut, value);
			}
		}
		public bool EnableSwim
		{
			get { return IsAnimationEnabled(swim); }
			set 
			{
				EnableAnimation(swim, value);
			}
		}
		public bool EnableBlink
		{
			get { return IsAnimationEnabled(blink); }
			set 
			{
				EnableAnimation(blink, value);
			}
		}
		public bool EnableNod
		{
			get { return IsAnimationEnabled(nod); }
			set { EnableAnimation(nod, value); }
		}
		#endregion
		
		#region Methods
		/// <summary>
		/// Dance clips are added only when this object had no Animation. An existing one is used as
		/// it is, so it must already hold clips under the dance names.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			
			this.buoyancy = this.GetComponent<Buoyancy>();	
			
			// Setup dance
			if (this.useDance==true)
			{		
				this.danceAnimation = this.GetComponent<Animation>();
				if (!this.danceAnimation)
				{
					this.danceAnimation = this.gameObject.AddComponent<Animation>();
					for (int i=0, n=this.danceAnimations.Length; i<n; i++)				
						this.danceAnimation.AddClip(this.danceAnimations[i].animation, this.danceAnimations[i].name);
				}
			}
			this.costume = GetComponentInChildren<DolphinCostume>();
		}

		private void Start()
		{
			if (this.animationTarget)
			{
				SetAnimationTarget(this.animationTarget);
			}
			// Must stay paired with the removal in OnDestroy so a destroyed dolphin gets no pause
			// events.
			EventSystem.Instance.AddListener(new EventSystem.EventDelegate<GamePauseEvent>(HandleGameOnPauseChanged));
			Bend(Vector3.zero);
		}

		private void OnDestroy()
		{
			EventSystem.Instance.RemoveListener(new EventSystem.EventDelegate<GamePauseEvent>(HandleGameOnPauseChanged));
		}

		/// <summary>
		/// Resuming turns swim, blink, bend and nod back on whatever their state was before the
		/// pause. The dance Animation is left off here; Update re-enables it from isDancing.
		/// </summary>
		private void HandleGameOnPauseChanged(GamePauseEvent ev)
		{
			if (this.animationTarget)
			{
				if (ev.Paused)
				{
					// Disable all animations
					if (this.danceAnimation)
					{
						this.danceAnimation.enabled = false;
					}

					EnableSwim = false;
					EnableBlink = false;
					EnableBend = false;
					EnableNod = false;
				}
				else
				{
					// Enable all animations
					EnableSwim = true;
					EnableBlink = true;
					EnableBend = true;
					EnableNod = true;
				}
			}
		}

		/// <summary>
		/// A missing state counts as disabled, so the Enable getters read false when the target has
		/// no matching clip.
		/// </summary>
		private bool IsAnimationEnabled(AnimationState anim)
		{
			return anim != null && anim.enabled;
		}

		private void EnableAnimation(AnimationState anim, bool e)
		{
			if (anim != null)
			{
				anim.enabled = e;
			}
		}
		
		public void SetCostume(DolphinCostume costume, bool shouldSwim = true)
		{
			this.costume = costume;
			if (!costume) return;
			SetAnimationTarget(costume.GetComponentInChildren<Animation>(), shouldSwim);
		}
		
		public DolphinCostume GetCostume() 
		{
			return this.costume;
		}
		
		/// <summary>
		/// States are matched by substring and the first matching branch wins, so a name holding
		/// both "bend_in" and "swim" becomes bendIn. The target needs a "swim" state, which is used
		/// without a check after the loop.
		/// </summary>
		private void SetAnimationTarget(Animation target, bool shouldSwim = true)
		{
			this.animationTarget = target;
			swim = turnIn = turnOut = bendIn = bendOut = yawn = blink = null;
			// reset animation
			if (this.animationTarget)
			{
				this.animationTarget.Stop();
				this.animationTarget.clip = null;
			}
			else
			{
				return;
			}
			
			foreach (AnimationState a in this.animationTarget)
			{
				if (a.name.Contains("bend_in"))
				{
					bendIn = a;
				}
				else if (a.name.Contains("bend_out"))
				{
					bendOut = a;
				}
				else if (a.name.Contains("blink"))
				{
					blink = a;
				}
				else if (a.name.Contains("swim"))
				{
					swim = a;
				}
				else if (a.name.Contains("yawn"))
				{
					yawn = a;
				}
				else if (a.name.Contains("turn_in"))
				{
					turnIn = a;
				}
				else if (a.name.Contains("turn_out"))
				{
					turnOut = a;
				}
				else if (a.name.Contains("nod"))
				{
					nod = a;
				}
				else if (a.name.Contains("fail"))
				{
					fail = a;
				}
			}
			
			// Bendy animations.
			if (bendIn)
			{
				// Speed 0 with ClampForever freezes the clip, so Bend can set normalizedTime as a
				// pose from 0 to 1. Blend at weight 1 layers the pose over swim.
				bendIn.wrapMode = WrapMode.ClampForever;
				bendIn.blendMode = AnimationBlendMode.Blend; // Animation.Blend
				bendIn.normalizedTime = 0.0f;
				bendIn.weight = 1;
				bendIn.speed = 0;
				bendIn.enabled = true;
			}
			if (bendOut)
			{
				bendOut.wrapMode = WrapMode.ClampForever;
				bendOut.blendMode = AnimationBlendMode.Blend; // Animation.Blend
				bendOut.normalizedTime = 0.0f;
				bendOut.weight = 1;
				bendOut.speed = 0;
				bendOut.enabled = true;
			}
			if (turnIn)
			{
				turnIn.wrapMode = WrapMode.ClampForever;
				turnIn.blendMode = AnimationBlendMode.Blend; // Animation.Blend
				turnIn.normalizedTime = 0.0f;
				turnIn.weight = 1;
				turnIn.speed = 0;
				turnIn.enabled = true;
			}
			if (turnOut)
			{
				turnOut.wrapMode = WrapMode.ClampForever;
				turnOut.blendMode = AnimationBlendMode.Blend; // Animation.Blend
				turnOut.normalizedTime = 0.0f;
				turnOut.weight = 1;
				turnOut.speed = 0;
				turnOut.enabled = true;
			}
			if (yawn)
			{
				yawn.enabled = false;
			}
			if (nod)
			{
				nod.enabled = false;
			}
			if (fail)
			{
				swim.wrapMode = WrapMode.Loop;
				fail.enabled = false;
			}
			if (blink)
			{
				blink.enabled = false;
			}
			
			// Swim animation
			swim.wrapMode = WrapMode.Loop;
			swim.enabled = shouldSwim;
			
			if (shouldSwim)
				this.animationTarget.Play(swim.name);
			else
				this.animationTarget.Stop();
		}

		private void Update()
		{
			if (CYVATRAGame.Paused)
				return;
			
			if (this.danceAnimation)
				this.danceAnimation.enabled = this.isDancing;

			// Swim is kept on while dancing. Otherwise it keeps whatever state pause or
			// KissFinished left.
			EnableSwim = EnableSwim || isDancing;
			EnableBend = true;
			
			if (this.animationTarget)
			{
				if (this.isDancing)
				{
					Bend(Vector3.zero);
					swim.speed = 1;
					// Stop dance when done
					if (!this.danceAnimation.isPlaying)
					{
						this.isDancing = false;
						Yawn();	
					}
				}
				else
				{
					// With force times forceFactor at 0 the speed is 0.2. At 0.5 it is 0.95, and
					// at 1 or more it is 1.7.
					swim.speed = 0.2f + 1.5f * Mathf.Clamp01(forceFactor*force);
				}
				
				// Blink
				if (blink != null)
				{			
					// After the 0.5 s gap there is a 1% chance per frame. At 60 fps that averages
					// about 100 frames, roughly 1.7 s, between blinks.
					if (Time.time > lastBlink+0.5f && UnityEngine.Random.value < 0.01f)
					{
						blink.wrapMode = WrapMode.Once;
						blink.blendMode = AnimationBlendMode.Blend; // Animation.Blend
						blink.normalizedTime = 0.0f;
						blink.weight = 1;
						blink.enabled = true;	
						lastBlink = Time.time;
					}
				}
			}
		}

		private void LateUpdate()
		{
			if (CYVATRAGame.Paused)
				return;
			
			// Decays force by 10% per unpaused frame, so it depends on frame rate. After 10 frames
			// about 35% is left.
			this.force *= 0.9f;
		}
		
		/// <summary>
		/// Bends the dolphin in the specified direction.
		/// </summary>
		/// <param name="percentage">x = ?, y = z-axis, z = y-axis</param>
		/// <returns>void</returns>
		public void Bend(Vector3 percentage)
		{									
			if (!EnableBend)
				return;
				
			this.bend = percentage;
			if (!this.animationTarget)
				return;
			
			if (bendIn!=null && bendOut!=null)
			{
				// Handle bend IN/OUT adjustment.
				if (percentage.z >= 0)
				{
					float fac = Mathf.Clamp01(percentage.z);
					bendOut.normalizedTime = 0.0f;
					bendIn.normalizedTime = fac;	
					
					bendOut.weight = bendIn.weight = 1;
				}
				else if (percentage.z < 0)
				{
					float fac = Mathf.Clamp01(-percentage.z);
					bendIn.normalizedTime = 0.0f;
					bendOut.normalizedTime = fac;
					
					bendOut.weight = bendIn.weight = 1;
				}
			}
			
			if (turnIn!=null && turnOut!=null)
			{
				// Handle turn IN/OUT adjustment.
				if (percentage.y >= 0)
				{
					float fac = Mathf.Clamp01(percentage.y);
					turnOut.normalizedTime = 0.0f;
					turnIn.normalizedTime = fac;	
				}
				else if (percentage.y < 0)
				{
					float fac = Mathf.Clamp01(-percentage.y);
					turnIn.normalizedTime = 0.0f;
					turnOut.normalizedTime = fac;
				}
			}
		}
		
		public void Kiss()
		{
			
		}
		
		public void KissFinished()
		{
			EnableBend = true;
			if (this.bendOut != null)
			{
				this.bendOut.wrapMode = WrapMode.ClampForever;
				this.bendOut.blendMode = AnimationBlendMode.Blend; // Animation.Blend
			}
			this.swim.enabled = true;
		}

		/// <summary>
		///   Play a random dance from the array of them.
		/// 	Use Dance() to get the length of a random dance and pass it to the success delegate.
		/// </summary>
		public DolphinAnimation Dance(DanceType type, DanceDelegate del)
		{
			isDancing = true;
			EnableBend = false;
			// The event is cleared after one invoke, so del fires once, for this dance.
			OnDanceComplete += del;
			// A random dance is the fallback. The first entry whose type matches replaces it, so
			// the pick is random only when no type matches.
			this.currentDance = this.danceAnimations[UnityEngine.Random.Range(0, this.danceAnimations.Length)];
			for (int i=0, n=this.danceAnimations.Length; i<n; i++)
			{
				if (this.danceAnimations[i].type==type)
				{
					this.currentDance = this.danceAnimations[i];
					break;
				}
			}
			
			danceAnimation.Play(this.currentDance.name);
			buoyancy.Reset();
			
			Coroutine.Create(PlayDanceSound(this.currentDance.type, this.currentDance.callDelay), true, null);
			// Follow starts at 25% of the clip length and stops 30% of the length later. For a 4 s
			// clip that is at 1 s and at 2.2 s. WaitForSeconds runs on scaled time, so under 0.25
			// slow motion the stop wait takes four times as long in real time.
			Coroutine.Create(StartFollowDance(this.currentDance.animation.length*0.25f,
				this.currentDance.animation.length*0.3f, this.currentDance.enableSlowMotion), true, null);
			return this.currentDance;
		}

		/// <summary>
		///   Handle "dolphin next dance" by invoking delegate (selecting a new dance).
		/// </summary>
		private void FinishDance()
		{
			// The event is reset before the invoke, so handlers added during it are kept.
			if (OnDanceComplete != null)
			{
				DanceDelegate handler = OnDanceComplete;
				OnDanceComplete = null;
				handler.Invoke(currentDance);
			}
			EnableBend = true;
		}

		/// <summary>
		/// Performes the camera setup when a dolphin dances.
		/// </summary>
		/// <returns>The follow dance.</returns>
		/// <param name="startDelay">Start delay.</param>
		/// <param name="stopDelay">Stop delay.</param>
		/// <param name="slowmo">If set to <c>true</c> slowmo.</param>
		private IEnumerator StartFollowDance(float startDelay, float stopDelay, bool slowmo)
		{
			yield return new WaitForSeconds(startDelay);

			FollowPanCYVATRA camFollow = FollowPanCYVATRA.main;

			// Follow.
			if (camFollow != null)
			{
				camFollow.SetTargetSmooth(cachedTransform, 0.25f);
				camFollow.useLookAt = true;
				camFollow.forcedZoom = currentDance.cameraZoom;
				
				// Slowmo.
				if (slowmo)
				{
					TimeManager.SetTimeScale(0.25f, null, null, true, 1f, GoEaseType.ExpoIn);
				}
			}
			
			// set up end delay
			Coroutine.Create(StopFollowDance(stopDelay), true, null);
		}

		/// <summary>
		/// Turns off the camera setup after a wait.
		/// </summary>
		/// <returns>The follow dance.</returns>
		/// <param name="delay">Delay.</param>
		private IEnumerator StopFollowDance(float delay)
		{
			yield return new WaitForSeconds(delay);
			
			// Without a main camera or a follow camera the dance finishes at once. Otherwise
			// FinishDance waits for the ShowCenter callback, and time scale is restored only when
			// a follow camera exists.
			if (Camera.main != null)
			{
				var camFollow = FollowPanCYVATRA.main;
				if (camFollow != null)
				{
					camFollow.ShowCenter(OnShowCenter);
					TimeManager.SetTimeScale(1f, null, null, true, 1f, GoEaseType.ExpoIn);
				}
				else
				{
					OnShowCenter();
				}
			}
			else
			{
				OnShowCenter();
			}
		}

		/// <summary>
		/// Resumes the non-dancing dolphin functionality.
		/// </summary>
		private void OnShowCenter()
		{
			FinishDance();
		}

		/// <summary>
		/// Plays the yawn animation if not paused, there is an animation target, the yawn animation is not null and the nod animation is not currently playing.
		/// </summary>
		public void Yawn()
		{
			if (CYVATRAGame.Paused)
				return;
				
			// The yawn is skipped while a nod is mid-play, meaning its normalized time is not 0.
			if (this.animationTarget && yawn != null && (this.nod == null || this.nod.normalizedTime == 0.0f))
			{
				// Play yawn directly
				yawn.wrapMode = WrapMode.Once;
				yawn.blendMode = AnimationBlendMode.Blend; // Animation.Blend
				yawn.normalizedTime = 0.0f;
				yawn.weight = 1;
				yawn.enabled = true;	
				lastYawn = Time.time;
				PlayLaugh();
			}
		}

		/// <summary>
		/// Plays the nod animation is there is an animation target and the nod animation is not null and not already playing.
		/// </summary>
		public void Nod()
		{
			if (CYVATRAGame.Paused)
				return;
				
			if (this.animationTarget && nod != null && this.nod.normalizedTime == 0.0f)
			{
				// Play nod directly
				nod.wrapMode = WrapMode.Once;
				nod.blendMode = AnimationBlendMode.Blend; // Animation.Blend
				nod.normalizedTime = 0.0f;
				nod.weight = 1;
				nod.enabled = true;

				PlayLaugh();
			}
		}

		/// <summary>
		/// Failed to bring something back. Play a fail animation if not paused.
		/// </summary>
		public void Fail()
		{
			if (CYVATRAGame.Paused)
				return;
				
			if (this.animationTarget && this.fail != null)
			{
				this.animationTarget.GetComponent<Animation>().CrossFade(this.fail.name);
			}
		}

		/// <summary>
		/// Plays a swim coroutine.
		/// </summary>
		public void Swim()
		{
			Coroutine.Create(SwimInternal(), true, null);
		}

		/// <summary>
		/// Plays the swim animation when fail is not null and swim is not null, waiting a frame first if paused.
		/// </summary>
		/// <returns>The internal.</returns>
		private IEnumerator SwimInternal()
		{
			// Waits only one frame when paused, then carries on even if still paused.
			if (CYVATRAGame.Paused)
				yield return 0;
			
			if ((swim != null) && (fail != null))
			{
				this.animationTarget.GetComponent<Animation>().CrossFade(this.swim.name);
			}
			yield break;
		}

		public void PlayLaugh()
		{		
			if (costume)
				costume.PlayAudio(DolphinAudio.Laugh);
		}
		
		private void PlayWalk()
		{
			if (costume)
				costume.PlayAudio(DolphinAudio.WalkWater);
		}
		
		private void PlayFlip()
		{
			if (costume)
				costume.PlayAudio(DolphinAudio.FrontFlip);
		}
		
		private IEnumerator PlayDanceSound(DanceType danceType, float delay)
		{
			yield return new WaitForSeconds(delay);
			if (costume)
			{
				switch (danceType)
				{
				case DanceType.WalkWater: costume.PlayAudio(DolphinAudio.WalkWater); break;
				case DanceType.Backflip: costume.PlayAudio(DolphinAudio.FrontFlip); break;
				case DanceType.DoubleBackflip: costume.PlayAudio(DolphinAudio.FrontFlip); break;
				case DanceType.ScrewDriver: costume.PlayAudio(DolphinAudio.FrontFlip); break;
				case DanceType.DoubleScrewDriver: costume.PlayAudio(DolphinAudio.FrontFlip); break;
				case DanceType.FrontFlip: costume.PlayAudio(DolphinAudio.FrontFlip); break;
				case DanceType.Balance: costume.PlayAudio(DolphinAudio.FrontFlip); break;
				case DanceType.TheBomb: costume.PlayAudio(DolphinAudio.FrontFlip); break;
				case DanceType.Juggle: costume.PlayAudio(DolphinAudio.FrontFlip); break;
				case DanceType.Heading: costume.PlayAudio(DolphinAudio.FrontFlip); break;
				case DanceType.Rocket: costume.PlayAudio(DolphinAudio.FrontFlip); break;
				case DanceType.JugglePin: costume.PlayAudio(DolphinAudio.FrontFlip); break;
				case DanceType.CatchFish: costume.PlayAudio(DolphinAudio.FrontFlip); break;
				case DanceType.SprayWater: costume.PlayAudio(DolphinAudio.FrontFlip); break;
				case DanceType.CatchBanana: costume.PlayAudio(DolphinAudio.FrontFlip); break;
				case DanceType.BurningRing: costume.PlayAudio(DolphinAudio.FrontFlip); break;
				case DanceType.HandStand: costume.PlayAudio(DolphinAudio.FrontFlip); break;
				case DanceType.TrainerJump: costume.PlayAudio(DolphinAudio.FrontFlip); break;
				case DanceType.Fireworks: costume.PlayAudio(DolphinAudio.FrontFlip); break;
				case DanceType.BalanceTrainer: costume.PlayAudio(DolphinAudio.FrontFlip); break;
				}
			}
		}
		
		public void TryYawn(float chance)
		{
			// Runs at most once per 5 s. chance is tested on each call, so the rate depends on how
			// often this is called.
			if ( Time.time > lastYawn + 5 && UnityEngine.Random.value < chance)
			{
				Yawn();
			}
		}
		#endregion

	}
}
