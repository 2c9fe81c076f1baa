using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ECDS2017.Tests
{
    /// Each test starts on a fresh engine with an empty save folder.
    public abstract class EngineTest : IDisposable
    {
        protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "ecds2017-tests", Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("ECDS2017_DATA", DataFolder);
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            if (Directory.Exists(DataFolder))
            {
                Directory.Delete(DataFolder, true);
            }
        }
    }
}
