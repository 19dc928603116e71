using elbeRo.Attributes;
using elbeRo.Legacy.NGUIExtensions.Base;
using CYVATRA.Level;
using System.Collections.Generic;
using UnityEngine;

using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace CYVATRA.Multiplayer.Level
{
    /// <summary>
    /// Defines a single level definition
    /// </summary>
    public class MultiplayerLevelData : PlayableLevelData
    {
        [SerializeField]
        private World.ArenaSettings arenaSettings;
        [SerializeField]
        private SerializedSprite levelIcon;
        /// <summary>
        /// This is the authoring order. The controller shuffles a copy, and ghost TricksetData is
        /// sized and indexed by this list.
        /// </summary>
        [SerializeField]
        [ReorderableList(true, true, true, true)]
        public List<Trickset> orderedTricksets;

        /// <summary>
        /// Default ghosts for the left side
        /// </summary>
        [SerializeField]
        private List<TextAsset> defaultGhostsLeft;

        /// <summary>
        /// Default ghosts for the right side
        /// </summary>
        [SerializeField]
        private List<TextAsset> defaultGhostsRight;

        /// <summary>
        /// Gets the arena prefab this level is associated with
        /// </summary>
        public override GameObject ArenaPrefab {
            // arenaSettings must be assigned, since several getters read from it.
            get { return arenaSettings.arenaPrefab; }
        }

        /// <summary>
        /// Gets the background music of this level
        /// </summary>
        public override elbeRo.Audio.AudioObject BackgroundMusic {
            get { return arenaSettings.music; }
        }

        /// <summary>
        /// Gets the background sprite of this level
        /// </summary>
        public override SerializedSprite BackgroundSprite {
            get { return arenaSettings.backgroundSprite; }
        }

        /// <summary>
        /// Gets the icon of this level
        /// </summary>
        public override SerializedSprite IconSprite {
            get { return levelIcon; }
        }

        /// <summary>
        /// Gets the list of <see cref="Trickset"/>s
        /// </summary>
        public override List<Trickset> OrderedTricksets {
            get { return orderedTricksets; }
        }

        /// <summary>
        /// Gets the scene name for this level
        /// </summary>
        public override string Scene {
            // This name must match a scene included in the build.
            get { return "MultiplayerShow"; }
        }

        /// <summary>
        /// Gets the <see cref="ShowType"/> of the associated arena
        /// </summary>
        public override ShowType ShowType {
            get { return arenaSettings.type; }
        }

        /// <summary>
        /// Get the level title
        /// </summary>
        public override string Title {
            // Multiplayer levels have no title. WonStars is always 0 and ignores writes, so stars
            // are never stored for these levels.
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets and sets the won stars
        /// </summary>
        public override int WonStars {
            get { return 0; }
            set { }
        }

        /// <summary>
        /// Gets the audience satisfaction neccessary to complete the party
        /// </summary>
        public override int AudienceSatisfaction {
            get { return 100; }
        }

        /// <summary>
        /// Gets the right default ghosts
        /// </summary>
        public List<TextAsset> DefaultGhostsRight {
            get { return defaultGhostsRight; }
        }

        /// <summary>
        /// Gets the left default ghosts
        /// </summary>
        public List<TextAsset> DefaultGhostsLeft {
            get { return defaultGhostsLeft; }
        }

        /// <summary>
        /// Returns null when the side's list is empty or the side is neither Left nor Right. Both
        /// lists must be non-null, because Count is read on them. LoadGhostData falls back to a
        /// dummy when loading gives no data.
        /// </summary>
        public TextAsset GetRandomGhost(Show.Side side) {
            switch(side) {
                case Show.Side.Left:
                    return DefaultGhostsLeft.Count > 0 ? DefaultGhostsLeft[Random.Range(0, DefaultGhostsLeft.Count)] : null;
                case Show.Side.Right:
                    return DefaultGhostsRight.Count > 0 ? DefaultGhostsRight[Random.Range(0, DefaultGhostsRight.Count)] : null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns a controller for this level
        /// </summary>
        /// <returns></returns>
        public override PlayableLevelController GetController() {
            return new MultiplayerLevelController(this);
        }

        public override void UnlockByPackage(bool restored) {
        }
    }
}
