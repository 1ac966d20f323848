/*
 * Builds HTTP requests and sends them through one shared HttpClient with an infinite timeout, so
 * each send is limited only by its own cancellation token. For the route helpers that limit is
 * HatfSharedConfig.HttpRequestTimeout seconds, read again on every call. Bodies come back as text
 * and are turned into objects with Newtonsoft.Json through JsonUtils.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace HatfShared
{
    public class HttpUtils
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        public static HttpRequestMessage CreateHttpRequest(HttpMethod method, string url, HttpContent content = null, Dictionary<string, string> headers = null)
        {
            var request = new HttpRequestMessage(method, url) { Content = content };
            foreach (var header in headers ?? new Dictionary<string, string>())
            {
                // Header names are not validated, but a content header such as Content-Type is
                // refused on request headers and silently left out.
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            return request;
        }

        public static string CreateFullUrl(string baseUrl, string route)
        {
            // One slash joins them whatever either side has: "base/" and "/items" give
            // "base/items", and an empty route leaves a trailing slash.
            return baseUrl.TrimEnd('/') + "/" + route.TrimStart('/');
        }

        /// <summary>
        /// Throws on a connection failure, a timeout or a status other than success.
        /// </summary>
        static async Task<string> Send(HttpRequestMessage request, TimeSpan timeout)
        {
            // When the time runs out, the send is cancelled with a TaskCanceledException.
            // SendAsync buffers the whole body before it completes, so the download falls under
            // the same limit.
            using (var cancellation = new CancellationTokenSource(timeout))
            using (var response = await Client.SendAsync(request, cancellation.Token))
            {
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync();
            }
        }

        public static async Task<T> GetResponse<T>(HttpRequestMessage request, TimeSpan timeout)
        {
            return (await Send(request, timeout)).Deserialize<T>();
        }

        public static Task<string> GetString(string baseUrl, string route)
        {
            return Send(CreateHttpRequest(HttpMethod.Get, CreateFullUrl(baseUrl, route)), DefaultTimeout);
        }

        /// <summary>
        /// Returns the response body as text.
        /// </summary>
        public static Task<string> PostJson(string baseUrl, string route, object obj)
        {
            var content = new StringContent(JsonUtils.Serialize(obj), Encoding.UTF8, "application/json");
            return Send(CreateHttpRequest(HttpMethod.Post, CreateFullUrl(baseUrl, route), content), DefaultTimeout);
        }

        public static async Task<T> PostJson<T>(string baseUrl, string route, object obj)
        {
            return (await PostJson(baseUrl, route, obj)).Deserialize<T>();
        }

        /// <summary>
        /// HConfigManager.LoadConfigs must have run, or Get throws KeyNotFoundException. A missing
        /// config section leaves the value at 0, and a zero timeout cancels every request at once.
        /// </summary>
        static TimeSpan DefaultTimeout => TimeSpan.FromSeconds(HConfigManager.Get<HatfSharedConfig>().HttpRequestTimeout);
    }

    public static class JsonUtils
    {
        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T Deserialize<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }

    public static class TypeExtensions
    {
        /// <summary>
        /// Value of a public static field (or constant) of the type, by name.
        /// </summary>
        public static T GetFieldValue<T>(this Type type, string name)
        {
            // The name must be a public field. An unknown name makes GetField return null and the
            // call throw NullReferenceException, and a value of another type throws
            // InvalidCastException.
            return (T)type.GetField(name).GetValue(null);
        }
    }
}
