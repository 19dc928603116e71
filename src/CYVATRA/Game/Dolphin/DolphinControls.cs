/*
 * Drives a player-controlled dolphin by handing input to one of four ControlsScheme objects and
 * turning their output into Rigidbody velocity, angular velocity and rotation. Update runs the
 * active scheme's per-frame input and raises OnInput. It then computes a target LookRotation: a
 * slow Slerp toward a fixed idle heading when the dolphin rests underwater, a turn along the
 * velocity when it swims, and a smoothed alignment with velocity in air. FixedUpdate lets the
 * scheme overwrite those values, scales speed at surface crossings, clamps to a costume-buffed
 * maximum, adds fall force in air and applies the rotation. Switching schemes always goes through
 * OnControlsChanged, which replays the Unity lifecycle on the new scheme.
 */
using UnityEngine;
using UnityEngine.Serialization;
using elbeRo.EventSystems;
using elbeRo.Singleton;
using CYVATRA.Events;
 using elbeRo.Input;
using CYVATRA.Physics;
using CYVATRA.Shop;
using CYVATRA.Social;
using elbeRo.General;

namespace CYVATRA.Game.Dolphin
{
	[AddComponentMenu("CYVATRA/Dolphin/DolphinControls")]
	[RequireComponent(typeof(Buoyancy))]
	[RequireComponent(typeof(Rigidbody))]
	[RequireComponent(typeof(DolphinBend))]
	public sealed class DolphinControls : AgentComponent, IPlayerControls
	{
		#region Variables

		/// <summary>
		/// The FormerlySerializedAs attributes keep values saved under the older capitalized names.
		/// This factor multiplies velocity only on the physics step where the dolphin goes from air
		/// into water.
		/// </summary>
		[FormerlySerializedAs("AirWaterVelocityModifier")]
		[SerializeField] private float airWaterVelocityModifier = .75f;
		[FormerlySerializedAs("WaterAirVelocityModifier")]
		[SerializeField] private float waterAirVelocityModifier = 1;
		[FormerlySerializedAs("MaxSpeed")]
		[SerializeField] private float maxSpeed = 25;
		[FormerlySerializedAs("AirDownForce")]
		[SerializeField] private float airDownForce = 40;
		[FormerlySerializedAs("StartIdleVelocity")]
		[SerializeField] private float startIdleVelocity = 3;
		[FormerlySerializedAs("IdleTimeOut")]
		[SerializeField] private float idleTimeOut = 1;
		[FormerlySerializedAs("IdleTurnSpeed")]
		[SerializeField] private float idleTurnSpeed = .5f;
		[FormerlySerializedAs("IdleYawnPossiblity")]
		[SerializeField] private float idleYawnPossibility = .05f;
		[FormerlySerializedAs("TurnBackSpeed")]
		[SerializeField] private float turnBackSpeed = 3;
		[FormerlySerializedAs("MinTurnbackVelocity")]
		[SerializeField] private float minTurnBackVelocity = 15;
		[FormerlySerializedAs("AirYawnPorpability")]
		[SerializeField] private float airYawnPropability = .05f;
		/// <summary>
		/// Per-second turn rate: multiplied by unscaled delta time and by idleTurnSpeed or
		/// turnBackSpeed, then clamped to 0..1 as the Slerp fraction. For example, 4 × 0.016 × 3
		/// gives about 0.19 per frame.
		/// </summary>
		[SerializeField] private float turnInterpolation = 4;
		/// <summary>
		/// These four are placed in ControlsSchemes in this order, and the array index is the
		/// ControlsType integer, so the order must match the enum.
		/// </summary>
		[SerializeField] private DolphinSwipeControl swipeControl = new DolphinSwipeControl();
		[SerializeField] private DolphinJointControl jointControl = new DolphinJointControl();
		[SerializeField] private FollowTouch followTouchControl = new FollowTouch();
		[SerializeField] private DolphinStickControls stickControls = new DolphinStickControls();

		/// <summary>
		/// Scaled seconds spent slow underwater; it is reset to 0 as soon as the dolphin moves
		/// faster than startIdleVelocity.
		/// </summary>
		private float currentIdleTime;
		private bool updateRotation = true;

		[SerializeField] private ControlsType controlsType;
		public ControlsType ControlsType
		{
			get { return controlsType; }
			private set { controlsType = value; }
		}

		/// <summary>
		/// The previous physics step's submerged value, compared with the current one to detect
		/// crossing the surface.
		/// </summary>
		private float lastSubmerged;
		/// <summary>
		/// Height from the previous airborne physics step. float.MinValue means no height is stored
		/// yet, so the next step cannot count as falling.
		/// </summary>
		private float maxHeight = float.MinValue;
		private bool inputEnabled = true;
		private ControlsScheme currentControls;

