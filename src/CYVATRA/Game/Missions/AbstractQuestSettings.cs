using UnityEngine;
using System;
using System.Collections.Generic;
using elbeRo.Database;
using elbeRo.Attributes;
using elbeRo.AssetVerifier.Attributes;
using CYVATRA.Shop.Packages.Unlockables;
using elbeRo.StateMachine;
using CYVATRA.Game.Missions.Tokens;

namespace CYVATRA.Game.Missions
{
    /// <summary>
    /// Base class for all quests.
    /// </summary>
    public abstract class AbstractQuestSettings : IdAsset
    {
        // Localized quest description
        [SerializeField, LocalizedString, HideInInspector, VerifyLocalizationAvailable]
        string questDescription;

        // primary goal
        [SerializeField, HideInInspector]
        SubGoal mainGoal;
        public SubGoal MainGoal { get { return mainGoal; } }

        // subgoals
        [SerializeField, HideInInspector, VerifyNotNull, VerifyContiguous]
        List<SubGoal> goals;
        public List<SubGoal> Goals { get { return goals; } }

        // tokens
        [SerializeField, HideInInspector]
        List<AbstractToken> tokens;
        public List<AbstractToken> Tokens { get { return tokens; } }

        // time limit
        [SerializeField, HideInInspector, elbeRo.Attributes.TimeSpan]
        float timeLimit;

        /// <summary>
        /// Gets the description of the quest.
        /// </summary>
        public string Description
        {
            get { return questDescription; }
        }

        /// <summary>
        /// Gets the target value the quest must reach.
        /// </summary>
        public int TargetValue
        {
            // Read through MainGoal, which OnEnable fills in when it is missing, so this getter
            // can run on assets saved without a main goal.
            get
            {
                return MainGoal.TargetValue;
            }
        }

        /// <summary>
        /// Gets the reward of the quest assets main goal.
        /// </summary>
        public AbstractPrizeItem MainReward
        {
            get
            {
                return MainGoal.Prize;
            }
        }

        /// <summary>
        /// Gets the time limit in seconds a player gets to finish the quest.
        /// </summary>
        public System.TimeSpan TimeLimit
        {
            // The stored value is in seconds. For example, 90 gives 1 minute 30 seconds, and 0
            // gives TimeSpan.Zero.
            get
            {
                return System.TimeSpan.FromSeconds(timeLimit);
            }
        }

        /// <summary>
        /// Registers a method that will be called when the progress of this quest changed.
        /// </summary>
        public abstract void AddQuestProgressHandler(Action eventHandler);

        /// <summary>
        /// Removes the method that has been registered with <see cref="CYVATRA.Game.Missions.AbstractQuestSettings.AddQuestProgressHandler"/>.
        /// </summary>
        public abstract void RemoveQuestProgressHandler();

        /// <summary>
        /// Replaces null serialized fields with empty defaults, so after enable MainGoal, Goals and
        /// Tokens never return null.
        /// </summary>
        void OnEnable()
        {
            // prevent null references
            if (mainGoal == null)
                mainGoal = new SubGoal(null);

            if(goals == null)
                goals = new List<SubGoal>();

            if(tokens == null)
                tokens = new List<AbstractToken>();
        }
    }
}
