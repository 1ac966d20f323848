/*
 * Static shortcuts over the stored access token that report login state and whether the configured
 * guest token is in use, plus public static sample user fields.
 */
using HatfMobile;
using HatfShared;

namespace TZMobile
{
    public class TZM
    {
        public static string ACCESS_TOKEN
        {
            get
            {
                if (HM.Container.TryResolve<TZMPrefs>(out var pref))
                {
                    return pref.GetAccessToken();
                }

                // Returns null when prefs are not bound yet, so IS_LOGGED_IN is false then.
                return null;
            }
        }

        /// <summary>
        /// An empty string, as ClearAllPrefs writes, also counts as logged out.
        /// </summary>
        public static bool IS_LOGGED_IN => !string.IsNullOrEmpty(ACCESS_TOKEN);

        public static bool IS_DEFAULT_GUEST =>
            ACCESS_TOKEN == HConfigManager.Get<AuthConfig>().GuestDefaultAccessToken;


        public static string UserName = "sampleuser";
        public static string Password = "<PASSWORD>";
        public static string Name = "Sample User";
        public static string CellNo = "00000000000";
        public static string City = "Sample City";
        public static string Address = "Sample Address";
        public static string Email = "sampleuser@mail.example";
    }
}
