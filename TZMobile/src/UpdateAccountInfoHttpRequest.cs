/*
 * Sends changed account information for the signed-in user. On success it alerts and returns the
 * user to the login screen; on failure it logs, shows the error and returns false.
 */
using System;
using System.Threading.Tasks;
using HatfMobile;
using HatfShared;
using TZShared;

namespace TZMobile
{
    public class UpdateAccountInfoHttpRequest : TZHttpRequestBase
    {
        public override string GetRoute()
        {
            return "api/Account/UpdateAccountInfo";
        }

        public async Task<bool> Send(mdUserInformation userInformation)
        {
            var model = GenerateDefaultRequestModel();
            model.RequestData = userInformation;

            try
            {
                await Execute(model);
                _container.Resolve<IUtilityService>().AlertBox("Updated Successfully", "Success", "OK",
                    (para) => { _container.Resolve<IUtilityService>().MoveToLogin(); });
                // True is returned as soon as the alert is shown, before the user dismisses it and
                // login opens.
                return true;
            }
            catch (Exception e)
            {
                HLogger.Error(HLogTag.Http, e);
                _container.Resolve<IUtilityService>().AlertBox(e.Message, "Error", "OK");
            }

            return false;
        }
    }
}
