/*
 * Scene-wide dolphin singleton that gathers the physics, control, bend and spawner components on
 * the player object and exposes them through IPlayerAgent. OnAwake resolves those references once,
 * and OnStart then applies the serialized state. Costume is not resolved here and is set from
 * outside.
 */
namespace CYVATRA.Game.Dolphin
{
	using CYVATRA.Physics;
	using UnityEngine;

	using elbeRo.General;
	using elbeRo.Pooling;
	using elbeRo.Singleton;

	[RequireComponent(typeof(Buoyancy))]
	[RequireComponent(typeof(DolphinCostume))]
	[RequireComponent(typeof(DolphinControls))]
	[RequireComponent(typeof(DolphinBend))]
	[RequireComponent(typeof(Rigidbody))]
	[RequireComponent(typeof(DolphinBendController))]
	[AddComponentMenu("CYVATRA/Dolphin/Dolphin")]
	public class Dolphin : WeakMonoBehaviourSingleton<Dolphin>, IPlayerAgent
	{
		public GameObject collectEffect;
		public DolphinState state;

		public PlayerData Player
		{
			get
			{
				// Always returns the local player's current data; the dolphin stores no player
				// data of its own.
				return LocalPlayer.CurrentPlayerData;
			}
		}
		public Buoyancy Buoyancy
		{
			get;
			private set;
		}
		public DolphinControls Controls
		{
			get;
			private set;
		}
		public DolphinCostume Costume
		{
			get;
			set;
		}
		public DolphinBend Bend
		{
			get;
			private set;
		}
		public DolphinBendController BendController
		{
			get;
			private set;
		}
		public DolphinSpawner Spawner
		{
			get;
			private set;
		}

		public GameObject CachedGameObject
		{
			get
			{
				return cachedGameObject;
			}
		}
		public Transform CachedTransform
		{
			get
			{
				return cachedTransform;
			}
		}
		public Rigidbody CachedRigidbody
		{
			get;
			set;
		}

		IPlayerControls IPlayerAgent.Controls
		{
			get
			{
				return Controls;
			}
		}
		IPlayerSpawner IPlayerAgent.Spawner
		{
			get
			{
				return Spawner;
			}
		}

		protected override void OnAwake()
		{
			base.OnAwake();

			// Buoyancy, Controls and Spawner come from this object, while Bend and BendController
			// may also sit on children. Spawner is not a required component, so it may be null.
			Buoyancy = GetComponent<Buoyancy>();
			Controls = GetComponent<DolphinControls>();
			Bend = GetComponentInChildren<DolphinBend>();
			BendController = GetComponentInChildren<DolphinBendController>();
			Spawner = GetComponent<DolphinSpawner>();

			CachedRigidbody = GetComponent<Rigidbody>();
		}
		protected override void OnStart()
		{
			base.OnStart();

			// Re-applies the inspector value of state once startup is done.
			SetState(state);
		}

		private void OnCollected(GameObject go)
		{
			GameObject effect = GameObjectPool.Instantiate(collectEffect);
			effect.transform.position = go.transform.position;
		}

		public void SetState(DolphinState s)
		{
			state = s;
		}

		public void ToggleAllTweens(bool play)
		{
			// Only tweens that target this dolphin's transform are played or paused; tweens on
			// children are left alone.
			var tweens = Go.tweensWithTarget(cachedTransform);
			for (int i = 0; i < tweens.Count; i++)
			{
				if (play)
				{
					tweens[i].play();
				}
				else
				{
					tweens[i].pause();
				}
			}
		}
	}
}
