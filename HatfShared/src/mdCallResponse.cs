using System;
using Newtonsoft.Json;

namespace HatfShared
{
    /// <summary>
    /// Every server reply; Extras carries the call's own result.
    /// </summary>
    public class mdCallResponse
    {
        public bool IsSuccess { get; set; }

        public int Code { get; set; }

        public string Message { get; set; }

        public object Extras { get; set; }

        /// <summary>
        /// Null on success and for a failure with Code 0; else the failure as an HException.
        /// </summary>
        [JsonIgnore]
        public HException Exception => IsSuccess || Code == 0 ? null : new HException(Code, Message);
    }

    public class HException : Exception
    {
        public int ErrorCode { get; }

        /// <summary>
        /// With no message, the name of the code from the cached *ErrorCode enums is used.
        /// </summary>
        public HException(int errorCode, string message = null)
            : base(message ?? (InitErrorCodeCacheInitTask.ErrorCodes.TryGetValue(errorCode, out var name) ? name : $"Error {errorCode}"))
        {
            ErrorCode = errorCode;
        }
    }
}
