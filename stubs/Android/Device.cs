// Stand-in for an Android phone (not the real platform): it reads the app's manifest and resources,
// runs one UI thread with a queue and a back stack of activities, and lets a host or a test act as
// the user (tap, type, select, menu, refresh, dialog buttons, back) and read the screen as text.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;

namespace Android
{
    public class Device
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        readonly Thread _uiThread;
        readonly Type _resource;
        readonly string _resDir;
        readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        readonly HashSet<string> _declaredPermissions;
        int _toastsShown;
        bool _launched;

        public static Device Current { get; private set; }

        public string Package { get; }
        public int VersionCode { get; }
        public string VersionName { get; }
        public string DataDir { get; }

        /// <summary>
        /// Permissions the user refuses in the system dialog.
        /// </summary>
        readonly HashSet<string> _deniedPermissions = new HashSet<string>();

        public List<Activity> BackStack { get; } = new List<Activity>();
        public List<AlertDialog> Dialogs { get; } = new List<AlertDialog>();
        public List<string> Toasts { get; } = new List<string>();
        public List<string> OpenedUris { get; } = new List<string>();

        public Activity CurrentActivity => BackStack.LastOrDefault();
        public AlertDialog Dialog => Dialogs.LastOrDefault(m => BackStack.Contains(m.Owner));
        public bool Closed => _launched && BackStack.Count == 0;

