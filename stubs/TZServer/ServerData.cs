// Stand-in for the app's server (not the real one): the data it serves, loaded from data.json.
using System.Collections.Generic;
using System.IO;
using HatfShared;
using TZShared;

namespace TZServer
{
    public class ServerData
    {
        /// <summary>
        /// Access tokens live this long; refresh tokens live until the server stops.
        /// </summary>
        public int AccessTokenSeconds { get; set; }
        public List<ClientData> Clients { get; set; } = new List<ClientData>();
        public string GuestAccessToken { get; set; }
        public string GuestBranchId { get; set; }
        public List<BranchData> Branches { get; set; } = new List<BranchData>();
        public List<UserInformationVO> Users { get; set; } = new List<UserInformationVO>();

        public static ServerData Load(string path)
        {
            return File.ReadAllText(path).Deserialize<ServerData>();
        }
    }

    public class ClientData
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
    }

    public class BranchData
    {
        public string BranchId { get; set; }
        public int LatestVersionCode { get; set; }
        public int MinimumVersionCode { get; set; }
        public List<StockReportModel> Stock { get; set; } = new List<StockReportModel>();
    }
}
