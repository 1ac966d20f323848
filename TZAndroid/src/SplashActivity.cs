/*
 * Launcher activity that starts the app, checks permissions and app version, then moves on to
 * login or the main screen. OnCreate installs process-wide exception handlers, builds the splash
 * layout, blocks until program initialization finishes, then caches drawable ids and shows the
 * configured banner. Each OnResume starts a background permission check. The check polls
 * _permissionsRequestResponse, which CheckForPermissions and OnRequestPermissionsResult fill. When
 * every permission is granted it runs CheckForLatestVersion, and that passes control to
 * CheckForLogin. CheckForLogin opens login, binds a guest and opens MainActivity, or sends a
 * user-information request.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using System.Threading.Tasks;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using Android.Content.PM;
using HatfMobile;
using HatfShared;
using System.Collections.Generic;
using System.Linq;
using TZMobile;
using TZShared;
using Android.Graphics;
using Android.Content;
using Android.Views.InputMethods;
using Android.Content.Res;
using System.ComponentModel;
using Android.Net;
using Android.Runtime;

namespace TZAndroid
{
    [Activity(MainLauncher = true, Theme = "@style/NoActionBar")]

    public class SplashActivity : AppCompatActivity
    {
        ImageView ivSplashBanner;
        TextView tvCopyRight;
        /// <summary>
        /// The length of this array is also the number of answers the polling loop waits for in
        /// each pass.
        /// </summary>
        private readonly string[] _requiredPermissions = new string[]
        {
            Android.Manifest.Permission.AccessWifiState,
            Android.Manifest.Permission.AccessNetworkState,
            Android.Manifest.Permission.Internet
        };
        /// <summary>
        /// Holds one bool per required permission for the current pass. It gets true for each
        /// permission already granted, plus the grant results added by OnRequestPermissionsResult.
        /// CheckForPermissions replaces it with a new list at the start of each pass.
        /// </summary>
        List<bool> _permissionsRequestResponse = new List<bool>();
        /// <summary>
        /// Static, so every splash instance shares it. InitPermissionCheck resets it on each
        /// resume that starts a check, so such a resume starts a fresh retry budget.
        /// </summary>
        static int _permissionRetryCount = 0;
        /// <summary>
        /// The running background check; InitPermissionCheck reads its completion state to decide
        /// whether a resume starts a new one.
        /// </summary>
        Task _permissionCheck;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // An intent carrying EXIT as true finishes the splash before any handler,
            // initialization or view setup below runs.
            if (Intent.GetBooleanExtra(Constants.Keys.EXIT, false))
            {
                Finish();
                return;
            }

            // These are added with +=, so each OnCreate that gets past the exit check attaches
            // them again.
            AppDomain.CurrentDomain.UnhandledException += HM.OnUnhandledException;
            TaskScheduler.UnobservedTaskException += HM.OnUnobservedTaskException;

            // Must run before the banner line below, since it assigns ivSplashBanner.
            Init();

            // Blocks OnCreate until InitializeApplication's task has finished, so the
            // configuration reads below come after it.
            Task.Run(async () => await InitializeApplication()).Wait();
            ValidateAndCreateCache();

            // Reads the id that ValidateAndCreateCache stored under the configured BannerImage
            // name.
            ivSplashBanner.SetImageResource(BaseActivity.DynamicResourceCache[ResourceType.Drawable][HConfigManager.Get<TZMConfig>().BannerImage]);

            HM.Container.RebindInstance(new HatfContext(this));
        }

        /// <summary>
        /// Maps resource names from configuration to their generated integer ids and stores them in
        /// BaseActivity.DynamicResourceCache, keyed by resource type and then by name. For example,
        /// if config.BannerImage names a drawable, the cache gets
        /// DynamicResourceCache[Drawable][that name] set to the matching Resource.Drawable field
        /// value.
        /// </summary>
        private void ValidateAndCreateCache()
        {
            var config = HConfigManager.Get<TZMConfig>();
            var resourcesToBeCached = new Dictionary<ResourceType, List<string>>
            {
                {
                    ResourceType.Drawable, new List<string>
                    {
                        config.BannerImage,
                        config.LogoSmall
                    }
                },
            };

            foreach (var entry in resourcesToBeCached)
            {
                // Reads the generated id by field name from Resource.Drawable or Resource.String,
                // depending on the entry's type; any other type throws.
                int GetResource(string name)
                {
                    if (entry.Key == ResourceType.Drawable)
                        return typeof(Resource.Drawable).GetFieldValue<int>(name);
                    else if (entry.Key == ResourceType.String)
                        return typeof(Resource.String).GetFieldValue<int>(name);

                    throw new Exception($"Resource type {entry.Key} not handled to be cached");
                }

                // Creates the inner dictionary the first time a type is seen, so the indexer
                // assignment below has somewhere to write.
                if (!BaseActivity.DynamicResourceCache.ContainsKey(entry.Key))
                {
                    BaseActivity.DynamicResourceCache.Add(entry.Key, new Dictionary<string, int>());
                }

                foreach (var item in entry.Value)
                {
                    // The indexer overwrites a name that is already cached, so repeated runs do
                    // not throw as Add would.
                    BaseActivity.DynamicResourceCache[entry.Key][item] = GetResource(item);
                }
            }
        }

        private void Init()
        {
            SetContentView(Resource.Layout.activity_splash);
            ivSplashBanner = FindViewById<ImageView>(Resource.Id.ivSplashBanner);
            tvCopyRight = FindViewById<TextView>(Resource.Id.tvCopyRight);
            tvCopyRight.Text = @"© Brightline Software";
        }

        /// <summary>
        /// Every resume calls this, including the return from the system permission dialog.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            InitPermissionCheck();
        }

        /// <summary>
        /// Registers the Android binding initializer and the "TZAndroid" assembly name before
        /// TZProgram.Initialize is called, then returns that call's task.
        /// </summary>
        private Task InitializeApplication()
        {
            // Register additional resources for DI Binding
            HStartUp.RegisterDiBindingInitializer(new TZAndroidDiBindingInitializer());
            HStartUp.RegisterExecutingAssemblies(new List<string> {
                "TZAndroid"
            });

            return TZProgram.Initialize(HatfEnv.Android);
        }

        /// <summary>
        /// Has the Action&lt;object&gt; shape that CheckForLatestVersion expects; param is not
        /// read. A user who is not logged in goes to login. A default guest gets a Guest user bound
        /// and the guest default access token set, then MainActivity starts and the splash
        /// finishes. Anyone else triggers GetUserInformationHttpRequest, and this method does
        /// nothing more after sending it.
        /// </summary>
        private void CheckForLogin(object param)
        {
            Task.Run(async () => {
                if (!TZM.IS_LOGGED_IN)
                {
                    HM.Container.Resolve<IUtilityService>().MoveToLogin(this);
                    return;
                }

                if (TZM.IS_DEFAULT_GUEST)
                {
                    var userInfo = new UserInformationVO()
                    {
                        UserType = UserType.Guest
                    };
                    // The guest user is bound before MainActivity starts.
                    HM.Container.BindInstance(userInfo);
                    HM.Container.Resolve<TZMPrefs>().SetAccessToken(HConfigManager.Get<AuthConfig>().GuestDefaultAccessToken);
                    StartActivity(new Intent(this, typeof(MainActivity)));
                    Finish();
                    return;
                }

                await HM.Container.Resolve<GetUserInformationHttpRequest>().Send();
            });
        }

        /// <summary>
        /// afterVersionCheck is called with null when the app is the latest version
        /// </summary>
        /// <param name="afterVersionCheck"></param>
        private void CheckForLatestVersion(Action<object> afterVersionCheck)
        {
            // A version code below 1 returns without calling afterVersionCheck, so CheckForLogin
            // is not reached from here. The outer catch covers only the work before Task.Run
            // returns; failures inside the task are handled by the inner catches.
            try
            {
                if (HM.Container.Resolve<IUtilityService>().GetAppVersionCode() < 1)
                {
                    return;
                }

                Task.Run(async () =>
                {
                    mdVersionCheckResponse appVersionResults;

                    try
                    {
                        appVersionResults = await HM.Container.Resolve<AppVersionCheckHttpRequest>().Send();
                    }
                    catch (HException e)
                    {
                        // The HException message is shown, and OK continues with
                        // afterVersionCheck, so a failed check still leads to the login step.
                        HM.Container.Resolve<IUtilityService>().AlertBox(
                                e.Message,
                                "Error",
                                "OK",
                                afterVersionCheck
                        );
                        return;
                    }
                    catch (Exception e)
                    {
                        HM.Container.Resolve<IUtilityService>().AlertBox(
                                "Unable to connect to server",
                                "Error",
                                "OK",
                                afterVersionCheck);
                        return;
                    }

                    // Only an update that is reported shows the update alert; a null response goes
                    // straight on, as no update.
                    if (appVersionResults?.UpdateAvailable != true)
                    {
                        afterVersionCheck(null);
                        return;
                    }

                    // A forced update shows no negative button, so this alert offers no path to
                    // afterVersionCheck. A non-forced one lets Cancel continue with it. The
                    // positive button always goes to UpdateButtonClicked.
                    HM.Container.Resolve<IUtilityService>().AlertBox(
                        appVersionResults.Forced ? Constants.Messages.APP_UPDATE_AVAILABE_FORECE : Constants.Messages.APP_UPDATE_AVAILABE,
                        GetString(Resource.String.version_update_available),
                        positiveButton: GetString(Resource.String.version_update_btn),
                        positiveButtonClicked: UpdateButtonClicked,
                        negativeButton: appVersionResults.Forced ? null : GetString(Resource.String.cancel),
                        negativeButtonClicked: appVersionResults.Forced ? null : afterVersionCheck);
                });
            }
            catch (Exception ex)
            {
                // Reached only if resolving the service or starting the task throws; OK then exits
                // the application.
                HM.Container.Resolve<IUtilityService>().AlertBox(
                        "Unable to connect to server",
                        "Error",
                        "OK",
                        (_) =>
                        {
                            HM.Container.Resolve<IUtilityService>().ExitApplication();
                        });
            }
        }

        /// <summary>
        /// Opens the store details page using the market endpoint formatted with the package name.
        /// If starting that activity throws, it tries the web endpoint instead, and a second
        /// failure is swallowed. A blank package name does nothing.
        /// </summary>
        private void UpdateButtonClicked(object obj)
        {
            string packageName = HM.Container.Resolve<IUtilityService>().GetAppPackageName();
            if (string.IsNullOrWhiteSpace(packageName))
                return;

            try
            {
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(string.Format(Constants.Endpoints.PLAYSTORE_MARKET_APP_DETAILS, packageName))));
            }
            catch (Exception)
            {
                try
                {
                    StartActivity(new Intent(Intent.ActionView,
                        Android.Net.Uri.Parse(string.Format(Constants.Endpoints.PLAYSTORE_WEB_APP_DETAILS, packageName))));
                }
                catch
                {
                }
            }
        }

        #region Permissions
        /// <summary>
        /// Runs on every OnResume. Returning from the system permission dialog while the earlier
        /// check still waits for its answer lets that check go on; otherwise a new check starts
        /// with a reset retry count.
        /// </summary>
        private void InitPermissionCheck()
        {
            // IsCompleted == false holds only for an existing, unfinished task. For a null task
            // the expression is null, so the first resume starts a check.
            if (_permissionCheck?.IsCompleted == false)
                return;
            // Sets the retry budget from the configured PermissionRetries.
            _permissionRetryCount = HConfigManager.Get<HatfMobileConfig>().PermissionRetries;
            // Runs on the thread pool, because the check blocks while it polls for answers.
            _permissionCheck = Task.Run(() => { CheckForPermissionsContinously(); });
        }

        /// <summary>
        /// Starts a new answer list, adds true for each permission already granted, and asks for
        /// the rest in one request with code 0. For example, with two of three granted, the list
        /// holds two trues and one permission is requested; its answer brings the count to three.
        /// On an exception a toast shows the message and the list stays short.
        /// </summary>
        private void CheckForPermissions()
        {
            try
            {
                _permissionsRequestResponse = new List<bool>();
                var currentPermission = new List<string>();

                foreach (var item in _requiredPermissions)
                {
                    if (ContextCompat.CheckSelfPermission(this, item) != Permission.Granted)
                    {
                        currentPermission.Add(item);
                        continue;
                    }
                    _permissionsRequestResponse.Add(true);
                }

                if (currentPermission.Count > 0)
                {
                    RequestPermissions(currentPermission.ToArray(), 0);
                }
            }
            catch (Exception ex)
            {
                NotificationUtils.UserToast(this, "Error occured while requesting permissions: " + ex.Message);
            }
        }

        /// <summary>
        /// Decrements the budget before each pass. With PermissionRetries set to 3, passes run at
        /// counts 2, 1 and 0, and a refusal on the third pass shows the alert. Retries are
        /// recursive calls, and the method returns after each one.
        /// </summary>
        private void CheckForPermissionsContinously()
        {
            _permissionRetryCount--;
            CheckForPermissions();

            // Each request adds one entry per permission it asked for, so the loop ends with its
            // answer.
            while (_permissionsRequestResponse.Count < _requiredPermissions.Length)
            {
                // Polls every 200 ms on this background thread until one answer per permission has
                // arrived.
                Task.Delay(200).Wait();
            }

            if (_permissionsRequestResponse.Any(m => !m))
            {
                if (_permissionRetryCount > 0)
                {
                    CheckForPermissionsContinously();
                    return;
                }

                // The alert is shown through RunInvokeRequired, and OK exits the application.
                HM.Container.Resolve<IUtilityService>().RunInvokeRequired((param) =>
                {
                    HM.Container.Resolve<IUtilityService>().AlertBox(
                        Constants.Messages.ALLOW_PERMISSIONS,
                        "Alert",
                        "OK",
                        (para) =>
                        {
                            HM.Container.Resolve<IUtilityService>().ExitApplication();
                        });
                });
                return;
            }

            // Every permission is granted, so the version check runs next and then hands off to
            // CheckForLogin.
            CheckForLatestVersion(CheckForLogin);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // One entry per permission asked for. A cancelled request comes back with no results,
            // and the permissions still unanswered count as refused.
            _permissionsRequestResponse.AddRange(grantResults.Select(m => m == Permission.Granted));
            while (grantResults.Length == 0 && _permissionsRequestResponse.Count < _requiredPermissions.Length)
                _permissionsRequestResponse.Add(false);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
        #endregion
    }
}
