using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Base of every test: a fresh engine, an empty save folder, and the log's errors collected
    /// so that a test can check that nothing went wrong.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly List<string> Errors = new List<string>();
        private readonly string dataPath;

        protected GameTest()
        {
            dataPath = Path.Combine(Path.GetTempPath(), "cyvatra-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
            Debug.Output = TextWriter.Null;
            Engine.Reset();
            Application.logMessageReceived += (condition, stackTrace, type) =>
            {
                if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert) Errors.Add(condition);
            };
        }

        public void Dispose()
        {
            Engine.Reset();
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        }
    }
}
