using HatfShared;

namespace HatfMobile
{
    /// <summary>
    /// Auth settings loaded by the config manager: the client credentials every request sends and
    /// the guest's access token.
    /// </summary>
    public class AuthConfig : HBaseConfig
    {
        public string ClientId { get; set; }

        public string ClientSecret { get; set; }

        public string GuestDefaultAccessToken { get; set; }
    }
}