		public delegate void InputDelegate();

		private InputDelegate onInput;
		public event InputDelegate OnInput
		{
			add { onInput += value; }
			remove { onInput -= value; }
		}

		public Vector3 StartPosition { get; private set; }

		private Vector3 IdleLookRotation
		{
			get
			{
				// Mathf.Sign returns 1 for zero, so x = 0 or x = 5 gives (-1, 0, -1) and x = -5
				// gives (1, 0, -1). The heading points back toward x = 0 and along negative z.
				float negZ = Mathf.Sign(cachedTransform.position.x) * -1;
				return new Vector3(negZ, 0, -1);
			}
		}

		public Quaternion StartRotation { get; private set; }
		public Quaternion LookRotation { get; set; }

		public bool UpdateRotation
		{
			get { return updateRotation; }
			set { updateRotation = value; }
		}

		/// <summary>
		/// Read from config globals by UpdateConfig. The Caluclate methods subtract the range from
		/// a costume stat and scale the result by the multiplier.
		/// </summary>
		private float buffsAirTimeRange;
		private float buffsAirTimeMultiplier;
		private float buffsSpeedRange;
		private float buffsSpeedMultiplier;

		#endregion

		#region Properties

		public bool InputEnabled
		{
			get { return inputEnabled; }
			set
			{
				Debug.Log("Pause Dolphin Controls: "+value);
				// Toggling input also pauses or resumes the active scheme, so a disabled scheme
				// gets OnPause(true).
				inputEnabled = value; OnPause(!value);
			}
		}

		public ControlsScheme CurrentControls { get { return currentControls; } }

		public ControlsScheme[] ControlsSchemes { get; private set; }

		private float cachedAirDownForce;
		private float cachedMaxSpeed;

		public float MaxSpeed { get { return maxSpeed; } }

		#endregion

		#region Methods

		protected override void Awake ()
		{
			base.Awake();

			ControlsSchemes = new ControlsScheme[] { swipeControl, jointControl, followTouchControl, stickControls };
			// A ControlsType outside 0..3 would throw here and again in OnControlsChanged.
			currentControls = ControlsSchemes[(int)ControlsType];
		}

		private void Start()
		{
			StartPosition = cachedTransform.position;
			// Captured before the next line overwrites LookRotation with the idle heading.
			StartRotation = LookRotation;
			LookRotation = Quaternion.LookRotation(IdleLookRotation, Vector3.up);

			AchievementChecker.InitCheckForHugeJumpAchievement();

			// UpdateConfig ends in OnControlsChanged: the scheme picked in Awake gets OnDisable
			// and OnDestroy, and the configured scheme gets Awake, Start and OnEnable.
			UpdateConfig();

			// Cached once here, from the buff globals UpdateConfig has just read. UpdateConfig
			// does not refresh these two values, so costume or globals changes after Start leave
			// them as they are.
			cachedAirDownForce = GetAirDownForce();
			cachedMaxSpeed = GetMaxSpeed();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			// The listeners are paired with OnDisable, so disabling this component also stops
			// config and pause handling.
			AbstractSingleton<EventSystem>.Instance.AddListener<GlobalsChangedEvent>(HandleGlobalsChangedEvent);
			AbstractSingleton<EventSystem>.Instance.AddListener<elbeRo.EventSystems.Events.GamePauseEvent>(HandleGamePauseEvent);
		}

		private void OnDisable()
		{
			AbstractSingleton<EventSystem>.Instance.RemoveListener<GlobalsChangedEvent>(HandleGlobalsChangedEvent);
			AbstractSingleton<EventSystem>.Instance.RemoveListener<elbeRo.EventSystems.Events.GamePauseEvent>(HandleGamePauseEvent);
		}

