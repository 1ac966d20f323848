/*
 * Requests a password recovery token for an email, qualified by the configured branch ID the same
 * way as at login. On any failure it returns false and shows an error alert.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using HatfMobile;
using HatfShared;
using TZShared;

namespace TZMobile
{
    public class SendPasswordRecoveryTokenHttpRequest:TZHttpRequestBase
    {
        public override string GetRoute()
        {
            return "api/Account/SendPasswordRecoveryToken";
        }

        public async Task<bool> Send(string email)
        {
            var model = GenerateDefaultRequestModel();
            model.UserName = TZAuthHelper.CombineBranchAndUserName(HConfigManager.Get<TZMConfig>().BranchId, email);
            try
            {
                var result = await Execute(model);
                // This is always true here, since Execute throws on an unsuccessful response.
                return result.IsSuccess;
            }
            catch (Exception e)
            {
                HLogger.Error(HLogTag.Http, e);
                _container.Resolve<IUtilityService>().AlertBox(e.Message, "Error", "OK");
                return false;
            }
        }
    }
}
