/*
 * Registers a new user from a UserInformationVO. Like login, it stores the returned access and
 * refresh tokens and binds the returned user, so the app is signed in right after signup.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using HatfMobile;
using HatfShared;
using TZShared;

namespace TZMobile
{
    public class SignupHttpRequest : TZHttpRequestBase
    {
        public override string GetRoute()
        {
            return "api/Account/Signup";
        }

        public async Task<bool> Send(UserInformationVO userInformationVo)
        {
            var model = GenerateDefaultRequestModel();
            model.RequestData = userInformationVo;

            try
            {
                var result = await Execute(model);
                var tokenResponse = result.Extras.ToString().Deserialize<mdLoginResponse>();
                _container.Resolve<TZMPrefs>().SetAccessToken(tokenResponse.AccessToken);
                _container.Resolve<TZMPrefs>().SetRefreshToken(tokenResponse.RefreshToken);

                _container.BindInstance(tokenResponse.User);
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
