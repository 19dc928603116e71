using System;
using System.Collections.Generic;
using elbeRo.Singleton;
using CYVATRA.Level;
using CYVATRA.World;
using UnityEngine;

namespace CYVATRA.LevelEditor
{
	/// <summary>
	/// The level editor's stage: the parents the placed tricks of each trickset go under, and
	/// the background, which is the arena of the chosen world and show type as it will be played
	/// (LevelWorld.GetArenaByType). Worlds are numbered from 1 like Settings.Worlds.
	/// </summary>
	[AddComponentMenu("CYVATRA/LevelEditor/Arena")]
	public sealed class Arena : MonoBehaviourSingleton<Arena>
	{
		[SerializeField]
		private Transform[] tricksets = new Transform[0];

		private GameObject arenaInstance;

		public Transform[] Tricksets { get { return tricksets; } }

		public int SelectedWorld { get; private set; }

		public ShowType SelectedLevelType { get; private set; }

		/// <summary>
		/// The number of different backgrounds over the editor's worlds and show types.
		/// </summary>
		public int ArenaCount
		{
			get
			{
				var prefabs = new HashSet<GameObject>();
				for (int world = 1; world <= Settings.Worlds.Count; world++)
				{
					LevelWorld levelWorld = WorldDatabase.GetWorld(world) as LevelWorld;
					if (levelWorld == null)
					{
						continue;
					}

					foreach (ShowType type in Enum.GetValues(typeof(ShowType)))
					{
						GameObject prefab = levelWorld.GetArenaByType(type).arenaPrefab;
						if (prefab)
						{
							prefabs.Add(prefab);
						}
					}
				}
				return prefabs.Count;
			}
		}

		/// <summary>
		/// The editor belongs to its scene.
		/// </summary>
		protected override bool DoNotDestroyOnLoad
		{
			get { return false; }
		}

		protected override void OnAwake()
		{
			base.OnAwake();
			// An opened level starts on its saved world and show type ("Regular" is 1 for a
			// regular show, as EditorHUD saves it); a new one on world 1 by day.
			SaveData level = Utilities.CurrentEditorLevel;
			SelectedWorld = level != null ? Convert.ToInt32(level.Data["World"]) : 1;
			SelectedLevelType = level != null && Convert.ToInt32(level.Data["Regular"]) == 0 ? ShowType.EventShow : ShowType.RegularShow;
		}

		protected override void OnStart()
		{
			base.OnStart();

			if (!arenaInstance)
			{
				ShowArena();
			}
		}

		/// <summary>
		/// Selects the world and show type and puts their arena in place of the current one.
		/// </summary>
		public void SetActiveArena(int world, ShowType type)
		{
			bool changed = world != SelectedWorld || type != SelectedLevelType;
			SelectedWorld = world;
			SelectedLevelType = type;

			if (changed || !arenaInstance)
			{
				ShowArena();
			}
		}

		private void ShowArena()
		{
			if (arenaInstance)
			{
				Destroy(arenaInstance);
				arenaInstance = null;
			}

			LevelWorld levelWorld = WorldDatabase.GetWorld(SelectedWorld) as LevelWorld;
			GameObject prefab = levelWorld != null ? levelWorld.GetArenaByType(SelectedLevelType).arenaPrefab : null;
			if (prefab)
			{
				arenaInstance = Instantiate(prefab, cachedTransform);
			}
			else
			{
				Debug.LogWarning("Arena: no arena for world " + SelectedWorld + " (" + SelectedLevelType + ")", this);
			}
		}
	}
}
