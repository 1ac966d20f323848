// Stand-in for Android (not the real platform): contexts, intents and shared preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Android.Content.PM;
using Android.Telephony;
using Android.Views.InputMethods;

namespace Android.Content
{
    public abstract class Context
    {
        public const string InputMethodService = "input_method";
        public const string TelephonyService = "phone";

        public string PackageName => Device.Current.Package;

        public PackageManager PackageManager { get; } = new PackageManager();

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public object GetSystemService(string name)
        {
            return name == InputMethodService ? new InputMethodManager() : name == TelephonyService ? new TelephonyManager() : null;
        }

        public string GetString(int resId)
        {
            return Device.Current.Value("string", resId);
        }

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return new SharedPreferences(Path.Combine(Device.Current.DataDir, "shared_prefs", name + ".json"));
        }

        /// <summary>
        /// Like Android, the activity starts after the current UI work; an ActionView intent is
        /// recorded as opened.
        /// </summary>
        public void StartActivity(Intent intent)
        {
            Device.Current.StartActivity(intent);
        }
    }

    public class ContentResolver
    {
    }

    public enum FileCreationMode
    {
        Private
    }

    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2,
        Neutral = -3
    }

    public class DialogClickEventArgs : EventArgs
    {
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTask = 0x8000,
        NewTask = 0x10000000
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Type Component { get; }
        public string Action { get; }
        public Net.Uri Data { get; }
        public ActivityFlags Flags { get; private set; }

        public Intent(Context context, Type type)
        {
            Component = type;
        }

        public Intent(string action, Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent PutExtra(string name, string value)
        {
            _extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            _extras[name] = value;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public string GetStringExtra(string name)
        {
            return _extras.TryGetValue(name, out var value) ? value as string : null;
        }

        public bool GetBooleanExtra(string name, bool defaultValue)
        {
            return _extras.TryGetValue(name, out var value) && value is bool b ? b : defaultValue;
        }
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defaultValue);
        int GetInt(string key, int defaultValue);
        bool GetBoolean(string key, bool defaultValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        void Apply();
    }

    /// <summary>
    /// One JSON file per preferences name, so values outlive the process as on a phone.
    /// </summary>
    class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        static readonly object FileLock = new object();
        readonly string _path;
        readonly Dictionary<string, string> _pending = new Dictionary<string, string>();

        public SharedPreferences(string path)
        {
            _path = path;
        }

        Dictionary<string, string> Read()
        {
            lock (FileLock)
            {
                return File.Exists(_path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_path)) : new Dictionary<string, string>();
            }
        }

        public string GetString(string key, string defaultValue)
        {
            return Read().TryGetValue(key, out var value) ? value : defaultValue;
        }

        public int GetInt(string key, int defaultValue)
        {
            // Every value is kept as text, so reading a non-numeric string here throws
            // FormatException, whereas Android throws ClassCastException when the stored value is
            // not an int.
            return Read().TryGetValue(key, out var value) ? int.Parse(value) : defaultValue;
        }

        public bool GetBoolean(string key, bool defaultValue)
        {
            return Read().TryGetValue(key, out var value) ? bool.Parse(value) : defaultValue;
        }

        public ISharedPreferencesEditor Edit()
        {
            return new SharedPreferences(_path);
        }

        public ISharedPreferencesEditor PutString(string key, string value)
        {
            // A null value is stored as null, so a later GetString returns null rather than its
            // default; on Android, putString with null removes the key.
            _pending[key] = value;
            return this;
        }

        public ISharedPreferencesEditor PutInt(string key, int value)
        {
            return PutString(key, value.ToString());
        }

        public ISharedPreferencesEditor PutBoolean(string key, bool value)
        {
            return PutString(key, value.ToString());
        }

        public void Apply()
        {
            // Writes the file at once on the calling thread, unlike Android, whose apply updates
            // memory at once and writes to disk in the background.
            lock (FileLock)
            {
                var values = Read();
                foreach (var entry in _pending)
                {
                    values[entry.Key] = entry.Value;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(_path));
                File.WriteAllText(_path, JsonSerializer.Serialize(values));
            }
        }
    }
}
