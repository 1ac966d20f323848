/*
 * Starts the framework for this app by registering the assemblies to scan, an empty list of init
 * tasks and the DI binding initializer, then running startup.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using HatfMobile;
using HatfShared;

namespace TZMobile
{
    public class TZProgram
    {
        public static async Task Initialize(HatfEnv env, string appsettingsFileName = null)
        {
            HStartUp.RegisterExecutingAssemblies(new List<string> {"TZMobile", "TZSharedM"});
            HStartUp.RegisterInitTasks(new List<HatfInitTaskBase> { });
            HStartUp.RegisterDiBindingInitializer(new TZMDiBindingInitializer());

            await HStartUp.Initialize(env, appsettingsFileName);
        }
    }
}
