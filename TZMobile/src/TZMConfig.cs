/*
 * App settings read through HConfigManager.Get<TZMConfig>(); BranchId is sent with login,
 * recovery, token verification and version checks.
 */
using System;
using HatfMobile;
using HatfShared;

namespace TZMobile
{
    public class TZMConfig:HBaseConfig
    {
        public string BranchId { get; set; }
        public string LogoSmall { get; set; }
        public string BannerImage { get; set; }
        public String ApplicationTitle { get; set; }
        public bool ShowCartButton { get; set; }
        public CompanyModel CompanyDetails { get; set; }
    }
}
