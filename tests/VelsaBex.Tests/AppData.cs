using System;
using System.IO;
using System.Runtime.CompilerServices;
using Windows.Storage;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VelsaBex.Tests
{
    /// <summary>Keeps the tests' app data in a folder of their own, emptied before each test.</summary>
    public abstract class AppData
    {
        [ModuleInitializer]
        internal static void UseOwnFolder()
        {
            Environment.SetEnvironmentVariable("VELSABEX_APPDATA", Path.Combine(Path.GetTempPath(), "VelsaBex.Tests." + Environment.ProcessId));
        }

        protected AppData()
        {
            ApplicationData.Current.ClearAsync().Wait();
        }
    }
}
