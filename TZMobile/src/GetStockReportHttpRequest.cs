/*
 * Sends the default authenticated request to the stock report route and returns the parsed report,
 * also storing it in the container.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using HatfShared;
using TZShared;

namespace TZMobile
{
    public class GetStockReportHttpRequest:TZHttpRequestBase
    {
        public override string GetRoute()
        {
            return "api/Order/StockReport";
        }

        public async Task<mdStockReport> Send()
        {
            try
            {
                var model = GenerateDefaultRequestModel();
                var result = await Execute(model);
                var res = result.Extras.ToString().Deserialize<mdStockReport>();
                // Rebinding replaces any earlier report, so later resolves of mdStockReport get
                // this latest one.
                _container.RebindInstance(res);
                return res;
            }
            catch (Exception e)
            {
                // Logs and rethrows, so callers still see the failure.
                Console.WriteLine(e);
                throw;
            }
        }
    }
}
