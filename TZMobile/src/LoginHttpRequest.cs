/*
 * Signs in with a user name and password, stores the returned access and refresh tokens in
 * preferences, and binds the returned user in the container.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using HatfMobile;
using HatfShared;
using TZShared;

namespace TZMobile
{
    public class LoginHttpRequest:TZHttpRequestBase
    {
        public override string GetRoute()
        {
            return "api/Account/Login";
        }

        public async Task<mdLoginResponse> Send(string userName, string password)
        {
            var model = GenerateDefaultRequestModel();
            // The server receives the configured branch ID combined with the typed name, not the
            // bare name.
            model.UserName = TZAuthHelper.CombineBranchAndUserName(HConfigManager.Get<TZMConfig>().BranchId, userName);
            model.Password = password;
            model.GrantType = GrantType.Password;

            // Nothing here catches, so a failed login throws to the caller and nothing is stored.
            var result = await Execute(model);
            var tokenResponse = result.Extras.ToString().Deserialize<mdLoginResponse>();
            _container.Resolve<TZMPrefs>().SetAccessToken(tokenResponse.AccessToken);
            _container.Resolve<TZMPrefs>().SetRefreshToken(tokenResponse.RefreshToken);
            
            _container.BindInstance(tokenResponse.User);
            return tokenResponse;
        }
    }
}
