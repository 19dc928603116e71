/*
 * One achievement: platform and report ids, settable progress and pending-report flag, title and
 * description texts, and Reset.
 */
namespace elbeRo.Platform.Social.Achievements
{
    public interface IAchievement
    {
        string AchievementsId { get; }
        string AchievementsReportId { get; }

        bool IsReportPending { get; set; }
        float Progress { get; set; }

        string Title { get; }
        string Description { get; }

        void Reset();
    }
}
