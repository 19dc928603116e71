using System.Collections.Generic;
using elbeRo.Database;

namespace CYVATRA.Level {
    /// <summary>
    ///     LevelDatabase is a database for storage <seealso cref="AbstractLevelData" />
    /// </summary>
    public class LevelDatabase : AbstractGenericObjectDatabase<AbstractLevelData> {
        /// <summary>
        ///     This function is used to grab an <see cref="AbstractLevelData" /> object using the levelId
        /// </summary>
        /// <param name="levelId">levelId to find</param>
        /// <returns>return object of find. If not found it will return null</returns>
        public static T GetLevel<T>(int levelId) where T : AbstractLevelData {
            // Looks for a database of exact type T. GetAllLevel asks for the AbstractLevelData
            // database instead.
            AbstractGenericObjectDatabase<T> levelDatabase;
            // Returns null if no such database is registered or no level has the id.
            if (RuntimeDatabaseManager.TryGetDatabase(out levelDatabase))
                return levelDatabase.FindFirst(level => (level as T).LevelId == levelId) as T;
            return null;
        }

        /// <summary>
        ///     This function is used to grab all <see cref="AbstractLevelData" /> avalable
        /// </summary>
        /// <returns>
        ///     return all <see cref="AbstractLevelData" /> avalable.
        ///     If doesn't have any avalable this will return empty.
        ///     Also, this function will not return empty object level
        /// </returns>
        public static List<T> GetAllLevel<T>() where T : AbstractLevelData {
            AbstractGenericObjectDatabase<AbstractLevelData> levelDatabase;
            if (RuntimeDatabaseManager.TryGetDatabase(out levelDatabase))
                return levelDatabase.FindAll(level => level is T).ConvertAll(level => level as T);
            // Without a database, this returns a new empty list rather than null.
            return new List<T>();
        }

        /// <summary>
        ///     This function is used to find level using predicate
        /// </summary>
        /// <param name="predicate">condition of level to find</param>
        /// <returns>return object of find. If not found it will return null</returns>
        public static T FindLevel<T>(System.Predicate<T> predicate) where T : AbstractLevelData {
            AbstractGenericObjectDatabase<T> levelDatabase;
            if (RuntimeDatabaseManager.TryGetDatabase(out levelDatabase))
                return levelDatabase.FindFirst(level => predicate(level as T)) as T;
            return null;
        }

        /// <summary>
        ///     This function is used to find all levels match predicate
        /// </summary>
        /// <param name="predicate">condition of levels to find</param>
        public static List<T> FindAllLevel<T>(System.Predicate<T> predicate) where T : AbstractLevelData {
            AbstractGenericObjectDatabase<T> levelDatabase;
            if (RuntimeDatabaseManager.TryGetDatabase(out levelDatabase))
                return levelDatabase.FindAll(level => predicate(level as T)).ConvertAll(i => (T) i);
            return new List<T>();
        }
    }
}
