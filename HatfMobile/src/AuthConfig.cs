using HatfShared;

namespace HatfMobile
{
    /// <summary>
    /// Auth settings loaded by the config manager; the shown code never reads them.
    /// </summary>
    public class AuthConfig : HBaseConfig
    {
        public string ClientId { get; set; }

        public string ClientSecret { get; set; }

        public string GuestDefaultAccessToken { get; set; }
    }
}