        Device(Assembly app)
        {
            var dir = Path.GetDirectoryName(app.Location);
            _resDir = Path.Combine(dir, "Resources");
            _resource = app.GetTypes().First(m => m.Name == "Resource" && m.GetNestedTypes().Length > 0);
            var manifest = XElement.Load(Path.Combine(dir, "Properties", "AndroidManifest.xml"));
            Package = (string)manifest.Attribute("package");
            VersionCode = int.Parse(Attribute(manifest, "versionCode"));
            VersionName = Attribute(manifest, "versionName");
            _declaredPermissions = manifest.Elements("uses-permission").Select(m => Attribute(m, "name")).ToHashSet();
            foreach (var value in Directory.GetFiles(Path.Combine(_resDir, "values"), "*.xml").SelectMany(m => XElement.Load(m).Elements()))
            {
                _values[value.Name.LocalName + "/" + (string)value.Attribute("name")] = value.Value;
            }
            DataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), Package);
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Documents"));
            _uiThread = new Thread(() =>
            {
                foreach (var action in _queue.GetConsumingEnumerable())
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        // The exception is only logged and the UI thread goes on, unlike Android,
                        // where an uncaught exception on the main thread crashes the app.
                        Console.Error.WriteLine("E/AndroidRuntime: " + e);
                    }
                }
            }) { IsBackground = true, Name = "main" };
            _uiThread.Start();
        }

        /// <summary>
        /// Starts the app: its MainLauncher activity, or the given intent; the user will refuse the
        /// denied permissions.
        /// </summary>
        public static Device Launch(Assembly app, Intent intent = null, params string[] deniedPermissions)
        {
            Current?._queue.CompleteAdding();
            Current = new Device(app);
            Current._deniedPermissions.UnionWith(deniedPermissions);
            Application.Context = new Application();
            var launcher = app.GetTypes().First(m => m.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Current.StartActivity(intent ?? new Intent(Application.Context, launcher));
            Current._launched = true;
            return Current;
        }

        public string DeviceId
        {
            get
            {
                var path = Path.Combine(DataDir, "android_id");
                if (!File.Exists(path))
                {
                    Directory.CreateDirectory(DataDir);
                    File.WriteAllText(path, Guid.NewGuid().ToString("N").Substring(0, 16));
                }
                return File.ReadAllText(path);
            }
        }

        public void Post(Action action)
        {
            _queue.Add(action);
        }

        public void RunOnUiThread(Action action)
        {
            if (Thread.CurrentThread == _uiThread) action();
            else Post(action);
        }

        /// <summary>
        /// Runs the action on the UI thread and waits for it; its exception comes back to the caller.
        /// </summary>
        public void Run(Action action)
        {
            if (Thread.CurrentThread == _uiThread)
            {
                action();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null) throw error;
        }

        public bool WaitFor(Func<bool> condition, int seconds = 15)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < end)
            {
                var met = false;
                Run(() => met = condition());
                if (met) return true;
                Thread.Sleep(50);
            }
            return false;
        }

        internal void StartActivity(Intent intent)
        {
            if (intent.Action == Intent.ActionView)
            {
                OpenedUris.Add(intent.Data.ToString());
                return;
            }
            Post(() =>
            {
                if (intent.Flags.HasFlag(ActivityFlags.NewTask | ActivityFlags.ClearTask)) BackStack.Clear();
                var activity = (Activity)Activator.CreateInstance(intent.Component);
                activity.Intent = intent;
                BackStack.Add(activity);
                // The activity that was on top gets no call here, unlike Android, which pauses and
                // stops it when a new activity comes to the front.
                activity.PerformCreate();
                if (!activity.IsFinishing) activity.PerformResume();
            });
        }

        internal void Remove(Activity activity)
        {
            var wasTop = activity == CurrentActivity;
            BackStack.Remove(activity);
            if (wasTop && CurrentActivity != null) CurrentActivity.PerformResume();
        }

        internal Permission CheckPermission(string permission)
        {
            return _declaredPermissions.Contains(permission) && !_deniedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;
        }

        internal static string Attribute(XElement element, string name)
        {
            return (string)element.Attribute(AndroidNs + name);
        }

        /// <summary>
        /// The id of a resource by kind ("id", "layout", "drawable"...) and name, from the app's Resource class.
        /// </summary>
        public int Id(string kind, string name)
        {
            var field = _resource.GetNestedType(char.ToUpper(kind[0]) + kind.Substring(1))?.GetField(name.Split('/').Last());
            return field == null ? throw new ArgumentException($"No {kind} resource named {name}") : (int)field.GetValue(null);
        }

        internal string Name(string kind, int id)
        {
            return _resource.GetNestedType(char.ToUpper(kind[0]) + kind.Substring(1))?.GetFields().FirstOrDefault(m => (int)m.GetValue(null) == id)?.Name;
        }

        internal string ResourceFile(string kind, int id)
        {
            return Path.Combine(_resDir, kind, Name(kind, id) + ".xml");
        }

        internal string Value(string kind, int id)
        {
            return _values[kind + "/" + Name(kind, id)];
        }

        internal string Text(string text)
        {
            return text.StartsWith("@string/") ? _values["string/" + text.Substring(8)] : text;
        }

        /// <summary>
        /// The view with the id name on the current screen, or in row N of its lists.
        /// </summary>
        public View Find(string idName, int? row = null)
        {
            var id = Id("id", idName);
            var root = CurrentActivity?.ContentView;
            if (row == null) return root?.FindViewById(id);
            foreach (var list in Descendants(root).OfType<RecyclerView>().Where(m => m.Rows.Count > row))
            {
                var item = list.Rows[row.Value];
                var view = list.Id == id ? item : item.FindViewById(id);
                if (view != null) return view;
            }
            return null;
        }

        static IEnumerable<View> Descendants(View view)
        {
            return view == null ? Enumerable.Empty<View>() : new[] { view }.Concat(view.Children.SelectMany(Descendants));
        }

        /// <summary>
        /// A tap, unless the window ignores touches (a progress bar is showing).
        /// </summary>
        public bool Tap(string idName, int? row = null)
        {
            var touchable = true;
            Run(() =>
            {
                touchable = !CurrentActivity.Window.Flags.HasFlag(WindowManagerFlags.NotTouchable);
                if (touchable) Find(idName, row).PerformTap();
            });
            return touchable;
        }

        public void Type(string idName, string text)
        {
            Run(() => ((EditText)Find(idName)).Text = text);
        }

        public void Select(string idName, int position)
        {
            Run(() => ((Spinner)Find(idName)).SetSelection(position));
        }

        public void Menu(string itemIdName)
        {
            Run(() => Descendants(CurrentActivity.ContentView).OfType<Toolbar>().First().PerformMenuItem(Id("id", itemIdName)));
        }

        public void Refresh(string idName)
        {
            Run(() => ((SwipeRefreshLayout)Find(idName)).PerformRefresh());
        }

        /// <summary>
        /// Taps the open dialog's button that carries the text.
        /// </summary>
        public void Press(string buttonText)
        {
            Run(() => Dialog.Buttons.First(m => m.Text.Equals(buttonText, StringComparison.OrdinalIgnoreCase)).PerformClick());
        }

        public void Back()
        {
            Run(() =>
            {
                if (Dialog != null) { if (Dialog.Cancelable) Dialog.Dismiss(); }
                else CurrentActivity?.OnBackPressed();
            });
        }

        /// <summary>
        /// The screen as text: the activity's views, the open dialog, toasts not yet marked seen, opened links.
        /// </summary>
        public string Screen(bool markToastsSeen = true)
        {
            var screen = new StringBuilder();
            Run(() =>
            {
                if (Closed) screen.AppendLine("(the app has closed)");
                else if (CurrentActivity != null)
                {
                    screen.AppendLine($"=== {CurrentActivity.GetType().Name} ===");
                    CurrentActivity.ContentView?.Dump(screen, "");
                }
                if (Dialog != null)
                {
                    screen.AppendLine($"--- dialog: {Dialog.Title} ---").AppendLine(Dialog.Message);
                    screen.AppendLine(string.Join(" ", Dialog.Buttons.Select(m => $"({m.Text})")));
                }
                foreach (var toast in Toasts.Skip(_toastsShown)) screen.AppendLine("toast: " + toast);
                if (markToastsSeen) _toastsShown = Toasts.Count;
                foreach (var uri in OpenedUris) screen.AppendLine("opened: " + uri);
            });
            return screen.ToString();
        }
    }
}
