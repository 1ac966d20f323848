/*
 * Asks the server whether this app build is current. It sends the branch ID and the app version
 * code, each encrypted, as query parameters of a GET, and reads the version-check result from the
 * response extras.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using HatfMobile;
using HatfShared;
using TZShared;

namespace TZMobile
{
    public class AppVersionCheckHttpRequest : TZHttpRequestBase
    {
        public override string GetRoute()
        {
            var encryptedBranceCode = Cryptography.Instance.Encrypt(HConfigManager.Get<TZMConfig>().BranchId);
            var encryptedVersionCode = Cryptography.Instance.Encrypt(_container.Resolve<IUtilityService>().GetAppVersionCode());

            return $"api/AppVersion/Android?branch={encryptedBranceCode}&version={encryptedVersionCode}";
        }


        public override HttpMethod GetMethod()
        {
            return HttpMethod.Get;
        }

        public async Task<mdVersionCheckResponse> Send()
        {
            // No request model is passed, so a retry after a token refresh resends with null
            // content.
            var result = await Execute();
            return result.Extras.ToString().Deserialize<mdVersionCheckResponse>();
        }
    }
}
