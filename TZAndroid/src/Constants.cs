/*
 * Holds the app's fixed values in one place: date and time format patterns, a preferences name,
 * input length and password limits, user-facing message texts, relative web API paths and
 * preference key names. Nested static classes group the messages, endpoints and keys, so callers
 * reach them as Constants.Messages, Constants.Endpoints and Constants.Keys. Several message texts
 * are built from the numeric limits declared above them, so changing a limit also changes the
 * wording the user sees.
 */
using System;


using HatfShared;

namespace TZAndroid
{
    public class Constants
    {
        #region Constants

        public const string LASTSYNC_DATETIME = "LASTSYNCDATETIME";
        /// <summary>
        /// These are .NET custom format patterns: MM is the month, mm the minutes and HH a 24-hour
        /// hour. Unescaped / and : are replaced by the current culture's date and time separators.
        /// </summary>
        public const string DATE_TIME_FORMAT = "MM/dd/yyyy HH:mm:ss";
        /// <summary>
        /// hh together with tt gives a 12-hour hour plus the AM/PM designator; ddd and MMM give
        /// abbreviated day and month names, which also depend on the culture.
        /// </summary>
        public const string DATE_TIME_FORMAT_ddd_dd_MMM_yyyy_hh_mm_tt = "ddd dd MMM yyyy hh:mm tt";
        public const string DATE_FORMATddMMyyyy= "dd/MM/yyyy";
        public const string TIME_FORMATHHmm = "HH:mm";


        public const string PREF_NAME = "TradeZone_Preferences";
        

        /// <summary>
        /// These limits feed the validation texts in Messages, which repeat the number. For
        /// example, USERNAME_MIN_LENGTH of 6 yields "User Name must be atleast 6 char(s) long".
        /// </summary>
        public const int USERNAME_MIN_LENGTH = 6;
        public const int USERNAME_MAX_LENGTH = 32;
        public const int PASSWORD_MIN_LENGTH = 6;
        public const int PASSWORD_MAX_LENGTH = 32;

        /// <summary>
        /// Each of these three values is a minimum count of one character class in a password, and
        /// each is quoted in a Messages text.
        /// </summary>
        public const int PASSWORD_MIN_SMALL_LETTERS = 1;
        public const int PASSWORD_MIN_CAPITAL_LETTERS = 1;
        public const int PASSWORD_MIN_NUMS = 1;

        public const int NAME_MAX_LENGTH = 30;
        public const int CELL_MAX_LENGTH = 12;
        public const int CITY_MAX_LENGTH = 20;
        public const int ADDRESS_MAX_LENGTH = 100;
        public const int EMAIL_MAX_LENGTH = 30;
        public const int ACCOUNTNO_MAX_LENGTH = 10;

        #endregion

        #region Messages

        /// <summary>
        /// The messages are static fields rather than const, because joining an int or
        /// Environment.NewLine into a string is not a compile-time constant in C#.
        /// </summary>
        public static class Messages
        {
            #region Connection
            public static string EXCEPTION_OCCURED = "An error occured while processing your request. Please try again. If the prolem persist, please inform system administrator";
            public static string USERNAME_NOT_FOUND = "User Name not found";
            #endregion

            #region Validation Messages
            public static string USERNAME_REQUIRED = "User Name is required";

            public static string PASSWORD_REQUIRED = "Password is required";

            public static string NEWPASSWORD_REQUIRED = "New Password is required";

            public static string CONFIRMPASSWORD_REQUIRED = "Confirm Password is required";

            public static string NEWANDOLD_PASSWORD_MUST_BE_DIFFERENT = "New Password and Old Password must be different";

            public static string NEWANDOLD_USERNAME_MUST_BE_DIFFERENT = "New User Name and User Name must be different";

            public static string NEWUSERNAME_REQUIRED = "New User Name is required";

            public static string USERNAME_PASSWORD_DIDNT_MATCH = "Password didn't match with the User Name";

            public static string BRANCH_NOT_FOUND = "Provided branch not found";

            public static string RECORD_ALREADY_EXISTS = "Record already exists";

            public static string BRANDHID_NOT_PROVIDED = "Branch Id not provided";

            public static string USERTYPE_NOT_PROVIDED = "User Type not provided";

            public static string PARTY_DOES_NOt_EXISTS = "Party does not exists";

            public static string USERNAME_PASSWORD_DID_NOT_PROVIDED = "User Name and/or Password not provided";
            public static string USERNAME_ALREADY_TAKEN = "User Name already taken";

            /// <summary>
            /// The limits are const and fixed at compile time, so each of these concatenated texts
            /// comes out the same on every run.
            /// </summary>
            public static string USERNAME_MINIMUM_LENGTH = "User Name must be atleast " + USERNAME_MIN_LENGTH + " char(s) long";

            public static string USERNAME_MAXIMUM_LENGTH = "User Name can not exceeds " + USERNAME_MAX_LENGTH + " char(s)";

            public static string PASSWORD_MINIMUM_LENGTH = "Password must be atleast " + PASSWORD_MIN_LENGTH + " char(s) long";

            public static string PASSWORD_MAXIMUM_LENGTH = "Password can not exceeds " + PASSWORD_MAX_LENGTH + " char(s)";

            public static string PASSWORD_SMALL_CHAR_REQUIRED = "Password must contains atleast " + PASSWORD_MIN_SMALL_LETTERS + " small letter";

            public static string PASSWORD_CAPITAL_CHAR_REQUIRED = "Password must contains atleast " + PASSWORD_MIN_CAPITAL_LETTERS + " capital letter";
            
            public static string PASSWORD_NUM_REQUIRED = "Password must contains atleast " + PASSWORD_MIN_NUMS + " number";

            public static string PASSWORD_CONFIRMPASSWORD_MISSMATCH = "Password didn't match with Confirm Password";

