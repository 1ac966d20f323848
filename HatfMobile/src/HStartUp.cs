/*
 * Runs app start-up once: it sets up logging, loads configuration from the settings file and the
 * registered assemblies, and points SQLite at the configured database. It then runs framework
 * initialization with the registered binding initializers and init tasks, and stores the resulting
 * user container in HM. The Register methods extend static lists that Initialize reads, so they
 * take effect only if called before Initialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using HatfShared;

namespace HatfMobile
{
    public class HStartUp
    {
        public static bool UpdateChecked = false;

        public static bool MobileAdInitialized = false;

        public static bool FinishStartUp = false;

        /// <summary>
        /// Assembly names passed to config loading and framework init; the list starts with this
        /// assembly and the shared library's.
        /// </summary>
        static List<string> ExecutingAssemblies = new List<string>()
        {
            typeof(HStartUp).Assembly.GetName().Name,
            typeof(HatfSharedConfig).Assembly.GetName().Name
        };

        static List<IDIBindingInitializer> DiBindingInitializers = new List<IDIBindingInitializer>()
        {
            new HMDiBindingInitializer()
        };

        static List<HatfInitTaskBase> InitTasks = new List<HatfInitTaskBase>()
        {
            new InitErrorCodeCacheInitTask(),
            new InitSQLiteDbInitTask()
        };

        public static void RegisterExecutingAssemblies(List<string> assemblies)
        {
            ExecutingAssemblies.AddRange(assemblies);
        }

        public static void RegisterDiBindingInitializer(IDIBindingInitializer diBindingInitializer)
        {
            // Contains uses reference equality unless the initializer overrides Equals, so a
            // second instance of the same type is still added.
            if (!DiBindingInitializers.Contains(diBindingInitializer))
            {
                DiBindingInitializers.Add(diBindingInitializer);
            }
        }

        public static void RegisterInitTasks(List<HatfInitTaskBase> initTasks)
        {
            InitTasks.AddRange(initTasks);
        }

        public static async Task Initialize(HatfEnv env, string appSettingsFileName)
        {
            if (FinishStartUp)
            {
                return;
            }

            // The flag is set before any await, so a second call made while start-up is still
            // running returns at once.
            FinishStartUp = true;

            HLogManager.InitLogger(env, "Debug", false);

            if (string.IsNullOrEmpty(appSettingsFileName))
            {
                appSettingsFileName = "appsettings.json";
            }

            HConfigManager.LoadConfigs(appSettingsFileName, ExecutingAssemblies);
            SQLiteBase.Initialize(HConfigManager.Get<HatfMobileConfig>().DatabaseName);
            await Hatf.Init(env, ExecutingAssemblies, DiBindingInitializers, InitTasks);

            HM.SetUserContainer(HatfContainerFactory.CreateUserContainer(HatfContainerFactory.CreateServiceContainer()));
        }
    }
}