		private void Update()
		{
			if (CYVATRAGame.Paused) return;
			if (!Agent.CachedRigidbody)
			{
				return;
			}

			if (InputEnabled)
			{
				if(currentControls != null)
					currentControls.Update();
			}
	
			if (currentControls.HasInput && (onInput != null))
			{
                onInput();
			}

			// A change requires a handoff from one ControlsScheme to another.
			if (currentControls != ControlsSchemes[(int)ControlsType])
			{
				OnControlsChanged();
			}

            // Turning uses unscaled time, so it keeps pace when the time scale is slowed. The idle
            // timer below uses scaled Time.deltaTime.
            float deltaTime = Time.unscaledDeltaTime;
		    Quaternion targetRotation = Quaternion.identity;
			float turnInt = turnInterpolation * deltaTime;

            /// Underwater
			if (Agent.Buoyancy.submerged > 0)
			{
				Quaternion rotation = Agent.CachedRigidbody.rotation;

                // Squared magnitudes avoid a square root: with startIdleVelocity 3, any speed
                // under 3 (squared under 9) counts as idle.
                if (Agent.CachedRigidbody.isKinematic || Agent.CachedRigidbody.velocity.sqrMagnitude < startIdleVelocity * startIdleVelocity)
                {
					// The idle heading and yawn chance apply only after idleTimeOut seconds of
					// slowness. The turn is scaled by idleTurnSpeed and the yawn probability by
					// frame time.
					if (currentIdleTime > idleTimeOut)
					{
						rotation = Quaternion.LookRotation(IdleLookRotation, Vector3.up);
						turnInt *= idleTurnSpeed;
						Agent.Bend.TryYawn(idleYawnPossibility * deltaTime);
					}
					else
					{
						currentIdleTime += Time.deltaTime;
					}
				}
				else
				{
					currentIdleTime = 0;
					Vector3 up = Vector3.up;
					// Above minTurnBackVelocity the body's own up sets the roll, otherwise world
					// up does. Dropping z keeps the up hint in the XY plane.
					if (Agent.CachedRigidbody.velocity.sqrMagnitude > minTurnBackVelocity * minTurnBackVelocity)
						up = Agent.CachedRigidbody.transform.up;

					rotation = Quaternion.LookRotation(Agent.CachedRigidbody.velocity.normalized, new Vector3(up.x, up.y, 0));
					turnInt *= turnBackSpeed;
				}
				// Only LookRotation is set here; FixedUpdate applies it through MoveRotation.
				targetRotation = Quaternion.Slerp(Agent.CachedRigidbody.rotation, rotation, Mathf.Clamp01(turnInt));
			}
			/// Above water
			else
			{
				// Air yawns are tried only while rising.
				if (Agent.CachedRigidbody.velocity.y > 0)
					Agent.Bend.TryYawn(airYawnPropability * Time.deltaTime);

				// vel is fresh each call, so SmoothDamp keeps no speed between frames. The smooth
				// time is 16 × delta, clamped to at most 1.
				Vector3 vel = Vector3.zero;
				Vector3 newDir = Vector3.SmoothDamp(Agent.CachedRigidbody.transform.forward, 
					Agent.CachedRigidbody.velocity, ref vel, Mathf.Clamp01((16.0f * deltaTime)));

				targetRotation = Quaternion.LookRotation(newDir, 
					new Vector3(Agent.CachedRigidbody.transform.up.x, Agent.CachedRigidbody.transform.up.y, 0));
			}
			LookRotation = targetRotation;
		}

		private void LateUpdate()
		{
			if (InputEnabled)
			{
				if(currentControls != null)
					currentControls.LateUpdate();
			}
		}

		private void FixedUpdate()
		{
			if (CYVATRAGame.Paused) return;

            // Defaults come from the current body and LookRotation. When input is on and a scheme
            // exists, its out parameters replace all three.
            Vector3 velocity = Agent.CachedRigidbody.velocity;
		    Vector3 angularVelocity = Agent.CachedRigidbody.angularVelocity;
			Quaternion dirQuat = LookRotation;

			if (InputEnabled)
			{
				if(currentControls != null)
					currentControls.FixedUpdate(out velocity, out angularVelocity, out dirQuat);
			}

            // Bound our velocity due to change in gravity
			if (lastSubmerged <= 0 && Agent.Buoyancy.submerged > 0 && !Agent.CachedRigidbody.isKinematic)
				velocity *= airWaterVelocityModifier;
			else if (lastSubmerged > 0 && Agent.Buoyancy.submerged <= 0 && !Agent.CachedRigidbody.isKinematic)
				velocity *= waterAirVelocityModifier;

			lastSubmerged = Agent.Buoyancy.submerged;

            // Apply final velocity and angular velocity
            if (!Agent.CachedRigidbody.isKinematic)
            {
                // cachedMaxSpeed is the buffed value from Start, not the raw maxSpeed field.
                Agent.CachedRigidbody.velocity = Vector3.ClampMagnitude(velocity, cachedMaxSpeed);
                Agent.CachedRigidbody.angularVelocity = angularVelocity;
            }

			// If we're above water, try to stop jump height from being unreasonable
			// by checking for falling.
			if (Agent.Buoyancy.submerged <= 0 && !Agent.CachedRigidbody.isKinematic)
			{
                // Each rising step stores its height. The first lower step adds downward
                // acceleration and resets the stored height, so the next step only stores again.
                // While falling, the force lands on every other physics step.
                float height = Agent.CachedRigidbody.position.y;
				if (height < maxHeight)
				{
					Agent.CachedRigidbody.AddForce(Vector3.down * cachedAirDownForce, ForceMode.Acceleration);
                    maxHeight = float.MinValue;
				}
				else
				{
					maxHeight = Agent.CachedRigidbody.position.y;
				}
			}

			if (updateRotation)
			{
				// dirQuat is LookRotation unless the scheme replaced it. Setting UpdateRotation to
				// false leaves rotation to other code.
				Agent.CachedRigidbody.MoveRotation(dirQuat);
			}

			AchievementChecker.CheckAndReportHugeJumpAchievement(Agent.CachedRigidbody.position.y);
		}

