/*
 * Mobile settings: the permission retry count, the server base URL and the database file name.
 */
using HatfShared;

namespace HatfMobile
{
    public class HatfMobileConfig : HBaseConfig
    {
        public int PermissionRetries { get; set; }

        public string BaseUrl { get; set; }

        public string DatabaseName { get; set; }
    }
}
