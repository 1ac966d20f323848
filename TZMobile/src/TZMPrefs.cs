/*
 * Typed access to the stored access token, refresh token and last sync time, all kept as strings
 * through the injected IUtilityService under the keys in TZMPrefKeys.
 */
using System.Text;
using Unity;
using HatfMobile;

namespace TZMobile
{
    public class TZMPrefs
    {
        /// <summary>
        /// Filled by Unity injection when the container builds this class, so a TZMPrefs created
        /// with new has a null service.
        /// </summary>
        [Dependency]
        public IUtilityService _pref;

        public string GetAccessToken()
        {
            return _pref.GetString(TZMPrefKeys.ACCESS_TOKEN);
        }

        public void SetAccessToken(string accessToken)
        {
            _pref.PutSharedPreference(TZMPrefKeys.ACCESS_TOKEN, accessToken);
        }

        public string GetRefreshToken()
        {
            return _pref.GetString(TZMPrefKeys.REFRESH_TOKEN);
        }

        public void SetRefreshToken(string refreshToken)
        {
            _pref.PutSharedPreference(TZMPrefKeys.REFRESH_TOKEN, refreshToken);
        }

        public string GetLastSyncTime()
        {
            return _pref.GetString(TZMPrefKeys.LAST_SYNC_TIME);
        }

        public void SetLastSyncTime(string time)
        {
            _pref.PutSharedPreference(TZMPrefKeys.LAST_SYNC_TIME, time);
        }

        /// <summary>
        /// Clearing writes empty strings rather than removing keys; the token checks use
        /// IsNullOrEmpty, so empty means absent.
        /// </summary>
        public void ClearAllPrefs()
        {
            _pref.PutSharedPreference(TZMPrefKeys.ACCESS_TOKEN, string.Empty);
            _pref.PutSharedPreference(TZMPrefKeys.REFRESH_TOKEN, string.Empty);
            _pref.PutSharedPreference(TZMPrefKeys.LAST_SYNC_TIME, string.Empty);
        }
    }
}
