using System;
using System.IO;
using System.Runtime.CompilerServices;
using HatfShared;
using TZMobile;
using Xunit;

namespace TZ.Tests
{
    /// <summary>
    /// The app keeps its database and preferences under a temporary HOME, set before anything runs.
    /// </summary>
    static class TestHome
    {
        [ModuleInitializer]
        internal static void Set()
        {
            var home = Path.Combine(Path.GetTempPath(), "tz-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
        }
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }

    public class AppFixture
    {
        public AppFixture()
        {
            TZProgram.Initialize(HatfEnv.Android).Wait();
        }
    }
}