            public static string ACCOUNT_NOT_RELATED_TO_BRANCH = "Account No and Branch miss match";

            public static string NAME_REQUIRED = "Name is required";

            public static string NAME_MAXIMUM_LENGTH = "Name can not exceeds " + NAME_MAX_LENGTH + " char(s)";

            public static string CELL_REQUIRED = "Cell No is required";

            /// <summary>
            /// This text says number(s) instead of char(s), and CITY_MAXIMUM_LENGTH below says
            /// "City No"; these are the exact strings shown to users.
            /// </summary>
            public static string CELL_MAXIMUM_LENGTH = "Cell No can not exceeds " + CELL_MAX_LENGTH + " number(s)";

            public static string CITY_REQUIRED = "City is required";
            public static string CITY_MAXIMUM_LENGTH = "City No can not exceeds " + CITY_MAX_LENGTH + " char(s)";

            public static string ADDRESS_MAXIMUM_LENGTH = "Address can not exceeds " + ADDRESS_MAX_LENGTH + " char(s)";

            public static string EMAIL_MAXIMUM_LENGTH = "Email can not exceeds " + EMAIL_MAX_LENGTH + " char(s)";

            public static string UUID_NOT_PROVIDED = "UUID not provided";

            public static string SOMETHING_WENT_WRONG = "Something went wrong. Transaction not completed successfully";

            public static string CELLNO_DIDNT_MATCH_WITH_SAVED_ONE = "Cell No did't match with the saved one. Please enter the correct Cell No or contact system administrator for confirmation";

            public static string ACCOUNTNO_REQUIRED = "Account No is required";

            public static string ACCOUNTNO_MAXIMUM_LENGTH = "Account No can not exceeds " + ACCOUNTNO_MAX_LENGTH + " char(s)";

            

            public static string ALLOW_PERMISSIONS = "Please allow the required permissions for application. Otherwise the application may not be able to continue. If you've selected Don't show again for any permission then you'll need to allow permission manually from application properties";

            public static string CHANGED_NOTHING = "Changed Nothing";

            /// <summary>
            /// Environment.NewLine puts the question on its own line, and its value depends on the
            /// platform.
            /// </summary>
            public static string UPDATE_USERINFO_CONFIRMATION = "Updating this information will require you to login again." + Environment.NewLine+ "Are you sure to proceed?";

            public static string UPDATED_SUCCESSFULLY = "Update Successfully";

            public static string APP_UPDATE_AVAILABE = "A new version of this application is available";

            public static string APP_UPDATE_AVAILABE_FORECE = "A new version of this application is available. This update is neccessary in order run this application";

            #endregion
        }
        #endregion
        /// <summary>
        /// Each endpoint is a composite format string with numbered placeholders for string.Format,
        /// and each is a relative path without a host. For example, formatting
        /// GET_STOCKREPORT_BY_USER_NAME_AND_BRANCH with a, b and c gives
        /// ...?SentId=a&amp;branch=b&amp;userName=c. The values are inserted as given, with no URL
        /// encoding.
        /// </summary>
        public static class Endpoints
        { 
            
            public const string GET_STOCKREPORT_BY_USER_NAME_AND_BRANCH = "api/SendDatas/GetStockByUserNameAndBranch?SentId={0}&branch={1}&userName={2}";
            public const string POST_VALIDATEUSER = "api/Account/validateUser?sentId={0}";

            public const string POST_PUTUSESRINFORMATION = "api/Account/putUserInformation?sentId={0}";

            public const string POST_UPDATEACCOUNTINFORMAION = "api/Account/updateAccountInfo?sentId={0}";

            /// <summary>
            /// Takes three arguments in order: sentId, branch and currentVersion.
            /// </summary>
            public const string GET_CHECK_FOR_LATEST_VERSION = "api/SendDatas/CheckForLatestVersionAndroid?sentId={0}&branch={1}&currentVersion={2}";
            /// <summary>
            /// These are two forms of the same store page, one with the market: scheme URI and one
            /// with the https web address; both put their single argument into the id parameter.
            /// </summary>
            public const string PLAYSTORE_MARKET_APP_DETAILS = "market://details?id={0}";

            public const string PLAYSTORE_WEB_APP_DETAILS = "https://play.google.com/store/apps/details?id={0}";
        }

        /// <summary>
        /// These are preference key names. Each *_KEY that has a matching *_DEFAULT_VALUE forms a
        /// pair with it. Some keys contain spaces, such as "Cell No", so they must be used exactly
        /// as written.
        /// </summary>
        public static class Keys
        {
            public const string USERACCESSTYPE_KEY= "UserAccessType";
            public const string CELLNO_KEY = "Cell No";
            public const string CELLNO_DEFAULT_VALUE = "";
            public const string CITY_KEY = "City";
            public const string CITY_DEFAULT_VALUE = "";
            public const string EMAIL_KEY = "Email";
            public const string EMAIL_DEFAULT_VALUE = "";
            public const string NAME_KEY = "Name";
            public const string NAME_DEFAULT_VALUE = "";
            public const string ADDRESS_KEY = "Address";
            public const string ADDRESS_DEFAULT_VALUE = "";
            public const string ACCOUNTNO_KEY = "AccountNo";
            public const string ACCOUNTNO_DEFAULT_VALUE = "";

            public const string ISEDIT = "IsEdit";
            public const string EXIT = "EXIT";
            public const string USERNAME_KEY = "UserName";
        }

        
       /// <summary>
       /// TimeSpan cannot be const in C#, so this is a static field; FromMinutes(2) equals 120
       /// seconds.
       /// </summary>
       public static TimeSpan HTTPCLIENT_WAITTIME = TimeSpan.FromMinutes(2);
    }



    
}
