/*
 * Checks a verification token of a given type with the server by nesting it in a second
 * RequestModel as request data. On failure it returns false and shows an error alert.
 */
using System.Net.Http;
using System.Threading.Tasks;
using HatfMobile;
using HatfShared;
using TZShared;

namespace TZMobile
{
    public class VerifyTokenHttpRequest : TZHttpRequestBase
    {
        public override string GetRoute()
        {
            return "api/Account/VerifyToken";
        }

        public async Task<bool> Send(string verificationToken, TokenType tokenType)
        {
            var model = GenerateDefaultRequestModel();
            model.RequestData = new RequestModel{TokenType = tokenType, Token = verificationToken};
            // Here UserName carries the bare branch ID, not a branch-qualified name as at login.
            model.UserName = HConfigManager.Get<TZMConfig>().BranchId;
            try
            {
                var result = await Execute(model);
                // This is always true when reached, since Execute throws otherwise.
                return result.IsSuccess;
            }
            catch (System.Exception e)
            {
                HLogger.Error(HLogTag.Http, e);
                _container.Resolve<IUtilityService>().AlertBox(e.Message, "Error", "OK");
                return false;
            }
        }
    }
}
