/*
 * Loads the signed-in user with the stored access token and routes the app: to the main screen
 * once the user is bound, and to login on any failure.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using HatfMobile;
using HatfShared;
using TZShared;

namespace TZMobile
{
    public class GetUserInformationHttpRequest:TZHttpRequestBase
    {
        public override string GetRoute()
        {
            return "api/Account/GetUserInformation";
        }

        public async Task Send()
        {
            try
            {
                var model = GenerateDefaultRequestModel();
                var result = await Execute(model);
                var tokenResponse = result.Extras.ToString().Deserialize<mdLoginResponse>();
                _container.BindInstance(tokenResponse.User);
                HM.Container.Resolve<IUtilityService>().MoveToMain();
            }
            catch (Exception e)
            {
                // Any exception lands here, including a failed token refresh or a parse error, so
                // the caller never sees it.
                HM.Container.Resolve<IUtilityService>().MoveToLogin();
            }
        }
    }
}
