using elbeRo.Audio;
using elbeRo.Extensions;
using elbeRo.Localization;
using CYVATRA.Shop;
using UnityEngine;

namespace CYVATRA.UI.World
{
	/// <summary>
	/// World selection tile. It shows the world's lock state, plays the unlock of a pending world
	/// and hands taps to the world.
	/// </summary>
	[AddComponentMenu("CYVATRA/UI/World Item")]
	public class WorldItem : UIGridItem
	{
		/// <summary>
		/// Optional; filled from "WorldSelection.Title.World" + WorldId.
		/// </summary>
		[SerializeField]
		private UILabel title;

		/// <summary>
		/// Optional; shown while the world is locked.
		/// </summary>
		[SerializeField]
		private GameObject lockIcon;

		[SerializeField]
		private ParticleSystem sparkle;

		[SerializeField]
		private ParticleSystem burst;

		public CYVATRA.World.AbstractWorld World { get; private set; }

		public void UpdateData(CYVATRA.World.AbstractWorld world)
		{
			World = world;
			UpdateData();
		}

		public override void UpdateData()
		{
			base.UpdateData();

			if (!World)
			{
				return;
			}

			// A pending world still looks locked until its unlock has played.
			bool unlocked = World.IsUnlocked && !World.IsPendingUnlock;

			if (title)
			{
				title.text = Localizer.Get("WorldSelection.Title.World" + World.WorldId);
			}

			if (lockIcon)
			{
				lockIcon.SetActive(!unlocked);
			}

			gameObject.SetSaturation(unlocked ? 1f : 0f);
			EnableSparkle(World.IsPendingUnlock);
		}

		/// <summary>
		/// Plays the unlock sound and burst, then unlocks the world. The unlock event makes the
		/// world selection refresh.
		/// </summary>
		public void PerformUnlock()
		{
			if (!World)
			{
				return;
			}

			if (CostumeManager.CurrentCostume)
			{
				AudioManager.PlayOneShot(CostumeManager.CurrentCostume.CostumePrefab.Choose, 1, 1, -1, -1);
			}
			else
			{
				AudioManager.Play("levelUnlock", null);
			}

			if (burst)
			{
				burst.Play();
			}

			CYVATRA.World.WorldManager.UnlockWorld(World, true);
			UpdateData();
		}

		public void EnableSparkle(bool enable)
		{
			if (sparkle)
			{
				if (enable)
				{
					sparkle.Play(true);
				}
				else
				{
					sparkle.Stop(true);
				}

				sparkle.EnableEmission(enable);
			}
		}

		/// <summary>
		/// NGUI sends OnClick to the tapped tile. A world whose unlock is still pending ignores
		/// the tap.
		/// </summary>
		private void OnClick()
		{
			if (World && !World.IsPendingUnlock)
			{
				World.TryInteraction();
			}
		}

		protected virtual void OnReturnedToPool()
		{
			World = null;
			Index = -1;
			Grid = null;

			if (burst)
			{
				burst.Stop();
				burst.Clear();
			}

			EnableSparkle(false);
			gameObject.SetSaturation(1f);
		}
	}
}