		/// <summary>
		/// Bounces the dolphin up in the given direction over a limited amount of force. For example,
		/// one could use this bounce the dolphin towards the surface of the water after a Creature picks
		/// the dolphin up.
		/// </summary>
		/// <param name="force">Force.</param>
		public void Bounce(Vector3 force)
		{
			// Input off also pauses the scheme during the impulse. Each call schedules its own
			// re-enable after 0.5 s, so an earlier bounce can turn input back on during a later
			// one.
			InputEnabled = false;
			Agent.CachedRigidbody.AddForce(force, ForceMode.Impulse);
			elbeRo.General.Coroutine.WaitForSeconds(0.5f, () => { InputEnabled = true; });
		}

		// Events --------------------------------------------

		private void HandleGlobalsChangedEvent(GlobalsChangedEvent @event)
		{
			UpdateConfig();
		}

		private void HandleGamePauseEvent(elbeRo.EventSystems.Events.GamePauseEvent @event)
		{
			OnPause(@event.Paused);
		}

		private void UpdateConfig()
		{
			// The config integer is cast without a range check; OnControlsChanged indexes the
			// scheme array with it.
			ControlsType = (ControlsType)ConfigGlobals.GetInt(ControlGlobals.Scheme);
			buffsAirTimeRange = ConfigGlobals.GetFloat(ControlGlobals.BuffsAirTimeRange);
			buffsAirTimeMultiplier = ConfigGlobals.GetFloat(ControlGlobals.BuffsAirTimeMultiplier);
			buffsSpeedRange = ConfigGlobals.GetFloat(ControlGlobals.BuffsSpeedRange);
			buffsSpeedMultiplier = ConfigGlobals.GetFloat(ControlGlobals.BuffsSpeedMultiplier);

			OnControlsChanged();
		}

		private void OnControlsChanged()
		{
			if(currentControls != null)
			{
				// controls is set before teardown so the old scheme can still reach this component
				// in OnDisable and OnDestroy.
				currentControls.controls = this;
				currentControls.OnDisable();
				currentControls.OnDestroy();
			}

			currentControls = ControlsSchemes[(int)ControlsType];
			currentControls.controls = this;
			// Called in Unity's own order: Awake, then Start, then OnEnable.
			currentControls.Awake();
			currentControls.Start();
			currentControls.OnEnable();
		}

		private void OnPause(bool pause)
		{
			if(currentControls != null)
				currentControls.OnPause(pause);
		}

		#endregion

		float GetMaxSpeed()
		{
			// Example: MaxSpeed 25, costume Speed 1.5, range 1, multiplier 0.2 gives a modifier of
			// 0.1 and a result of 27.5.
			return MaxSpeed + MaxSpeed * CaluclateBalancedSpeedModifier();
		}

		float GetAirDownForce()
		{
			// A higher AirTime stat lowers the force. With 40, AirTime 2, range 1 and multiplier
			// 0.25, the modifier is 0.25 and the result is 30. A modifier above 1 makes it
			// negative.
			return airDownForce - airDownForce * CaluclateBalancedAirTimeModifier();
		}

		float CaluclateBalancedSpeedModifier()
		{
			var mod = CostumeManager.CurrentCostume.Speed;
			mod -= buffsSpeedRange;
			mod *= buffsSpeedMultiplier;
			return mod;
		}

		float CaluclateBalancedAirTimeModifier()
		{
			var mod = CostumeManager.CurrentCostume.AirTime;
			mod -= buffsAirTimeRange;
			mod *= buffsAirTimeMultiplier;
			return mod;
		}
	}
}
