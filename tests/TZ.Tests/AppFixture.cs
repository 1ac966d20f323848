using System;
using System.IO;
using System.Runtime.CompilerServices;
using Android;
using Android.Content;
using TZAndroid;
using TZServer;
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
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
        }
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }

    /// <summary>
    /// The app starts once per process, as on a phone: the first launch initialises it.
    /// </summary>
    public class AppFixture
    {
        public AppFixture()
        {
            using (App.Server())
            {
                App.OpenLogin();
            }
        }
    }

    static class App
    {
        public static readonly StringWriter ServerLog = new StringWriter();

        /// <summary>
        /// The server stand-in on the app's BaseUrl with its data.json, changed as the test needs.
        /// </summary>
        public static IDisposable Server(Action<ServerData> change = null)
        {
            var data = ServerData.Load(Path.Combine(AppContext.BaseDirectory, "data.json"));
            change?.Invoke(data);
            return new RunningServer(TZServer.Server.Start("http://127.0.0.1:5080", data, ServerLog));
        }

        /// <summary>
        /// Launches the app; unless kept, the preferences of earlier launches are gone first.
        /// </summary>
        public static Device Launch(bool keepPrefs = false, Intent intent = null, params string[] deniedPermissions)
        {
            var data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "com.tz.android", "shared_prefs");
            if (!keepPrefs && Directory.Exists(data)) Directory.Delete(data, true);
            return Device.Launch(typeof(SplashActivity).Assembly, intent, deniedPermissions);
        }

        /// <summary>
        /// A fresh launch with no stored token, which lands on Login.
        /// </summary>
        public static Device OpenLogin()
        {
            var device = Launch();
            Assert.True(device.On<LoginActivity>());
            return device;
        }

        public static bool Shows(this Device device, string text)
        {
            return device.WaitFor(() => device.Screen(false).Contains(text));
        }

        public static bool On<T>(this Device device)
        {
            return device.WaitFor(() => device.CurrentActivity is T && device.CurrentActivity.GetType() == typeof(T));
        }

        class RunningServer : IDisposable
        {
            readonly Microsoft.AspNetCore.Builder.WebApplication _app;

            public RunningServer(Microsoft.AspNetCore.Builder.WebApplication app)
            {
                _app = app;
            }

            public void Dispose()
            {
                _app.StopAsync().Wait();
                _app.DisposeAsync().AsTask().Wait();
            }
        }
    }
}
