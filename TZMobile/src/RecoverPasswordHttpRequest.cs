/*
 * Completes a password reset by sending the branch-qualified email, the verification code and the
 * new password. It then shows either a success alert whose callback opens login, or an error
 * alert.
 */
using System.Net.Http;
using System.Threading.Tasks;
using HatfMobile;
using HatfShared;
using TZShared;

namespace TZMobile
{
    public class RecoverPasswordHttpRequest:TZHttpRequestBase
    {
        public override string GetRoute()
        {
            return "api/Account/ResetPassword";
        }

        public async Task Send(string email, string verificationCode, string password)
        {
            var model = GenerateDefaultRequestModel();
            model.UserName = TZAuthHelper.CombineBranchAndUserName(HConfigManager.Get<TZMConfig>().BranchId, email);
            // The verification code replaces the access token that GenerateDefaultRequestModel put
            // in Token.
            model.Token = verificationCode;
            model.RequestData = new mdUserInformation{NewPassword = password};
            // Only HException is caught; other exceptions propagate to the caller without an
            // alert.
            try
            {
                await Execute(model);
                _container.Resolve<IUtilityService>().AlertBox("Your password has been successfully updated. Please log in to continue",
                    "Success", "OK", (obj) => { HM.Container.Resolve<IUtilityService>().MoveToLogin();});
            }
            catch (HException e)
            {
                HLogger.Error(HLogTag.Http, e);
                _container.Resolve<IUtilityService>().AlertBox(e.Message, "Error", "OK");
            }
        }
    }
}
