using elbeRo.EventSystems;
using elbeRo.General;
using CYVATRA.Events;
using UnityEngine;

namespace CYVATRA.UI
{
	/// <summary>
	/// The aiming arrow of the mid-air flip. DolphinFlipControl places it over the dolphin and
	/// turns it toward the aim. Pressing it locks it, so the dolphin follows the finger until
	/// the flip ends and unlocks it. It announces itself on Awake, as it may wake after the
	/// dolphin.
	/// </summary>
	[AddComponentMenu("CYVATRA/UI/UIFlipIndicator")]
	public sealed class UIFlipIndicator : CachedMonoBehaviour
	{
		/// <summary>
		/// The camera drawing the indicator's layer; found by layer when not set.
		/// </summary>
		public Camera uiCamera;

		/// <summary>
		/// The part turned toward the aim. Its local up axis is the arrow's direction.
		/// </summary>
		[SerializeField]
		private Transform arrow;

		private bool isVisible = true;

		public bool isLocked { get; private set; }

		/// <summary>
		/// Shows or hides the indicator's children; the indicator itself stays active.
		/// </summary>
		public bool visible
		{
			get { return isVisible; }
			set
			{
				isVisible = value;
				for (int i = 0; i < cachedTransform.childCount; i++)
				{
					NGUITools.SetActive(cachedTransform.GetChild(i).gameObject, value);
				}
			}
		}

		protected override void Awake()
		{
			base.Awake();

			if (!uiCamera)
			{
				uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
			}

			visible = false;
			EventSystem.Instance.SendEvent<FlipIndicatorAwakeEvent>(e => { });
		}

		public void Unlock()
		{
			isLocked = false;
		}

		/// <summary>
		/// Turns the arrow in the screen plane toward the direction (z is ignored).
		/// </summary>
		public void UpdateDirection(Vector3 direction)
		{
			if (!arrow || (direction.x == 0f && direction.y == 0f))
			{
				return;
			}

			float angle = Mathf.Atan2(-direction.x, direction.y) * Mathf.Rad2Deg;
			arrow.localRotation = Quaternion.Euler(0f, 0f, angle);
		}

		/// <summary>
		/// NGUI press on the indicator: pressing locks it.
		/// </summary>
		private void OnPress(bool pressed)
		{
			if (pressed && isVisible)
			{
				isLocked = true;
			}
		}
	}
}
