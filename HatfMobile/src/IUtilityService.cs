/*
 * Platform services the shared code calls into: stored preferences, string resources, app and
 * device identity, alert dialogs, running an action with parameters, and navigation to login or
 * main or exiting the app. An implementation is injected into HatfHttpRequestBase through its
 * Dependency field.
 */
using System;

namespace HatfMobile
{
    public interface IUtilityService
    {
        object GetSharedPreference(string key, object defaultValue);

        void PutSharedPreference(string key, object value);

        string GetString(string key, string defaultValue = null);

        int GetAppVersionCode();

        string GetAppVersionName();

        string GetDeviceId();

        string GetAppPackageName();

        void AlertBox(string message, string title = null, string neutralButton = null, Action<object> neutralButtonClicked = null, string positiveButton = null, Action<object> positiveButtonClicked = null,
            string negativeButton = null, Action<object> negativeButtonClicked = null);

        void RunInvokeRequired(Action<object> function, object parameters = null);

        void ExitApplication();

        void MoveToLogin(object context = null);

        void MoveToMain(object context = null);
    }
}
