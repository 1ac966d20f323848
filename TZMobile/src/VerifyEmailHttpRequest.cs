/*
 * Confirms the user's email with a verification token sent as the raw request data. On success an
 * alert's callback marks the bound user active and opens the main screen.
 */
using System.Net.Http;
using System.Threading.Tasks;
using HatfMobile;
using HatfShared;
using TZShared;

namespace TZMobile
{
    public class VerifyEmailHttpRequest : TZHttpRequestBase
    {
        public override string GetRoute()
        {
            return "api/Account/VerifyEmail";
        }

        public async Task Send(string verificationToken)
        {
            var model = GenerateDefaultRequestModel();
            model.RequestData = verificationToken;

            try
            {
                await Execute(model);
                _container.Resolve<IUtilityService>().AlertBox("Your account is successfully verified",
                    "Success", "OK", (_) =>
                    {
                        // The status change happens only when the alert is dismissed, on the
                        // UserInformationVO already in the container.
                        _container.Resolve<UserInformationVO>().RecordStatus = UserRecordStatus.Active;
                        HM.Container.Resolve<IUtilityService>().MoveToMain();
                    });
            }
            catch (HException e)
            {
                _container.Resolve<IUtilityService>().AlertBox(e.Message, "Error", "OK");
            }
        }
    }
}
