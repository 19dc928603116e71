using System;
using elbeRo.Platform;
using CYVATRA.Shop.Packages.Unlockables;
using UnityEngine;

namespace CYVATRA.World
{
	/// <summary>
	/// Base of the entries of the world selection. Like a level, a world keeps its unlock state
	/// in the save ("WorldUnlocked" + WorldId). A pending unlock is kept locally until the world
	/// selection plays its unlock ("WorldPendingUnlock" + WorldId), so a bought world is not lost
	/// when the game closes before that.
	/// </summary>
	public abstract class AbstractWorld : AbstractUnlockable, IWorld
	{
		[Header("World Data")]
		[SerializeField]
		private int worldId = -1;

		/// <summary>
		/// The grid item spawned for this world in the world selection. It carries a WorldItem.
		/// </summary>
		[SerializeField]
		private GameObject uiPrefab;

		public int WorldId { get { return worldId; } }

		public GameObject UiPrefab { get { return uiPrefab; } }

		/// <summary>
		/// InitiallyOwned worlds are always unlocked. Otherwise the local or the cloud value
		/// unlocks, as for levels.
		/// </summary>
		public override bool IsUnlocked
		{
			get
			{
				return UnlockType == UnlockType.InitiallyOwned || CloudSave.GetBool("WorldUnlocked" + WorldId, (local, cloud) => local || cloud, false);
			}
			set
			{
				CloudSave.SetBool("WorldUnlocked" + WorldId, value, (target, cloud) => target || cloud);

				// Locking a world also drops a pending unlock.
				if (!value)
				{
					IsPendingUnlock = false;
				}
			}
		}

		public virtual bool IsPendingUnlock
		{
			get { return PlayerPrefsManager.GetBool("WorldPendingUnlock" + WorldId, false); }
			set { PlayerPrefsManager.SetBool("WorldPendingUnlock" + WorldId, value); }
		}

		/// <summary>
		/// Whether the world holds something to play; the world selection scrolls only to playable
		/// worlds.
		/// </summary>
		public virtual bool IsPlayable { get { return true; } }

		/// <summary>
		/// Whether the world may be unlocked by progress. The base has no requirement to fulfil,
		/// so such a world only unlocks by purchase, package or from the start.
		/// </summary>
		public virtual bool UnlockRequirementsFulfilled { get { return false; } }

		/// <summary>
		/// The text telling the player how to unlock the world.
		/// </summary>
		public virtual string UnlockWorldLoca { get { return string.Empty; } }

		/// <summary>
		/// Runs when the player taps the world. onInteraction receives whether the world is
		/// unlocked.
		/// </summary>
		public abstract void TryInteraction(Action<bool> onInteraction = null);

		/// <summary>
		/// A package unlocks the world at once; a live purchase announces it, a restore does not.
		/// </summary>
		public override void UnlockByPackage(bool restored)
		{
			WorldManager.UnlockWorld(this, !restored);
		}
	}
}
