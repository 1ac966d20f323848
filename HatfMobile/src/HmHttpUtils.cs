/*
 * Static helpers that prefix routes with the configured BaseUrl and delegate to the shared
 * HttpUtils. They read configuration on every call, so a change to the loaded config applies to
 * the next request. The typed variants deserialize the reply, and the call-response helpers fix
 * that type to mdCallResponse.
 */
using HatfShared;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace HatfMobile
{
    public class HmHttpUtils
    {
        public static HttpRequestMessage CreateHttpRequest(HttpMethod method, string route, HttpContent content = null, Dictionary<string, string> headers = null)
        {
            var mobileConfig = HConfigManager.Get<HatfMobileConfig>();

            return HttpUtils.CreateHttpRequest(
                method,
                HttpUtils.CreateFullUrl(mobileConfig.BaseUrl, route),
                content,
                headers);
        }

        /// <summary>
        /// HttpRequestTimeout is read in seconds, so a value of 30 gives a 30-second timeout, the
        /// same default HatfHttpRequestBase uses.
        /// </summary>
        public static Task<T> GetResponse<T>(HttpRequestMessage request)
        {
            return HttpUtils.GetResponse<T>(request, System.TimeSpan.FromSeconds(HConfigManager.Get<HatfSharedConfig>().HttpRequestTimeout));
        }

        public static Task<string> GetString(string route)
        {
            return HttpUtils.GetString(HConfigManager.Get<HatfMobileConfig>().BaseUrl, route);
        }

        /// <summary>
        /// The url argument is a route relative to BaseUrl, since GetString prepends the base
        /// before fetching.
        /// </summary>
        public static async Task<T> GetObject<T>(string url)
        {
            return JsonUtils.Deserialize<T>(await GetString(url));
        }

        public static Task<mdCallResponse> GetCallResponse(string url)
        {
            return GetObject<mdCallResponse>(url);
        }

        public static Task<string> PostObject(string route, object obj)
        {
            return HttpUtils.PostJson(HConfigManager.Get<HatfMobileConfig>().BaseUrl, route, obj);
        }

        public static Task<T> PostObject<T>(string route, object obj)
        {
            return HttpUtils.PostJson<T>(HConfigManager.Get<HatfMobileConfig>().BaseUrl, route, obj);
        }

        public static Task<mdCallResponse> PostJsonAndGetCallResponse(string route, object content)
        {
            return PostObject<mdCallResponse>(route, content);
        }
    }
}
