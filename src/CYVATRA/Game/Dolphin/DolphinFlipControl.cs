/*
 * Lets the player start an in-air flip by releasing a mouse button or touch, only above water and
 * when not already flipping. Starting halves the time scale, makes the follow camera look at and
 * zoom on the dolphin, disables DolphinControls and shows the flip indicator. While flipping,
 * LateUpdate steers the body toward the input position as long as the indicator is locked.
 * StopFlip undoes every change when time runs out, input is lost or the dolphin is submerged. The
 * component disables itself unless the HasFlipControls PlayerPrefs flag is set.
 */
using CYVATRA.Physics;
using UnityEngine;
using elbeRo.Input;
using CYVATRA.UI;
using CYVATRA.Events;
 using elbeRo.EventSystems;
using elbeRo.Singleton;
using elbeRo.General;

namespace CYVATRA.Game.Dolphin
{
	[AddComponentMenu("CYVATRA/Dolphin/DolphinFlipControl")]
	[RequireComponent(typeof(Buoyancy))]
	[RequireComponent(typeof(DolphinSwipeControl))]
	[RequireComponent(typeof(DolphinBend))]
	[RequireComponent(typeof(Rigidbody))]
	public sealed class DolphinFlipControl : CachedMonoBehaviour
    {
		#region Variables

		/// <summary>
		/// Duration in real seconds: elapsed time is delta divided by time scale, so the half-speed
		/// flip does not stretch it.
		/// </summary>
		public float flipTime = 1;
		private float currentFlipTime;

		public bool isFlipping { get; private set; }
		
		private Buoyancy buoyancy;
		private DolphinControls controls;
		private FollowPan followCam;
		public GameObject trailPrefab;
		private UIFlipIndicator flipIndicator;
		private Rigidbody cachedRigidbody;
		private Vector3 targetDirection;
		#endregion

		#region Methods

		protected override void Awake ()
		{
			base.Awake();
			// Registered in Awake so an indicator created after Start is still found when it
			// announces itself.
			AbstractSingleton<EventSystem>.Instance.AddListener<FlipIndicatorAwakeEvent>(HandleIndicatorAwakeEvent);
			cachedRigidbody = GetComponent<Rigidbody>();
		}

		void HandleIndicatorAwakeEvent (FlipIndicatorAwakeEvent e)
		{
			flipIndicator = FindObjectOfType(typeof(UIFlipIndicator)) as UIFlipIndicator;
		} 

		private void Start()
		{
			followCam = Camera.main.GetComponent<FollowPan>();
			buoyancy = GetComponent<Buoyancy>();
			controls = GetComponent<DolphinControls>();
			isFlipping = false;

			flipIndicator = FindObjectOfType(typeof(UIFlipIndicator)) as UIFlipIndicator;
		}

		protected override void OnEnable ()
		{
			base.OnEnable ();

			//Turn off this script while flip controls haven't been unlocked
			if(PlayerPrefs.GetInt("HasFlipControls", 0) == 0)
			{
				enabled = false;
			}
		}

		private void UpdateRotation()
		{
			Vector3 vel = Vector3.zero;
			// vel is fresh each call, so there is no carried damping speed. Example smooth time: 2
			// × 0.008 / 0.5 = 0.032.
			Vector3 newDir = Vector3.SmoothDamp(cachedRigidbody.transform.forward,  
				targetDirection, ref vel, Mathf.Clamp01(2.0f * Time.deltaTime/ Time.timeScale));
			
			cachedRigidbody.MoveRotation(Quaternion.LookRotation(newDir, 
				new Vector3(GetComponent<Rigidbody>().transform.up.x, GetComponent<Rigidbody>().transform.up.y, 0)));
		}

		private void LateUpdate()
		{
			if (isFlipping)
			{
				// Dividing by the time scale restores real time: delta 0.01 at scale 0.5 adds
				// 0.02.
				currentFlipTime += Time.deltaTime / Time.timeScale;
				// Reset to the current forward each frame, so the dolphin keeps its heading unless
				// locked input steers it below.
				targetDirection = cachedRigidbody.transform.forward;

				//Stop flipping if over time or indicator free'd.
				if (currentFlipTime < flipTime)
				{
					if (flipIndicator && flipIndicator.isLocked)
					{
						// A locked indicator with no input ends the flip.
						if(InputHelper.IsInputAvailable())
						{
							Vector3 screenpos = InputHelper.GetInputScreenPosition();
							// Convert it to world space in front of the dolphin.
							Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(screenpos.x, screenpos.y, (Camera.main.transform.position - cachedTransform.position).magnitude));
							// Pinning z keeps the steering direction in the dolphin's plane of
							// movement.
							mouseWorldPos.z = cachedRigidbody.position.z;
							targetDirection = (mouseWorldPos - cachedTransform.position).normalized;
						}
						else
						{
							StopFlip();
						}
					}
				}
				else
				{
					StopFlip();
				}

				//Stop flipping if in water.
				if(buoyancy.submerged > 0)
				{
					StopFlip();
				}
				
				//Try to rotate the dolphin
				UpdateRotation();
				
				//Update the indicator to where the dolphin would point next if we rotated directly that way
				UpdateIndicator();
			}
		}

		void OnMouseUp()
		{
			StartFlip(InputHelper.GetInputScreenPosition());
		}

		void TouchEnd(Touch evt)
		{
			StartFlip(InputHelper.GetInputScreenPosition());
		}

		void StartFlip(Vector3 screenPosition)
		{
			if (isFlipping == false && buoyancy && buoyancy.submerged <= 0)
			{
				followCam.useLookAt = true;
				followCam.forcedZoom = 1.5f;
				// Half speed, eased, until StopFlip restores 1.
				TimeManager.SetTimeScale(0.5f, easeType: GoEaseType.ExpoIn);

				//Convert it to world space in front of the dolphin.
				Vector3 worldTargetDir = Camera.main.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, (Camera.main.transform.position - cachedTransform.position).magnitude));
				worldTargetDir.z = cachedRigidbody.position.z;
				
				// Disabling DolphinControls stops its Update and FixedUpdate, so its MoveRotation
				// does not fight this one. It also removes its event listeners for the duration.
				controls.enabled = false;
				currentFlipTime = 0;

				targetDirection = cachedRigidbody.transform.forward;
				isFlipping = true;

				if (flipIndicator)
				{
					UpdateIndicator();

					flipIndicator.visible = true;
				}
			}
		}
		
		void StopFlip()
		{
			followCam.useLookAt = false;
			followCam.forcedZoom = 1;
			TimeManager.SetTimeScale(1, easeType: GoEaseType.ExpoIn);
			controls.enabled = true;

			isFlipping = false;
			if (flipIndicator)
			{
				flipIndicator.Unlock();
				flipIndicator.visible = false;
			}
		}

		void UpdateIndicator()
		{
			if (flipIndicator)
			{
				Vector3 viewportPoint = Camera.main.WorldToViewportPoint(cachedTransform.position);
				
				// Maps the dolphin's main-camera viewport position into the UI camera's world
				// space, so the indicator sits over the dolphin.
				viewportPoint = flipIndicator.uiCamera.GetComponent<Camera>().ViewportToWorldPoint(viewportPoint);
				flipIndicator.cachedTransform.position = viewportPoint;
				flipIndicator.UpdateDirection(targetDirection);
			}
		}

		#endregion
	}
}
