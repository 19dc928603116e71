/*
 * Applies season and world conditions each time the object is enabled. It walks the seasons list
 * in order, and the first entry whose conditions pass turns its objects on and ends the walk.
 * Entries before that one turn their objects off, and entries after it are left as they were.
 * defaultObjects are switched on only when no entry passed. Separately, every entry may overwrite
 * the Description of each Objective on this object or its children, inactive ones included.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using elbeRo.AssetVerifier.Attributes;

using CYVATRA.Show.Tricks;
using CYVATRA.World;

namespace CYVATRA.GameLogic
{
    /// <summary>
    /// Attach to an object to check for an active season, world and activate gameobjects
    /// for that season if active and current world.
    /// </summary>
    public class SeasonEventGameObjectChanger : elbeRo.General.CachedMonoBehaviour
    {
        /// <summary>
        /// One configured entry: the season and world conditions, the objects those conditions
        /// switch, and an optional replacement objective text.
        /// </summary>
        [Serializable]
        public class SeasonTypeSettings
        {
            [SerializeField]
            private SeasonEvent seasonEvent;

            [SerializeField]
            private AbstractWorld worldRequirement;
            [SerializeField]
            private bool requireWorld;
            [SerializeField]
            private bool requireSeason;
            [SerializeField]
            private List<GameObject> gameObjects;

            [SerializeField]
            private bool overwriteDescription;
            [SerializeField]
            private string newDescription = string.Empty;

            public SeasonEvent SeasonEvent { get { return seasonEvent; } }

            /// <summary>
            /// An entry passes when each required condition holds. With both flags off it always
            /// passes and turns its objects on. worldRequirement is only read when
            /// requireWorld is set.
            /// </summary>
            public bool CheckSeason()
            {
                bool isActiveSeason = seasonEvent == GameSettings.ActiveSeason;
                bool isCurrentWorld = requireWorld && worldRequirement.WorldId == WorldManager.CurrentWorld.WorldId;
                // For example, with requireSeason on, requireWorld off and the active season
                // matching, the result is true whatever the current world is. With both flags on,
                // both the season and the world must match.
                bool result = (!requireSeason || isActiveSeason) && (!requireWorld || isCurrentWorld);
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    gameObjects[i].SetActive(result);
                }
                return result;
            }

            public void UpdateDescription(Objective objective)
            {
                bool isActiveSeason = seasonEvent == GameSettings.ActiveSeason;
                bool isCurrentWorld = requireWorld && worldRequirement.WorldId == WorldManager.CurrentWorld.WorldId;
                // Same condition as CheckSeason, plus overwriteDescription. An entry can therefore
                // activate its objects without touching any text.
                bool replaceText = (!requireSeason || isActiveSeason) && (!requireWorld || isCurrentWorld) && overwriteDescription;
                if (replaceText)
                {
                    objective.Description = newDescription;
                }
            }
        }

        [SerializeField]
        private List<GameObject> defaultObjects;

        [SerializeField]
        private List<SeasonTypeSettings> seasons;

        /// <summary>
        /// CheckSeasons and CheckDescription run on every enable, not only the first, so toggling
        /// the object re-applies the current season.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            CheckSeasons();
            CheckDescription();
        }

        private void CheckSeasons()
        {
            bool atLeastOneOK = false;
            // atLeastOneOK is overwritten on each pass, so it only ends up true if the entry that
            // stopped the loop passed. Example: entries A (fails), B (passes), C. A is switched
            // off, B on, C is never evaluated, and defaultObjects go off.
            for (int i = 0; i < seasons.Count; i++)
            {
                atLeastOneOK = seasons[i].CheckSeason();
                if (atLeastOneOK)
                {
                    break;
                }
            }
            // When seasons is empty or nothing passed, the default objects are switched on.
            ActivateDefaultObjects(!atLeastOneOK);
        }

        private void CheckDescription()
        {
            // Every entry is applied in list order. When several entries have overwriteDescription
            // and pass, the last one's text is what remains.
            for (int i = 0; i < seasons.Count; i++)
            {
                // Passing true includes inactive children, so objectives under objects that were
                // just switched off still get updated. The list is rebuilt for each season entry.
                List<Objective> objectives = new List<Objective>(GetComponentsInChildren<Objective>(true));
                Objective parent = GetComponent<Objective>();
                // GetComponentsInChildren also returns components on this GameObject itself, so
                // the Contains check stops the parent objective from being updated twice.
                if (parent != null && !objectives.Contains(parent))
                {
                    objectives.Add(parent);
                }

                for (int j = 0; j < objectives.Count; j++)
                {
                    seasons[i].UpdateDescription(objectives[j]);
                }
            }
        }

        private void ActivateDefaultObjects(bool active)
        {
            for (int i = 0; i < defaultObjects.Count; i++)
            {
                defaultObjects[i].SetActive(active);
            }
        }
    }
}
