/*
 * On entry, takes control from the dolphin and zeroes its x speed while keeping y and z; on exit,
 * gives control back and resets the count on the sibling named Triggers.
 */
using UnityEngine;
using elbeRo;
using elbeRo.General;
using CYVATRA.Game.Dolphin;


namespace CYVATRA.Show.Tricks
{
	public sealed class IceSlide : CachedMonoBehaviour
	{
		private IceSlideTriggers triggers;

		private LineRenderer lineLeft;

		private LineRenderer lineRight;
		

		private void Start()
		{
			this.triggers = this.transform.parent.Find("Triggers").GetComponent<IceSlideTriggers>();
		}

		private void OnTriggerEnter()
		{
			Dolphin.Instance.Controls.InputEnabled = false;
			Vector3 velocity = Dolphin.Instance.CachedRigidbody.velocity;
			Dolphin.Instance.CachedRigidbody.velocity = new Vector3(0, velocity.y, velocity.z);
		}

		private void OnTriggerExit()
		{
			Dolphin.Instance.Controls.InputEnabled = true;
			this.triggers.triggerCount = 0;
		}
	}
}
