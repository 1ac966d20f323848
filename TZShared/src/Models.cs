/*
 * Holds the shared data shapes for talking to the server: enums for token kind, grant kind, user
 * kind, record status and error codes; the body sent with each POST; the login reply; the user
 * record; the version check reply; and the stock report rows. Newtonsoft writes enums as numbers
 * unless told otherwise, so enums without set values go over JSON as their position numbers, and
 * reordering members changes what is sent.
 */
using System;
using System.Collections.Generic;
using HatfMobile;

namespace TZShared
{
    public enum TokenType
    {
        /// <summary>
        /// Wire values are AccessToken 0, RefreshToken 1 and PasswordRecoveryToken 2.
        /// </summary>
        AccessToken,
        RefreshToken,
        PasswordRecoveryToken
    }

    public enum GrantType
    {
        Password,
        RefreshToken
    }

    public enum UserType
    {
        /// <summary>
        /// Guest is 0, the default, so a user record whose UserType was never set counts as a
        /// guest.
        /// </summary>
        Guest,
        Party
    }

    public enum UserRecordStatus
    {
        /// <summary>
        /// NotVerified is 0, so a record without a status reads as not verified.
        /// </summary>
        NotVerified,
        Active
    }

    /// <summary>
    /// Codes of the server's authentication failures; zero is left for a plain failure.
    /// </summary>
    public enum PriviLioErrorCode
    {
        /// <summary>
        /// The name ends in ErrorCode, so when its assembly is given to Hatf.Init the error-code
        /// task caches it, and HException(401) with no message reads "UnAuthenticated".
        /// </summary>
        UnAuthenticated = 401,
        UserAccountNotVerified = 403
    }

    /// <summary>
    /// Body of every POST to the server.
    /// </summary>
    public class RequestModel
    {
        public string Token { get; set; }
        public TokenType TokenType { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string DeviceId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public GrantType GrantType { get; set; }
        /// <summary>
        /// Serialized with its runtime type, so whatever object is put here goes out with all its
        /// public properties.
        /// </summary>
        public object RequestData { get; set; }
    }

    public class TZAuthHelper
    {
        /// <summary>
        /// User names are unique per branch, so the branch leads the name.
        /// </summary>
        public static string CombineBranchAndUserName(string branchId, string userName)
        {
            return $"{branchId}\\{userName}";
        }
    }

    public class mdLoginResponse
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public UserInformationVO User { get; set; }
    }

    public class UserInformationVO
    {
        public UserType UserType { get; set; }
        public UserRecordStatus RecordStatus { get; set; }
        public string BranchId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Name { get; set; }
        public string CellNo { get; set; }
        public string City { get; set; }
        public string Address { get; set; }
        public string Email { get; set; }
        public string UUID { get; set; }
        public DateTime LocalDateTime { get; set; }
        public string Brand { get; set; }
        public string SDKReleaseVersion { get; set; }
        public string Manufacturer { get; set; }
        public string SDKVersion { get; set; }
        public string IMEI { get; set; }
    }

    public class mdUserInformation
    {
        public string NewPassword { get; set; }
    }

    public class mdVersionCheckResponse
    {
        public bool UpdateAvailable { get; set; }
        public bool Forced { get; set; }
    }

    public class mdStockReport
    {
        public List<StockReportModel> ReportData { get; set; }
    }

    /// <summary>
    /// A direct SQLiteTableBase subclass, so its table is made at startup.
    /// </summary>
    public class StockReportModel : SQLiteTableBase
    {
        public string ProductName { get; set; }
        public string CompanyName { get; set; }
        public string GroupName { get; set; }
        public decimal RetailPrice { get; set; }
        public int StockStatus { get; set; }
    }
}
