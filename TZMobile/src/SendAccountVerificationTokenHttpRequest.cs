/*
 * Asks the server to send an account verification email for the signed-in user and reports
 * success. On failure it shows an error alert instead of throwing.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using HatfMobile;
using HatfShared;
using TZShared;

namespace TZMobile
{
    public class SendAccountVerificationTokenHttpRequest:TZHttpRequestBase
    {
        public override string GetRoute()
        {
            return "api/Account/SendAccountVerificationEmail";
        }

        public async Task<bool> Send()
        {
            try
            {
                var model = GenerateDefaultRequestModel();
                var result = await Execute(model);
                // Execute returns only successful responses, so this is true whenever reached;
                // failures arrive as exceptions.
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
