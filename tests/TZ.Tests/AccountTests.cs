/*
 * Exercises the account HTTP request classes, resolved from the app's container, against a test
 * server that each test starts with App.Server and disposes at the end. Every test first calls
 * App.OpenLogin, so the app starts from a fresh launch without stored tokens. Verification and
 * recovery codes are not mailed; Code reads them back from the server log shared by the whole
 * process. Requests are awaited through Result or Wait, so server refusals arrive as an
 * AggregateException whose InnerException is an HException carrying the error code. Dialogs raised
 * by a request are checked and dismissed on the device, and the current activity then shows where
 * the app navigated.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Android;
using Android.App;
using HatfMobile;
using HatfShared;
using TZAndroid;
using TZMobile;
using TZShared;
using Xunit;

namespace TZ.Tests
{
    /// <summary>
    /// The account calls and the token refresh, from the app's container after the splash has
    /// started the app, against the server stand-in.
    /// </summary>
    [Collection("app")]
    public class AccountTests
    {
        /// <summary>
        /// Resolves on every call instead of caching, so each test gets whatever the container
        /// binds at that moment.
        /// </summary>
        static T Call<T>() => HM.Container.Resolve<T>();

        /// <summary>
        /// Also resolved on each use, so token reads see what the last request or launch stored.
        /// </summary>
        static TZMPrefs Prefs => HM.Container.Resolve<TZMPrefs>();

        /// <summary>
        /// The code the server printed last for the user, in place of its e-mail.
        /// </summary>
        static string Code(string kind, string userName)
        {
            return Regex.Match(App.ServerLog.ToString(), kind + @" code for KHI01\\" + userName + @": (\d+)", RegexOptions.RightToLeft).Groups[1].Value;
        }

        static bool SignUp(string userName)
        {
            // The e-mail is derived from the user name so the recovery test can address the same
            // account.
            var user = new UserInformationVO { UserName = userName, Password = "Start123", Name = "Bilal Store", Email = userName + "@store.example" };
            // Fills in the remaining fields for a Party user. Because the variable is passed by
            // ref, the object that is sent is whatever the call leaves in it.
            Utils.CompleteRemnantsForUserInformation(Application.Context, UserType.Party, ref user);
            return Call<SignupHttpRequest>().Send(user).Result;
        }

        [Fact]
        public void SignupStoresTokensAndBindsUserAndRefusesTakenName()
        {
            // The using block stops the server when the test ends, so the next test can bind the
            // same port.
            using (App.Server())
            {
                var device = App.OpenLogin();
                Assert.True(SignUp("bilal"));
                var user = HM.Container.Resolve<UserInformationVO>();
                // Compares the four bound fields as one tuple, so a mismatch reports all of them
                // together.
                Assert.Equal(("bilal", UserType.Party, "KHI01", "standin"), (user.UserName, user.UserType, user.BranchId, user.Brand));
                Assert.NotEmpty(user.UUID);
                Assert.NotEmpty(Prefs.GetAccessToken());
                Assert.NotEmpty(Prefs.GetRefreshToken());

                // A taken name makes Send return false instead of throwing, and the server's
                // message appears in a dialog.
                Assert.False(SignUp("bilal"));
                Assert.True(device.Shows("User Name already taken"));
            }
        }

        [Fact]
        public void VerificationCodeActivatesUserAndWrongCodeIsRefused()
        {
            using (App.Server())
            {
                var device = App.OpenLogin();
                Assert.True(SignUp("sara"));
                // A fault inside Wait surfaces as an AggregateException. If the task were still
                // running after ten seconds, Wait would return false and ThrowsAny would fail.
                var notVerified = Assert.ThrowsAny<AggregateException>(() => Call<GetStockReportHttpRequest>().Send().Wait(TimeSpan.FromSeconds(10))).InnerException;
                Assert.Equal((int)PriviLioErrorCode.UserAccountNotVerified, ((HException)notVerified).ErrorCode);
                Assert.True(Call<SendAccountVerificationTokenHttpRequest>().Send().Result);

                // A wrong code does not fault the task; the refusal appears only as a dialog.
                Call<VerifyEmailHttpRequest>().Send("000").Wait();
                Assert.True(device.Shows("Verification code is not valid"));
                device.Press("OK");

                Call<VerifyEmailHttpRequest>().Send(Code("Verification", "sara")).Wait();
                Assert.True(device.Shows("Your account is successfully verified"));
                device.Press("OK");
                // Confirming a correct code moves the app to Main and marks the bound user Active.
                Assert.True(device.On<MainActivity>());
                Assert.Equal(UserRecordStatus.Active, HM.Container.Resolve<UserInformationVO>().RecordStatus);
            }
        }

        [Fact]
        public void RecoveryCodeResetsPassword()
        {
            using (App.Server())
            {
                var device = App.OpenLogin();
                Assert.True(SignUp("omar"));
                // An unknown e-mail returns false and leaves a dialog, which is dismissed before
                // the next request.
                Assert.False(Call<SendPasswordRecoveryTokenHttpRequest>().Send("nobody@store.example").Result);
                device.Press("OK");
                Assert.True(Call<SendPasswordRecoveryTokenHttpRequest>().Send("omar@store.example").Result);
                var code = Code("Password recovery", "omar");
                // Checking the code does not consume it, because the same code is used again in
                // the reset below.
                Assert.True(Call<VerifyTokenHttpRequest>().Send(code, TokenType.PasswordRecoveryToken).Result);

                Call<RecoverPasswordHttpRequest>().Send("omar@store.example", code, "Fresh123").Wait();
                Assert.True(device.Shows("Your password has been successfully updated"));
                device.Press("OK");
                Assert.True(device.On<LoginActivity>());
                Assert.NotNull(Call<LoginHttpRequest>().Send("omar", "Fresh123").Result.AccessToken);
                // The old password now fails, so Result throws.
                Assert.ThrowsAny<Exception>(() => Call<LoginHttpRequest>().Send("omar", "Start123").Result);
                // Once the password is reset, the recovery code is refused.
                Assert.False(Call<VerifyTokenHttpRequest>().Send(code, TokenType.PasswordRecoveryToken).Result);
            }
        }

        [Fact]
        public void AccountAndBasicInfoUpdates()
        {
            using (App.Server())
            {
                var device = App.OpenLogin();
                // Logs in through the request alone, without the login screen, so that the updates
                // run as this user.
                Call<LoginHttpRequest>().Send("asad", "Secret123").Wait();
                // Only Name and City are sent. The assertion after the dialog shows that the bound
                // user takes the new name.
                Assert.True(Call<UpdateBasicUserInfoHttpRequest>().Send(new UserInformationVO { Name = "Asad Pharmacy", City = "Hyderabad" }).Result);
                Assert.True(device.Shows("Information updated successfully"));
                device.Press("OK");
                Assert.True(device.On<MainActivity>());
                Assert.Equal("Asad Pharmacy", HM.Container.Resolve<UserInformationVO>().Name);

                // A password change sends the app back to Login after OK.
                Assert.True(Call<UpdateAccountInfoHttpRequest>().Send(new mdUserInformation { NewPassword = "Other123" }).Result);
                Assert.True(device.Shows("Updated Successfully"));
                device.Press("OK");
                Assert.True(device.On<LoginActivity>());
                Assert.NotNull(Call<LoginHttpRequest>().Send("asad", "Other123").Result.AccessToken);
            }
        }

        [Fact]
        public void ExpiredAccessTokenIsRefreshedAndDeadRefreshTokenLeadsToLogin()
        {
            // A one-second token lifetime combined with the 1500 ms sleep guarantees the access
            // token has expired before the stock request.
            using (App.Server(data => data.AccessTokenSeconds = 1))
            {
                var device = App.OpenLogin();
                var login = Call<LoginHttpRequest>().Send("asad", "Secret123").Result;
                Thread.Sleep(1500);
                // The request still returns all five rows, which shows the client refreshed the
                // expired token. It received a new access token but kept the same refresh token.
                Assert.Equal(5, Call<GetStockReportHttpRequest>().Send().Result.ReportData.Count);
                Assert.NotEqual(login.AccessToken, Prefs.GetAccessToken());
                Assert.Equal(login.RefreshToken, Prefs.GetRefreshToken());

                // The app leaves Login first, so the return to Login at the end is observable.
                // Invalid values for both tokens then make the refresh itself fail.
                device.Tap("btnContinueAsGuest");
                Assert.True(device.On<MainActivity>());
                Prefs.SetAccessToken("dead");
                Prefs.SetRefreshToken("dead");
                var error = Assert.ThrowsAny<AggregateException>(() => Call<GetStockReportHttpRequest>().Send().Result).InnerException;
                Assert.Equal((int)PriviLioErrorCode.UnAuthenticated, ((HException)error).ErrorCode);
                Assert.True(device.On<LoginActivity>());
            }
        }

        [Fact]
        public void HmHttpUtilsReachRoutesUnderBaseUrl()
        {
            using (App.Server())
            {
                App.OpenLogin();
                // The version route takes the branch and version code encrypted with
                // Cryptography.Instance, passed in the query string.
                var branch = Cryptography.Instance.Encrypt(HConfigManager.Get<TZMConfig>().BranchId);
                var version = Cryptography.Instance.Encrypt(1);
                // The relative path is resolved against the configured BaseUrl.
                var check = HmHttpUtils.GetCallResponse($"api/AppVersion/Android?branch={branch}&version={version}").Result;
                Assert.False(check.Extras.ToString().Deserialize<mdVersionCheckResponse>().UpdateAvailable);

                var auth = HConfigManager.Get<AuthConfig>();
                // Uses the same branch-qualified user name form that Code matches in the log.
                var model = new RequestModel { ClientId = auth.ClientId, ClientSecret = auth.ClientSecret, UserName = @"KHI01\asad", Password = "Secret123" };
                Assert.True(HmHttpUtils.PostJsonAndGetCallResponse("api/Account/Login", model).Result.IsSuccess);
                model.Password = "wrong";
                // PostObject returns the raw response body, which carries the server's refusal
                // text.
                Assert.Contains("Password didn't match", HmHttpUtils.PostObject("api/Account/Login", model).Result);
            }
        }
    }
}
