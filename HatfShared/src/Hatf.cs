/*
 * Init loads the named assemblies, keeps all their types and the DI binding initializers in static
 * fields, then runs the init tasks one after another, each awaited before the next and each given
 * only the types its selector picks. The error-code task fills a static map from code number to
 * enum member name, which HException falls back on for its message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace HatfShared
{
    public class Hatf
    {
        public static List<Type> ExecutingAssemblyTypes { get; private set; } = new List<Type>();

        internal static List<IDIBindingInitializer> DiBindingInitializers = new List<IDIBindingInitializer>();

        /// <summary>
        /// Loads the named assemblies, keeps their types and the initializers, then runs each init
        /// task on the types it selects.
        /// </summary>
        public static async Task Init(HatfEnv env, List<string> assemblies, List<IDIBindingInitializer> initializers, List<HatfInitTaskBase> initTasks)
        {
            // Distinct drops repeated names, so each assembly's types appear once; a name that
            // can't be loaded throws and stops Init before any task runs.
            ExecutingAssemblyTypes = assemblies.Distinct().SelectMany(m => Assembly.Load(m).GetTypes()).ToList();
            DiBindingInitializers = initializers;
            foreach (var task in initTasks)
            {
                // Tasks run in list order, so a later task can rely on what an earlier one cached.
                await task.OnExecute(task.Selector(ExecutingAssemblyTypes));
            }
        }
    }

    public abstract class HatfInitTaskBase
    {
        internal readonly Func<List<Type>, List<Type>> Selector;

        protected HatfInitTaskBase(Func<List<Type>, List<Type>> selector)
        {
            Selector = selector;
        }

        public abstract Task OnExecute(List<Type> types);
    }

    /// <summary>
    /// Caches the values of every *ErrorCode enum, code to name.
    /// </summary>
    public class InitErrorCodeCacheInitTask : HatfInitTaskBase
    {
        internal static readonly Dictionary<int, string> ErrorCodes = new Dictionary<int, string>();

        public InitErrorCodeCacheInitTask() : base(list => list.Where(m => m.IsEnum && m.Name.EndsWith("ErrorCode")).ToList())
        {
        }

        public override Task OnExecute(List<Type> types)
        {
            foreach (var value in types.SelectMany(m => Enum.GetValues(m).Cast<object>()))
            {
                // A later enum with the same number overwrites the name, so if two enums both hold
                // 401, the one that comes last in type order wins. A value outside the int range
                // throws OverflowException.
                ErrorCodes[Convert.ToInt32(value)] = value.ToString();
            }
            return Task.CompletedTask;
        }
    }
}
