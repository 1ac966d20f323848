/*
 * Base for every request of this app. It builds the default request model with the stored access
 * token, client credentials and device ID, and wraps the base execute so that an authentication
 * failure triggers one token refresh and one retry. Subclasses supply the route and call Execute
 * from their Send methods.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using HatfMobile;
using HatfShared;
using TZShared;

namespace TZMobile
{
    public abstract class TZHttpRequestBase:HatfHttpRequestBase
    {
        //CALL Refresh token end-point
        //If token expired, try to refresh the access token
        protected virtual bool TryRefreshTokenIfExpired()
        {
            // Subclasses return false to opt out; RefreshTokenHttpRequest does so.
            return true;
        }

        //The Request where Token refresh is concerned
        protected async Task<mdCallResponse> Execute(RequestModel content = null, bool refreshed = false)
        {
            var res = await Execute<mdCallResponse>(content);
            // Success returns at once; every other outcome either throws or retries.
            if (res.IsSuccess) return res;

            if (res.Exception != null)
            {
                //If token has expired, refresh token
                if (!refreshed && TryRefreshTokenIfExpired())
                {
                    // Only these two codes trigger a refresh; any other error, or a refresh that
                    // returns false, falls through to the throw below.
                    if (res.Code == (int) PriviLioErrorCode.UserAccountNotVerified
                        || res.Code == (int) PriviLioErrorCode.UnAuthenticated)
                    {
                        var isSuccess = await _container.Resolve<RefreshTokenHttpRequest>().Send();
                        if (isSuccess)
                        {
                            // With null content the retry resends null, so this method attaches no
                            // refreshed token.
                            if (content != null)
                            {
                                content.Token = _container.Resolve<TZMPrefs>().GetAccessToken();
                                content.TokenType = TokenType.AccessToken;
                            }

                            // The retry goes through this same method once; another auth failure is
                            // thrown without a second refresh.
                            return await Execute(content, true);
                        }
                    }
                }

                throw res.Exception;
            }

            // A failure without an exception object becomes a plain Exception carrying the
            // response message.
            throw new Exception(res.Message);
        }

        protected RequestModel GenerateDefaultRequestModel()
        {
            return new RequestModel
            {
                Token = _container.Resolve<TZMPrefs>().GetAccessToken(),
                ClientId = HConfigManager.Get<AuthConfig>().ClientId,
                ClientSecret = HConfigManager.Get<AuthConfig>().ClientSecret,
                DeviceId = _container.Resolve<IUtilityService>().GetDeviceId(),
                TokenType = TokenType.AccessToken
            };
        }
    }
}
