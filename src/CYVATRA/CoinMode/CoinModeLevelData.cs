/*
 * Level data for a coin level. It keeps its own tricksets, show type and audience settings. Arena,
 * scene and background music are borrowed from an unlocked regular level, found in the current
 * level world or else in the first unlocked level world. Unlock state follows CoinMode, and stars,
 * title and sprites are fixed neutral values with writes ignored.
 */
using elbeRo.Attributes;
using elbeRo.Audio;
using elbeRo.Database;
using elbeRo.Extensions;
using elbeRo.Localization;
using elbeRo.Legacy.NGUIExtensions.Base;
using CYVATRA.Level;
using CYVATRA.LevelEditor;
using CYVATRA.World;
using System.Collections.Generic;
using UnityEngine;
using SpilGames.Unity.Helpers;

namespace CYVATRA.CoinMode
{
    public class CoinModeLevelData : PlayableLevelData
    {
        [SerializeField]
        [ReorderableList(true, true, true, true)]
        public List<Trickset> orderedTricksets = null;

        [SerializeField] private ShowType showType;
        [SerializeField] float audienceTimeBonus = 5.0f;
        [SerializeField] int audienceSatisfaction = 65;

        public override bool IsUnlocked
        {
            get
            {
                // The setter drops writes, so unlock state is decided only by the coin world.
                return CoinMode.IsUnlocked;
            }
            set
            {                
            }
        }

        public override bool IsVisible { get { return true; } }

        public override GameObject ArenaPrefab
        {
            get
            {
                // Returns null when no unlocked regular level exists; the same holds for the music
                // and scene below.
                var eligibleLevel = GetEligibleLevel();
                return eligibleLevel == null ? null : eligibleLevel.ArenaPrefab;
            }
        }

        public override AudioObject BackgroundMusic
        {
            get
            {
                var eligibleLevel = GetEligibleLevel();
                return eligibleLevel == null ? null : eligibleLevel.BackgroundMusic;
            }
        }

        public override bool CanRetry { get { return false; } }

        /// <summary>
        /// Coin levels are not counted when world indices are computed.
        /// </summary>
        public override bool CountForWorldIndex { get { return false; } }

        public override SerializedSprite BackgroundSprite { get { return null; } }

        public override SerializedSprite IconSprite { get { return null; } }
        
        public override string Scene
        {
            get
            {
                var eligibleLevel = GetEligibleLevel();
                return eligibleLevel == null ? null : eligibleLevel.Scene;
            }
        }

        public override ShowType ShowType { get { return showType; } }

        public override string Title { get { return string.Empty; } }

        public override int AudienceSatisfaction => audienceSatisfaction;

        public override float AudienceTimeBonus => audienceTimeBonus;

        public override List<Trickset> OrderedTricksets => orderedTricksets;

        /// <summary>
        /// A coin level never awards stars; assigned values are discarded.
        /// </summary>
        public override int WonStars { get { return 0; } set { } }

        public override void UnlockByPackage(bool restored) { }

        public override PlayableLevelController GetController()
        {
            return new CoinModeLevelController(this);
        }

        /// <summary>
        /// Picks the first unlocked RegularLevelData in the current world, or in the first unlocked
        /// LevelWorld in order when the current world is not a level world.
        /// </summary>
        private RegularLevelData GetEligibleLevel()
        {
            var world = WorldManager.CurrentWorld as LevelWorld;

            // The "as" cast yields null for a non-level world, which triggers this fallback.
            if (!world)
                world = WorldManager.OrderedWorlds.FindFirstOrDefault((w) => w is LevelWorld && w.IsUnlocked) as LevelWorld;

            return world.LevelDataList.FindFirstOrDefault((l) => l is RegularLevelData && l.IsUnlocked) as RegularLevelData;
        }
    }
}
