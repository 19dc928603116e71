/*
 * Each LateUpdate measures how far the object moved and how its forward direction turned since the
 * previous frame, and feeds both to the DolphinBend on the same object: turning sets the bend,
 * movement sets its force. When Buoyancy reports the object is not submerged, the bend follows how
 * level the object is instead. Reset re-seeds the stored position and forward so the next frame
 * measures no jump.
 */
using CYVATRA.Physics;
using UnityEngine;

namespace CYVATRA.Game.Dolphin
{

	[RequireComponent(typeof(DolphinBend))]
	public sealed class DolphinBendController : AgentComponent
	{
		#region fields
		private DolphinBend dolphinBend;
		private Buoyancy buoyancy;
		
		public float swimForce = 10.0f;
		public float bendDamping = 1.0f;
		private Vector3 currentVelocity = Vector3.zero;
		
		private Vector3 lastForward = Vector3.forward;
		private Vector3 lastPosition = Vector3.zero;
		private Vector3 lastBend = Vector3.zero;
		#endregion
		
		#region accessors
		public Buoyancy Buoyancy 
		{
			get { return this.buoyancy; }
			set { this.buoyancy = value; }
		}
		#endregion
		
		#region methods
		protected override void Awake()
		{
			base.Awake();
			this.dolphinBend = GetComponent<DolphinBend>();
			this.Buoyancy = GetComponent<Buoyancy>();
			
			this.lastPosition = cachedTransform.position;
			this.lastForward = cachedTransform.forward;
		}
		
		private void LateUpdate() 
		{
			if (CYVATRAGame.Paused)
				return;
			
			// get speed
			this.currentVelocity = cachedTransform.position-lastPosition;
			this.lastPosition = cachedTransform.position;
						
			// Vector3.Lerp clamps t to 1, so below 100 frames per second this sets the bend
			// straight to zero before the branches below set it again.
			this.dolphinBend.Bend(Vector3.Lerp(this.dolphinBend.bend, Vector3.zero, 100f * Time.deltaTime));
			
			// Dividing by timeScale makes the bend react in unscaled time, so slow motion does not
			// slow it.
			float delta = Time.deltaTime/Time.timeScale;
			
			if (this.Buoyancy && this.Buoyancy.submerged <= 0)
			{
				// Reset bend
				Vector3 bend = Vector3.zero;
				// A level forward gives 1 and straight up or down gives 0; the sign of up.y flips
				// the bend when the object is upside down.
				bend.z = 1-Mathf.Abs(Vector3.Dot(cachedTransform.forward, Vector3.up));
				this.dolphinBend.Bend(Vector3.Lerp(this.dolphinBend.bend, Mathf.Sign(cachedTransform.up.y) * bend, 100 * delta));
			}
			else 
			{
				Vector3 lfl = cachedTransform.InverseTransformDirection(cachedTransform.forward);
				Vector3 lfp = cachedTransform.InverseTransformDirection(this.lastForward);
				// With x cleared, only the up/down part of the turn is measured.
				lfp.x = lfl.x = 0;
				
				float dot = Vector3.Dot(lfp.normalized, lfl.normalized);
				Vector3 cross = Vector3.Cross(lfp, lfl);
				
				Vector3 up = cachedTransform.InverseTransformDirection(cachedTransform.up);
				// myTurn is 0 for no turn, 0.5 for a right angle and 1 for a reversal; for
				// example, myTurn 0.002 with delta 0.02 gives bend.z 0.2.
				float myTurn = 1-((dot+1) * 0.5f);
				
				// Update bending
				Vector3 bend = Vector3.zero;
				bend.z = Mathf.Clamp01(myTurn/delta*2);
				
				Vector3 bendVelocity = Vector3.zero;
				// bendVelocity starts at zero on every call, so SmoothDamp keeps no velocity
				// between frames.
				this.lastBend = Vector3.SmoothDamp(this.lastBend, bend * Mathf.Sign(cross.x) * Mathf.Sign(up.y), ref bendVelocity, Mathf.Clamp01(2 * delta));
				this.dolphinBend.Bend(this.lastBend);
			}
			Vector3 forwardVelocity = Vector3.zero;
			// lastForward trails the real forward, so bending fades out over time after a turn
			// ends.
			this.lastForward = Vector3.SmoothDamp(this.lastForward, cachedTransform.forward, ref forwardVelocity, Mathf.Clamp01(this.bendDamping * delta));
			
			// Update speeds

			if (!this.Buoyancy || this.Buoyancy.submerged > 0.5f)
			{
				// Force only rises here when the frame's movement exceeds it; DolphinBend's
				// LateUpdate multiplies it by 0.9 each frame.
				if (currentVelocity.sqrMagnitude>(this.dolphinBend.force*this.dolphinBend.force))
				{
					float speed = 0;
					this.dolphinBend.force = Mathf.SmoothDamp(this.dolphinBend.force, currentVelocity.magnitude * swimForce, ref speed, Mathf.Clamp01(2 * Time.deltaTime));
				}
			}
			else
			{
				float speed = 0;
				this.dolphinBend.force = Mathf.SmoothDamp(this.dolphinBend.force, 0, ref speed, Mathf.Clamp01(2 * Time.deltaTime));
			}
		}
		
		public void Reset()
		{
			currentVelocity = Vector3.zero;
			this.lastPosition = cachedTransform.position;
			this.lastForward = cachedTransform.forward;
		}
		#endregion
	}
}
