/*
 * Exchanges the stored refresh token for a new access token; TZHttpRequestBase.Execute calls it
 * when a request fails with an authentication error. On success it saves the access token, binds
 * the returned user and returns true. It returns false and sends the user to login when no refresh
 * token is stored or the server answers with one of the two auth error codes.
 */
using System;
using System.Threading.Tasks;
using HatfMobile;
using HatfShared;
using TZShared;

namespace TZMobile
{
    public class RefreshTokenHttpRequest:TZHttpRequestBase
    {

        public override string GetRoute()
        {
            return "api/Account/RefreshToken";
        }

        /// <summary>
        /// Returning false stops Execute from trying to refresh again when this request itself
        /// fails, which would otherwise recurse.
        /// </summary>
        protected override bool TryRefreshTokenIfExpired()
        {
            return false;
        }

        public async Task<bool> Send()
        {
            if (!_container.TryResolve<TZMPrefs>(out var pref))
            {
                throw new Exception("Unable to resolve Prefs");
            }

            var refreshToken = pref.GetRefreshToken();
            if (!string.IsNullOrEmpty(refreshToken))
            {
                var model = GenerateDefaultRequestModel();
                model.Token = refreshToken;
                model.TokenType = TokenType.RefreshToken;
                model.GrantType = GrantType.RefreshToken;
               
                try
                {
                    var result = await Execute(model);
                    var tokenResponse = result.Extras.ToString().Deserialize<mdLoginResponse>();
                    // Only the access token is updated; the stored refresh token is kept.
                    pref.SetAccessToken(tokenResponse.AccessToken);
                    _container.BindInstance(tokenResponse.User);
                    return true;
                }
                catch (HException e)
                {
                    HLogger.Error(HLogTag.Http, e);
                    // Other HException codes return false without navigation; exceptions that are
                    // not HException propagate.
                    if (e.ErrorCode == (int) PriviLioErrorCode.UserAccountNotVerified
                        || e.ErrorCode == (int) PriviLioErrorCode.UnAuthenticated)
                    {
                        HM.Container.Resolve<IUtilityService>().MoveToLogin();
                    }
                }
            }
            else
            {
                HM.Container.Resolve<IUtilityService>().MoveToLogin();
            }

            return false;
        }
    }
}
