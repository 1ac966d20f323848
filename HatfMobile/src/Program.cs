/*
 * Starts the app through HStartUp, where the empty file name selects appsettings.json.
 */
using HatfShared;
using System;
using System.Threading.Tasks;

namespace HatfMobile
{
    class Program
    {
        public static async Task Initialize(HatfEnv env, int appVersion)
        {
            await HStartUp.Initialize(env, string.Empty);
        }
    }
}
