// Stand-in for the level-sharing server (the game's Parse backend): each shared level is a file in
// a folder of this machine ($CYVATRA_LEVEL_SERVER, else LevelServer/ under the persistent data
// path), holding the server's object id, its creation time, text fields, counters and the level's
// bytes. It answers queries, adds to counters, and fails every request while not Available.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace LevelServer
{
    /// <summary>One stored object.</summary>
    public sealed class LevelRecord
    {
        public string ObjectId { get; set; }
        public long CreatedAt { get; set; }
        public Dictionary<string, string> Fields { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, int> Counters { get; set; } = new Dictionary<string, int>();
        public byte[] Data { get; set; }
    }

    public static class LevelStore
    {
        /// <summary>False: the server cannot be reached, every request throws.</summary>
        public static bool Available = true;

        public static string Folder
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("CYVATRA_LEVEL_SERVER");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Application.persistentDataPath, "LevelServer");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Stores a new object and gives it its id.</summary>
        public static LevelRecord Create(Dictionary<string, string> fields, Dictionary<string, int> counters, byte[] data)
        {
            Check();
            var record = new LevelRecord
            {
                ObjectId = Guid.NewGuid().ToString("N").Substring(0, 10),
                CreatedAt = DateTime.UtcNow.Ticks,
                Fields = new Dictionary<string, string>(fields),
                Counters = new Dictionary<string, int>(counters),
                Data = data
            };
            Write(record);
            return record;
        }

        /// <summary>The objects that match, ordered by a counter (or the creation time when
        /// orderBy is null), the highest first, at most limit of them.</summary>
        public static List<LevelRecord> Find(Func<LevelRecord, bool> where, string orderBy, int limit)
        {
            Check();
            return Directory.GetFiles(Folder, "*.json").Select(Read).Where(where)
                .OrderByDescending(r => orderBy == null ? r.CreatedAt : r.Counters.TryGetValue(orderBy, out int v) ? v : 0)
                .ThenByDescending(r => r.CreatedAt)
                .Take(limit).ToList();
        }

        /// <summary>Adds the amounts to the object's counters; false when there is no such object.</summary>
        public static bool Increment(string objectId, Dictionary<string, int> amounts)
        {
            Check();
            string path = Path.Combine(Folder, objectId + ".json");
            if (string.IsNullOrEmpty(objectId) || !File.Exists(path)) return false;
            LevelRecord record = Read(path);
            foreach (var pair in amounts)
            {
                record.Counters.TryGetValue(pair.Key, out int value);
                record.Counters[pair.Key] = value + pair.Value;
            }
            Write(record);
            return true;
        }

        private static void Check()
        {
            if (!Available) throw new IOException("level server unreachable");
        }

        private static LevelRecord Read(string path)
        {
            return JsonSerializer.Deserialize<LevelRecord>(File.ReadAllText(path));
        }

        private static void Write(LevelRecord record)
        {
            File.WriteAllText(Path.Combine(Folder, record.ObjectId + ".json"), JsonSerializer.Serialize(record));
        }
    }
}
