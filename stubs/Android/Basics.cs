// Stand-in for Android (not the real platform): small value types, constants and helpers the app calls.
using System;
using System.Collections.Generic;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessWifiState = "android.permission.ACCESS_WIFI_STATE";
            public const string AccessNetworkState = "android.permission.ACCESS_NETWORK_STATE";
            public const string Internet = "android.permission.INTERNET";
        }
    }

    public static class Resource
    {
        public static class Layout
        {
            public const int SimpleSpinnerDropDownItem = 17367049;
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter)]
    public class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    public class PackageInfo
    {
        public string VersionName { get; internal set; }
        public long LongVersionCode { get; internal set; }
    }

    public class PackageManager
    {
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            // Ignores packageName and flags and always describes this app, unlike Android, whose
            // GetPackageInfo throws PackageManager.NameNotFoundException for a package that is not
            // installed.
            var device = Device.Current;
            return new PackageInfo { VersionName = device.VersionName, LongVersionCode = device.VersionCode };
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public class Handler
    {
    }

    public static class Build
    {
        public static string Brand => "standin";
        public static string Manufacturer => "Stand-in";

        public static class VERSION
        {
            /// <summary>
            /// Gives the host operating system's version string, unlike Android, where
            /// Build.VERSION.Release is the Android release the phone runs.
            /// </summary>
            public static string Release => Environment.OSVersion.VersionString;
        }
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static void Debug(string tag, string message)
        {
            // Writes to the process's standard error instead of logcat, and returns nothing,
            // unlike Android's Log.Debug, which returns an int.
            Console.Error.WriteLine($"D/{tag}: {message}");
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string _text;

        Uri(string text)
        {
            _text = text;
        }

        public static Uri Parse(string text)
        {
            return new Uri(text);
        }

        public override string ToString()
        {
            return _text;
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            public static string GetString(Content.ContentResolver resolver, string name)
            {
                return name == AndroidId ? Device.Current.DeviceId : null;
            }
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public static Color Argb(int alpha, int red, int green, int blue)
        {
            return new Color(alpha << 24 | red << 16 | green << 8 | blue);
        }
    }

    public static class PorterDuff
    {
        public enum Mode
        {
            SrcIn,
            SrcAtop
        }
    }
}

namespace Android.Graphics.Drawables
{
    /// <summary>
    /// Nothing is drawn, so a colour filter changes nothing that shows.
    /// </summary>
    public class Drawable
    {
        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
        }

        public void ClearColorFilter()
        {
        }
    }
}

namespace Android.Telephony
{
    /// <summary>
    /// The app holds no phone permission, so the reads are refused as on a phone.
    /// </summary>
    public class TelephonyManager
    {
        public string DeviceSoftwareVersion => throw new UnauthorizedAccessException("READ_PHONE_STATE not granted");
        public string DeviceId => throw new UnauthorizedAccessException("READ_PHONE_STATE not granted");
    }
}

namespace Android.Views.InputMethods
{
    public class InputMethodManager
    {
        public bool HideSoftInputFromWindow(object windowToken, int flags)
        {
            return windowToken != null;
        }
    }
}

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public IEnumerable<char> Text { get; }

        public TextChangedEventArgs(IEnumerable<char> text)
        {
            Text = text;
        }
    }
}
