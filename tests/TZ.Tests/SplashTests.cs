/*
 * Launches the app through the splash activity and follows its decisions. A permission denial ends
 * in an alert that closes the app, and an EXIT extra closes it at once. The version check offers
 * an optional or a forced update based on the branch's version codes. The stored tokens then
 * decide between Main and Login. Tests that keep preferences first open Login to set the tokens
 * they need.
 */
using Android;
using Android.Content;
using HatfMobile;
using HatfShared;
using TZAndroid;
using TZMobile;
using Xunit;

namespace TZ.Tests
{
    /// <summary>
    /// The splash as the device launches it: permissions, version check, login check.
    /// </summary>
    [Collection("app")]
    public class SplashTests
    {
        [Fact]
        public void StartShowsBannerAndCopyrightAndGoesOnToLoginWhenServerIsDown()
        {
            // No server is started, so the version check fails with a connection dialog whose OK
            // continues to Login.
            var device = App.Launch();
            Assert.True(device.Shows("Unable to connect to server"));
            var screen = device.Screen();
            Assert.Contains("ivSplashBanner: <banner_image>", screen);
            Assert.Contains("© Brightline Software", screen);
            Assert.Equal("com.tz.android", HM.Container.Resolve<IUtilityService>().GetAppPackageName());

            device.Press("OK");
            Assert.True(device.On<LoginActivity>());
        }

        [Fact]
        public void ExitIntentClosesAtOnce()
        {
            var device = App.Launch(intent: new Intent(null, typeof(SplashActivity)).PutExtra(Constants.Keys.EXIT, true));
            Assert.True(device.WaitFor(() => device.Closed));
        }

        [Fact]
        public void DeniedPermissionEndsInAlertWhoseOkClosesTheApp()
        {
            using (App.Server())
            {
                // Denying a single permission is enough to raise the alert, and OK on the alert
                // closes the app.
                var device = App.Launch(deniedPermissions: Android.Manifest.Permission.Internet);
                Assert.True(device.Shows(Constants.Messages.ALLOW_PERMISSIONS));
                device.Press("OK");
                Assert.True(device.WaitFor(() => device.Closed));

                device = App.Launch(deniedPermissions: new[] { Android.Manifest.Permission.Internet, Android.Manifest.Permission.AccessWifiState });
                Assert.True(device.Shows(Constants.Messages.ALLOW_PERMISSIONS));
                // Delivers an empty permission result on the device, which the splash must handle
                // without crashing.
                device.Run(() => ((SplashActivity)device.CurrentActivity).OnRequestPermissionsResult(0, new string[0], new Android.Content.PM.Permission[0]));
            }
        }

        [Fact]
        public void UpdateAvailableOffersStoreAndCancelGoesOn()
        {
            // A latest version code of 2 offers an optional update. Update opens the store page
            // and closes the dialog; a second launch shows Cancel, which continues to Login.
            using (App.Server(data => data.Branches[0].LatestVersionCode = 2))
            {
                var device = App.Launch();
                Assert.True(device.Shows(Constants.Messages.APP_UPDATE_AVAILABE));
                device.Press("Update");
                Assert.Equal(new[] { "market://details?id=com.tz.android" }, device.OpenedUris);
                Assert.Null(device.Dialog);

                device = App.Launch();
                Assert.True(device.Shows("(Cancel)"));
                device.Press("Cancel");
                Assert.True(device.On<LoginActivity>());
            }
        }

        [Fact]
        public void ForcedUpdateOffersOnlyUpdate()
        {
            // When the minimum code equals the latest, the update is forced and the dialog shows
            // Update as its only button.
            using (App.Server(data => data.Branches[0].MinimumVersionCode = data.Branches[0].LatestVersionCode = 3))
            {
                var device = App.Launch();
                Assert.True(device.Shows(Constants.Messages.APP_UPDATE_AVAILABE_FORECE));
                Assert.Contains("\n(Update)\n", device.Screen());
            }
        }

        [Fact]
        public void StoredGuestTokenOpensMain()
        {
            using (App.Server())
            {
                App.OpenLogin();
                // The guest default token stored in preferences is enough for a relaunch to open
                // Main.
                HM.Container.Resolve<TZMPrefs>().SetAccessToken(HConfigManager.Get<AuthConfig>().GuestDefaultAccessToken);
                Assert.True(App.Launch(keepPrefs: true).On<MainActivity>());
            }
        }

        [Fact]
        public void DeadTokenGoesToLogin()
        {
            using (App.Server())
            {
                App.OpenLogin();
                HM.Container.Resolve<TZMPrefs>().SetAccessToken("dead");
                HM.Container.Resolve<TZMPrefs>().SetRefreshToken("dead");
                // With both tokens invalid, the launch cannot sign in and ends on Login.
                var device = App.Launch(keepPrefs: true);
                Assert.True(device.Shows("etUserName"));
                Assert.True(device.On<LoginActivity>());
            }
        }
    }
}
