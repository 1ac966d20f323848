/*
 * Preference key names used by TZMPrefs; renaming one orphans values already stored.
 */
namespace TZMobile
{
    public class TZMPrefKeys
    {
        public const string ACCESS_TOKEN = "ACCESS_TOKEN";
        public const string REFRESH_TOKEN = "REFRESH_TOKEN";
        public const string LAST_SYNC_TIME = "LAST_SYNC_TIME";
    }
}
