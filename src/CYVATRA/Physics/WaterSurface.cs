using System;
using System.Collections.Generic;
using UnityEngine;
using elbeRo.Audio;
using elbeRo.Pooling;
using elbeRo.General;

namespace CYVATRA.Physics
{
	[AddComponentMenu("CYVATRA/Water/WaterSurface")]
	public class WaterSurface : CachedMonoBehaviour
	{
		#region inspector fields

		public GameObject EnterWaterSplashSmall;
		public GameObject EnterWaterSplashMedium;
		public GameObject WaterRipple;

		#endregion

		#region constants

		/// <summary>
		/// Cap on splashes alive at once. SpawnSplash counts up and the pool-return handler counts
		/// down, so the count is back at zero once all splashes are returned.
		/// </summary>
		private const int maxSplashes = 5;
		
		#endregion

		#region private fields

		private int numSplashes = 0;
		private GameObject rippleInstance;
		private ParticleSystem rippleParticle;
		
		private float time = 2f;	// how long to keep a ripple alive
		/// <summary>
		/// Ripple records only keep new ripples apart in SpawnRipple. Each expires at its time and
		/// goes back to the object pool.
		/// </summary>
		private List<Ripple> rippleList = new List<Ripple>();

		[Serializable]
		class Ripple : IPoolObject
		{
			public Vector3 position;
			public float time;

			public void OnReturnedToPool()
			{
				time = 0f;
				position = Vector3.zero;
			}
		}

		#endregion

		#region monobehaviour

		// initialize
		protected override void Awake ()
		{
			// All ripples share one pooled particle system. Each ripple is a single particle
			// emitted after moving that system to the spot.
			rippleInstance = GameObjectPool.Instantiate(WaterRipple);
			rippleParticle = rippleInstance.GetComponent<ParticleSystem>();
		}

		// hook onto the Liquid component's events
		void Start ()
		{
			Liquid l = GetComponent<Liquid>();
			l.LiquidLeft += new Liquid.LiquidDelegate(OnLeaveWater);
			l.LiquidEntered += new Liquid.LiquidDelegate(OnEnterWater);
			l.LiquidFloat += new Liquid.LiquidDelegate(OnFloatWater);		
		}

		// remove old ripples
		void Update ()
		{
			// Walks backwards so RemoveAt does not shift the next entry past the loop.
			for (int i = rippleList.Count - 1; i >= 0; i--) {
				if (Time.time >= rippleList[i].time) {
					// not being used; return it to the pool again so it can be reused
					ObjectPoolManager.ReturnObject(rippleList[i]);
					rippleList.RemoveAt(i);
				}
			}

		}

		// unhook from the Liquid component's events
		void OnDestroy ()
		{
			// The Liquid events hold references to this component, so they are removed here to
			// avoid callbacks into a destroyed object.
			Liquid l = GetComponent<Liquid>();
			l.LiquidLeft -= OnLeaveWater;
			l.LiquidEntered -= OnEnterWater;
			l.LiquidFloat -= OnFloatWater;	

			if (rippleInstance)
			{
				rippleParticle.Stop();
				GameObjectPool.ReturnToPool(rippleInstance);
				rippleInstance = null;
				rippleParticle = null;
			}
		}

		#endregion

		#region events

		// spawn a splash if an entering object has enough velocity
		void OnEnterWater(Liquid l, Buoyancy other, Vector3 position)
		{
			// don't spam splashes
			if (numSplashes >= maxSplashes)
				return;

			if (!other || !other.IsInitialized)
				return;

			// check for rigidbody velocity
			float speed = 0f;
			// Default used when there is no non-kinematic rigidbody. With speed left at 0, such
			// objects always get the small splash.
			float mass = 2f;
			Rigidbody rb = other ? other.GetComponent<Rigidbody>() : null;
			if (rb && !rb.isKinematic)
			{
				speed = rb.velocity.sqrMagnitude;
				mass = rb.mass;
			}

			// speed is the squared velocity, so 50 means about 7.07 units per second. A velocity
			// of 8 gives 64, and with mass 5 or more that makes a medium splash.
			bool bigSplash = speed > 50f && mass >= 5f;
			SpawnSplash(position, bigSplash ? EnterWaterSplashMedium : EnterWaterSplashSmall);
			AudioManager.Play("enterwater");
			// check for ripples
			if (other.useRipples)
				SpawnRipple(position);

		}

		// spawn a splash if a leaving object has enough velocity
		void OnLeaveWater(Liquid l, Buoyancy other, Vector3 position)
		{
			// don't spam splashes
			if (numSplashes >= maxSplashes)
				return;

			if (!other)
				return;

			// check for rigidbody velocity
			float speed = 0f;
			float mass = 2f;
			Rigidbody r = other ? other.GetComponent<Rigidbody>() : null;
			if (r && !r.isKinematic)
			{
				speed = r.velocity.sqrMagnitude;
				mass = r.mass;
			}
			
			bool bigSplash = speed > 50f && mass >= 5f;
			SpawnSplash(position, bigSplash ? EnterWaterSplashMedium : EnterWaterSplashSmall);
			AudioManager.Play("splash");
			// check for ripples
			if (other.useRipples)
				SpawnRipple(position);
		}

		// spawn a ripple if floating object doesn't have ripples
		void OnFloatWater(Liquid l, Buoyancy other, Vector3 position)
		{
			// Only partly submerged objects ripple while floating; at submerged 1 nothing is
			// spawned.
			if (other && other.useRipples && other.submerged < 1f)
				SpawnRipple(position);
		}

		#endregion

		#region spawning

		// spawns a ripple if is not too close to another existing ripple
		void SpawnRipple(Vector3 position)
		{
			if (!rippleInstance)
				return;

			var spawn = true;

			foreach (var r in rippleList) {
				// 8 is a squared distance, so a ripple within about 2.83 units of a live one is
				// not spawned.
				if ((position - r.position).sqrMagnitude < 8) {
					spawn = false;
				}
			}

			if (spawn) {
				rippleInstance.transform.position = position;
				rippleParticle.Emit(1);
				var r = ObjectPoolManager.CreateObject<Ripple>(null);
				r.position = position;
				// Lifetime is random between 0 and time (2 seconds), so the ripple records expire
				// at staggered moments.
				r.time = Time.time + UnityEngine.Random.value * this.time;
				rippleList.Add(r);
			}
		}

		// instantiates a splash prefab
		void SpawnSplash(Vector3 position, GameObject prefab)
		{
			if (prefab == null)
				return;

			numSplashes++;

			GameObject go = GameObjectPool.Instantiate(prefab);
			// This callback is what lowers numSplashes. Without it the count would only grow until
			// no splash could spawn.
			GameObjectPool.RegisterOnReturned(go, HandleSplashInstanceReturnedToPoolEvent);

			go.transform.position = position;
			go.transform.rotation = prefab.transform.rotation;
		}

        private void HandleSplashInstanceReturnedToPoolEvent(GameObject go)
		{
			numSplashes--;

			// Unhooked so a reused pool instance does not lower the count twice.
			GameObjectPool.RemoveOnReturned(go, HandleSplashInstanceReturnedToPoolEvent);
		}

		#endregion

	}
}
