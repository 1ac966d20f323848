/*
 * Sign-in checks that neither field is blank, then calls LoginHttpRequest on a worker thread and
 * either moves to the main screen or shows the error in an alert. The guest path stores the
 * configured guest access token and binds a guest user without a server call. Both paths end on
 * the main screen on a cleared stack.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Widget;
using HatfMobile;
using HatfShared;
using TZMobile;
using TZShared;

namespace TZAndroid
{
    [Activity(Theme = "@style/NoActionBar")]
    public class LoginActivity : BaseActivity
    {
        EditText etUserName;
        EditText etPassword;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_login);

            etUserName = FindViewById<EditText>(Resource.Id.etUserName);
            etPassword = FindViewById<EditText>(Resource.Id.etPassword);
            var btnLogin = FindViewById<Button>(Resource.Id.btnLogin);
            var btnContinueAsGuest = FindViewById<Button>(Resource.Id.btnContinueAsGuest);
            Utils.ButtonEffect(btnLogin);
            Utils.ButtonEffect(btnContinueAsGuest);
            btnLogin.Click += BtnLogin_Click;
            btnContinueAsGuest.Click += BtnContinueAsGuest_Click;
        }

        private void BtnLogin_Click(object sender, EventArgs e)
        {
            // Read on the UI thread before the worker starts. Neither value is trimmed, so spaces
            // around the user name are sent as typed.
            string userName = etUserName.Text;
            string password = etPassword.Text;
            // A value of only spaces counts as blank and stops with a toast.
            if (string.IsNullOrWhiteSpace(userName))
            {
                NotificationUtils.UserToast(this, Constants.Messages.USERNAME_REQUIRED);
                return;
            }
            if (string.IsNullOrWhiteSpace(password))
            {
                NotificationUtils.UserToast(this, Constants.Messages.PASSWORD_REQUIRED);
                return;
            }

            // LoginHttpRequest stores both tokens and binds the user; its failures come here.
            Task.Run(async () =>
            {
                try
                {
                    await HM.Container.Resolve<LoginHttpRequest>().Send(userName, password);
                    // Reached only when Send did not throw; MoveToMain clears the stack, so this
                    // screen closes.
                    HM.Container.Resolve<IUtilityService>().MoveToMain(this);
                }
                catch (Exception ex)
                {
                    // Any failure, a network error or timeout included, shows its exception text
                    // with one OK button. AlertBox switches to the UI thread itself.
                    HM.Container.Resolve<IUtilityService>().AlertBox(ex.Message, "Error", "OK");
                }
            });
        }

        /// <summary>
        /// Stores the guest token and binds a guest user, as the splash does for a stored guest token.
        /// </summary>
        private void BtnContinueAsGuest_Click(object sender, EventArgs e)
        {
            HM.Container.Resolve<TZMPrefs>().SetAccessToken(HConfigManager.Get<AuthConfig>().GuestDefaultAccessToken);
            // Only UserType is set, so Name and the other fields stay null; a guest opening the
            // stock report sends a null party name.
            HM.Container.BindInstance(new UserInformationVO { UserType = UserType.Guest });
            HM.Container.Resolve<IUtilityService>().MoveToMain(this);
        }
    }
}
