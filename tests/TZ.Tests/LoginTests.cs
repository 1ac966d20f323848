/*
 * Drives the login screen on the device. Empty fields raise toasts before any request is sent, and
 * a wrong password shows the server's message in a dialog. A correct login stores both tokens, so
 * a later launch that keeps preferences skips Login. Continuing as a guest opens Main with a Guest
 * user and sets the default-guest flag.
 */
using Android;
using HatfMobile;
using TZAndroid;
using TZMobile;
using TZShared;
using Xunit;

namespace TZ.Tests
{
    [Collection("app")]
    public class LoginTests
    {
        [Fact]
        public void LoginChecksFieldsShowsServerMessageAndStoresTokensForNextLaunch()
        {
            using (App.Server())
            {
                var device = App.OpenLogin();
                device.Tap("btnLogin");
                Assert.Contains(Constants.Messages.USERNAME_REQUIRED, device.Toasts);
                device.Type("etUserName", "asad");
                device.Tap("btnLogin");
                // The password check runs only once the user name is filled in, so each toast
                // appears in turn.
                Assert.Contains(Constants.Messages.PASSWORD_REQUIRED, device.Toasts);

                device.Type("etPassword", "wrong");
                device.Tap("btnLogin");
                Assert.True(device.Shows("Password didn't match with the User Name"));
                device.Press("OK");

                device.Type("etPassword", "Secret123");
                device.Tap("btnLogin");
                Assert.True(device.On<MainActivity>());
                var prefs = HM.Container.Resolve<TZMPrefs>();
                Assert.False(string.IsNullOrEmpty(prefs.GetAccessToken()));
                Assert.False(string.IsNullOrEmpty(prefs.GetRefreshToken()));

                // Binding an empty user clears the profile, so the name seen after relaunch has to
                // come from the launch's own sign-in with the stored tokens.
                HM.Container.BindInstance(new UserInformationVO());
                device = App.Launch(keepPrefs: true);
                Assert.True(device.On<MainActivity>());
                Assert.Equal("Asad Medical Store", HM.Container.Resolve<UserInformationVO>().Name);
            }
        }

        [Fact]
        public void ContinueAsGuestOpensMain()
        {
            using (App.Server())
            {
                var device = App.OpenLogin();
                device.Tap("btnContinueAsGuest");
                Assert.True(device.On<MainActivity>());
                Assert.True(TZM.IS_DEFAULT_GUEST);
                Assert.Equal(UserType.Guest, HM.Container.Resolve<UserInformationVO>().UserType);
            }
        }
    }
}
