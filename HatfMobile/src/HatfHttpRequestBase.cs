/*
 * Base for typed HTTP calls. A subclass supplies the route and may override the method, headers
 * and timeout. It then calls Execute, which sends its content as JSON to the configured base URL
 * and deserializes the reply as T.
 */
using HatfShared;
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using System.Threading.Tasks;
using Unity;

namespace HatfMobile
{
    public abstract class HatfHttpRequestBase
    {
        [Dependency]
        public DIContainer _container;

        [Dependency]
        public IUtilityService _utilityService;

        public abstract string GetRoute();

        public virtual HttpMethod GetMethod()
        {
            return HttpMethod.Post;
        }

        public virtual Dictionary<string, string> GetHeaders()
        {
            return new Dictionary<string, string>();
        }

        public virtual TimeSpan TimeOut
        {
            get
            {
                return TimeSpan.FromSeconds(HConfigManager.Get<HatfSharedConfig>().HttpRequestTimeout);
            }
        }

        /// <summary>
        /// String content is sent as-is and any other object is JSON-serialized; with null content
        /// the request has no body and logs empty data.
        /// </summary>
        protected Task<T> Execute<T>(object content = null)
        {
            HttpContent hc = null;
            string data = string.Empty;
            if (content != null)
            {
                data = content as string ?? JsonUtils.Serialize(content);
                hc = new StringContent(data, Encoding.UTF8, "application/json");
            }

            // The task is returned without being awaited, so this catch sees only exceptions
            // thrown synchronously; a fault in the returned task reaches the caller without this
            // log entry.
            try
            {
                var request = HmHttpUtils.CreateHttpRequest(GetMethod(), GetRoute(), hc, GetHeaders());

                HLogger.Info(HLogTag.Http, "Making Http Request URI: {0}, Request Data {1}", request.RequestUri, data);
                return HttpUtils.GetResponse<T>(request, TimeOut);
            }
            catch (Exception)
            {
                HLogger.Error(HLogTag.Http, "Exception occured while making an http request\nURI: {0}, Method: {1}, Content: {2}, Headers: {3}", GetRoute(), GetMethod(), data, JsonUtils.Serialize(GetHeaders()?.Keys));
                throw;
            }
        }
    }
}
