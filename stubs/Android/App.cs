// Stand-in for Android (not the real platform): activities, the application context and alert dialogs.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public string Theme { get; set; }
        public string Label { get; set; }
    }

    public class Application : Context
    {
        public static Context Context { get; internal set; }
    }

    public class Activity : Context
    {
        public Intent Intent { get; internal set; }

        public bool IsFinishing { get; private set; }

        public Window Window { get; } = new Window();

        /// <summary>
        /// No view takes focus in the stand-in.
        /// </summary>
        public View CurrentFocus => null;

        internal View ContentView { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        internal void PerformCreate()
        {
            // Always passes null here, while Android passes the saved state when it recreates an
            // activity.
            OnCreate(null);
        }

        internal void PerformResume()
        {
            OnResume();
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public void SetContentView(int layoutResId)
        {
            ContentView = LayoutInflater.From(this).Inflate(layoutResId, null, false);
        }

        public View FindViewById(int id)
        {
            return ContentView?.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        public void Finish()
        {
            IsFinishing = true;
            // Only sets IsFinishing and posts a removal; unlike Android, no pause, stop or destroy
            // callback runs.
            Device.Current.Post(() => Device.Current.Remove(this));
        }

        public void RunOnUiThread(Action action)
        {
            Device.Current.RunOnUiThread(action);
        }

        /// <summary>
        /// Granted for what the manifest declares, unless the device's user denies it. The system
        /// dialog covers the activity, so it resumes after the answer, as on a phone.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var results = permissions.Select(m => Device.Current.CheckPermission(m)).ToArray();
            Device.Current.Post(() =>
            {
                OnRequestPermissionsResult(requestCode, permissions, results);
                PerformResume();
            });
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }

    public class AlertDialog
    {
        readonly Context _context;
        readonly Dictionary<DialogButtonType, Button> _buttons = new Dictionary<DialogButtonType, Button>();

        public string Title { get; private set; }
        public string Message { get; private set; }
        public bool Cancelable { get; private set; } = true;
        internal Context Owner => _context;
        internal IEnumerable<Button> Buttons => _buttons.Values.Where(m => m.Visibility == ViewStates.Visible);

        AlertDialog(Context context)
        {
            _context = context;
            foreach (DialogButtonType type in Enum.GetValues(typeof(DialogButtonType)))
            {
                _buttons[type] = new Button(context) { Visibility = ViewStates.Gone };
            }
        }

        public void Show()
        {
            Device.Current.Dialogs.Add(this);
        }

        public Button GetButton(int whichButton)
        {
            // An unset button comes back as a hidden button in this stub, while Android returns
            // null for a button the dialog lacks.
            return _buttons[(DialogButtonType)whichButton];
        }

        public void Dismiss()
        {
            Device.Current.Dialogs.Remove(this);
        }

        public class Builder
        {
            readonly AlertDialog _dialog;

            public Builder(Context context)
            {
                _dialog = new AlertDialog(context);
            }

            public Builder SetCancelable(bool cancelable)
            {
                _dialog.Cancelable = cancelable;
                return this;
            }

            public Builder SetMessage(string message)
            {
                _dialog.Message = message;
                return this;
            }

            public Builder SetTitle(string title)
            {
                _dialog.Title = title;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return SetButton(DialogButtonType.Positive, text, handler);
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return SetButton(DialogButtonType.Negative, text, handler);
            }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return SetButton(DialogButtonType.Neutral, text, handler);
            }

            /// <summary>
            /// A tap runs the handler and then dismisses, as Android does for builder buttons.
            /// </summary>
            Builder SetButton(DialogButtonType type, string text, EventHandler<DialogClickEventArgs> handler)
            {
                var button = _dialog._buttons[type];
                button.Text = text;
                button.Visibility = ViewStates.Visible;
                button.Click += (sender, args) =>
                {
                    handler?.Invoke(_dialog, new DialogClickEventArgs());
                    _dialog.Dismiss();
                };
                return this;
            }

            public AlertDialog Create()
            {
                // Returns the same dialog on every call in this stub, while Android builds a new
                // one each time.
                return _dialog;
            }
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Android.App.Activity
    {
    }
}
