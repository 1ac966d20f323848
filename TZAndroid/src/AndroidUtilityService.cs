/*
 * Preferences live in one private SharedPreferences file, and package and device facts come from
 * the application context. Dialogs run on the UI thread of whatever activity HatfContext holds at
 * the moment of the call; BaseActivity rebinds that context on each resume. Navigation starts the
 * target as a new task on a cleared stack. The initializer binds one shared instance into the
 * service container and adds nothing to user containers.
 */
using System;
using Android.App;
using Android.Content;
using Android.Provider;
using HatfMobile;
using HatfShared;

namespace TZAndroid
{
    /// <summary>
    /// Android side of IUtilityService: preferences, package and device facts, and dialogs and
    /// navigation on the activity held in HatfContext.
    /// </summary>
    public class AndroidUtilityService : IUtilityService
    {
        private static Context AppContext => Application.Context;

        private static ISharedPreferences Prefs => AppContext.GetSharedPreferences(Constants.PREF_NAME, FileCreationMode.Private);

        private static Activity CurrentActivity => (Activity)HM.Container.Resolve<HatfContext>().Context;

        public object GetSharedPreference(string key, object defaultValue)
        {
            // The stored kind follows the default's runtime type: int and bool read as such, and
            // anything else, a long or null included, reads as a string. A key must be read with
            // the kind it was written with, since Android throws on a mismatch, so default 0 on a
            // key holding text fails.
            switch (defaultValue)
            {
                case int number:
                    return Prefs.GetInt(key, number);
                case bool flag:
                    return Prefs.GetBoolean(key, flag);
                default:
                    return Prefs.GetString(key, defaultValue?.ToString());
            }
        }

        public void PutSharedPreference(string key, object value)
        {
            var editor = Prefs.Edit();
            switch (value)
            {
                case int number:
                    editor.PutInt(key, number);
                    break;
                case bool flag:
                    editor.PutBoolean(key, flag);
                    break;
                default:
                    // A null value goes in as a null string, which Android treats as removing the
                    // key.
                    editor.PutString(key, value?.ToString());
                    break;
            }
            // Apply updates the in-memory values at once and writes the file in the background.
            editor.Apply();
        }

        public string GetString(string key, string defaultValue = null)
        {
            return Prefs.GetString(key, defaultValue);
        }

        public int GetAppVersionCode()
        {
            // LongVersionCode keeps the major version in its upper 32 bits; the cast to int keeps
            // only the lower 32, the plain version code.
            return (int)AppContext.PackageManager.GetPackageInfo(AppContext.PackageName, 0).LongVersionCode;
        }

        public string GetAppVersionName()
        {
            return AppContext.PackageManager.GetPackageInfo(AppContext.PackageName, 0).VersionName;
        }

        public string GetDeviceId()
        {
            return Settings.Secure.GetString(AppContext.ContentResolver, Settings.Secure.AndroidId);
        }

        public string GetAppPackageName()
        {
            return AppContext.PackageName;
        }

        public void AlertBox(string message, string title = null, string neutralButton = null, Action<object> neutralButtonClicked = null, string positiveButton = null, Action<object> positiveButtonClicked = null,
            string negativeButton = null, Action<object> negativeButtonClicked = null)
        {
            // The dialog is built inside the UI-thread callback, so callers on worker threads,
            // such as the login task, can use it directly.
            RunInvokeRequired((_) => Utils.AlertBox(CurrentActivity, message, title, neutralButton, neutralButtonClicked, positiveButton, positiveButtonClicked, negativeButton, negativeButtonClicked));
        }

        public void RunInvokeRequired(Action<object> function, object parameters = null)
        {
            // The activity is resolved when this is called, not when the action runs.
            CurrentActivity.RunOnUiThread(() => function(parameters));
        }

        /// <summary>
        /// The splash, started on a cleared stack with EXIT set, finishes at once and so closes the app.
        /// </summary>
        public void ExitApplication()
        {
            StartOnClearedStack(typeof(SplashActivity), true);
        }

        public void MoveToLogin(object context = null)
        {
            StartOnClearedStack(typeof(LoginActivity));
        }

        public void MoveToMain(object context = null)
        {
            StartOnClearedStack(typeof(MainActivity));
        }

        private static void StartOnClearedStack(Type activity, bool exit = false)
        {
            // NewTask is needed to start an activity from the application context. ClearTask
            // finishes every activity in that task, so Back does not return to the screen that
            // asked.
            var intent = new Intent(AppContext, activity).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            if (exit)
            {
                intent.PutExtra(Constants.Keys.EXIT, true);
            }
            AppContext.StartActivity(intent);
        }
    }

    public class TZAndroidDiBindingInitializer : IDIBindingInitializer
    {
        public void InitializeServiceContainer(DIContainer container)
        {
            container.BindInstance<IUtilityService>(new AndroidUtilityService());
        }

        public void InitializeUserContainer(DIContainer container)
        {
        }
    }
}
