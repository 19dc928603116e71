/*
 * Pooled challenge naming one achievement; returning it to the pool clears that id.
 */
using elbeRo.Pooling;

namespace elbeRo.Platform.Social
{
    public class AchievementChallenge : IChallenge, IPoolObject
    {
        public string AchievementId { get; set; }

        public void OnReturnedToPool()
        {
            AchievementId = null;
        }
    }
}
