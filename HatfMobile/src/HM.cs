/*
 * Holds the process-wide user container that start-up stores once the service and user containers
 * are built. It also provides handlers that log unhandled exceptions and unobserved task
 * exceptions.
 */
using HatfShared;
using System;
using System.Threading.Tasks;

namespace HatfMobile
{
    public class HM
    {
        private static DIContainer _container;

        public static DIContainer Container => _container;

        internal static void SetUserContainer(DIContainer container)
        {
            _container = container;
        }

        public static void OnUnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            HLogger.Error(HLogTag.Misc, (Exception)args.ExceptionObject, "Unhandled Exception! IsTerminating {0}", args.IsTerminating);
        }

        public static void OnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs args)
        {
            // Marking the exception observed stops the runtime from escalating it as unobserved;
            // the error is logged either way.
            if (!args.Observed)
            {
                args.SetObserved();
            }
            HLogger.Error(HLogTag.Misc, args.Exception, $"Unobserved Task Exception!");
        }
    }
}
