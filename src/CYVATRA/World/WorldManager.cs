using System.Collections.Generic;
using System.Linq;
using elbeRo.EventSystems;
using elbeRo.Singleton;
using CYVATRA.Events.World;
using CYVATRA.Level;

namespace CYVATRA.World
{
	/// <summary>
	/// Static entry point for the worlds: the current one, their order and their unlocking. It
	/// mirrors LevelManager's pend and unlock flow for levels.
	/// </summary>
	public static class WorldManager
	{
		private static AbstractWorld currentWorld;

		/// <summary>
		/// The world the player is in. Until one is chosen, this is the last unlocked playable
		/// world in order, or the first world.
		/// </summary>
		public static AbstractWorld CurrentWorld
		{
			get
			{
				if (!currentWorld)
				{
					List<AbstractWorld> worlds = OrderedWorlds;
					AbstractWorld unlocked = worlds.FindLast(w => w.IsUnlocked && w.IsPlayable);
					currentWorld = unlocked ? unlocked : (worlds.Count > 0 ? worlds[0] : null);
				}
				return currentWorld;
			}
			set
			{
				currentWorld = value;
			}
		}

		/// <summary>
		/// Every world but the rate-us entry, by ascending WorldId. The world selection adds the
		/// rate-us entry on its own.
		/// </summary>
		public static List<AbstractWorld> OrderedWorlds
		{
			get
			{
				// OrderBy is stable, so worlds sharing an id keep their database order.
				return WorldDatabase.GetWorldsOfType<AbstractWorld>()
					.Where(w => w != null && !(w is RateUsWorld))
					.OrderBy(w => w.WorldId)
					.ToList();
			}
		}

		public static bool HasPendingUnlockWorld
		{
			get { return OrderedWorlds.Exists(w => w.IsPendingUnlock); }
		}

		/// <summary>
		/// The level world whose level list holds the level, or null.
		/// </summary>
		public static LevelWorld GetWorldFromLevel(AbstractLevelData level)
		{
			foreach (LevelWorld world in WorldDatabase.GetWorldsOfType<LevelWorld>())
			{
				if (world.LevelDataList.Contains(level))
				{
					return world;
				}
			}
			return null;
		}

		/// <summary>
		/// Marks a locked world as pending, so the world selection plays its unlock, and announces
		/// it. IsUnlocked stays false until UnlockWorld runs.
		/// </summary>
		public static void PendUnlockWorld(AbstractWorld world)
		{
			if (world && !world.IsUnlocked)
			{
				world.IsPendingUnlock = true;
				SendUnlockEvent(world, true);
			}
		}

		/// <summary>
		/// Unlocks the world and clears its pending flag; notify announces the unlock.
		/// </summary>
		public static void UnlockWorld(AbstractWorld world, bool notify)
		{
			if (!world)
			{
				return;
			}

			world.IsPendingUnlock = false;
			if (!world.IsUnlocked)
			{
				world.IsUnlocked = true;
				if (notify)
				{
					SendUnlockEvent(world, false);
				}
			}
		}

		/// <summary>
		/// Marks as pending every locked world whose unlock requirements are now fulfilled. No
		/// event is sent: the caller reads the pending flags right after.
		/// </summary>
		public static void CheckAllWorldUnlocks()
		{
			foreach (AbstractWorld world in OrderedWorlds)
			{
				if (!world.IsUnlocked && !world.IsPendingUnlock && world.UnlockRequirementsFulfilled)
				{
					world.IsPendingUnlock = true;
				}
			}
		}

		public static void UnlockAllWorlds()
		{
			foreach (AbstractWorld world in OrderedWorlds)
			{
				UnlockWorld(world, false);
			}
		}

		private static void SendUnlockEvent(AbstractWorld world, bool pending)
		{
			AbstractSingleton<EventSystem>.Instance.SendEvent<UnlockWorldEvent<AbstractWorld>>((@event) =>
			{
				@event.World = world;
				@event.IsPending = pending;
			});
		}
	}
}
