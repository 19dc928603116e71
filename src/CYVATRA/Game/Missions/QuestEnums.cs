/*
 * Quest state, plus flag results of reporting progress: Reported | GoalFinished is 3, and None is
 * 0.
 */
using System;

namespace CYVATRA.Game.Missions
{
    public enum QuestState
    {
        NoQuest,
        InProgress,
        Successful,
        Failed
    }

    [Flags]
    public enum ReportProgressResult
    {
        None,
        Reported = 1 << 0,
        GoalFinished = 1 << 1
    }
}
