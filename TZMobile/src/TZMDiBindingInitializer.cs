/*
 * Registers the app's types in the user container: every request class and the preference wrapper.
 */
using System.Linq;
using HatfShared;

namespace TZMobile
{
    public class TZMDiBindingInitializer:IDIBindingInitializer
    {
        public void InitializeServiceContainer(DIContainer container)
        {
            
        }

        public void InitializeUserContainer(DIContainer container)
        {
            // Only types whose direct base is TZHttpRequestBase match, so a class derived from
            // another request class is not bound.
            var requestTypes = Hatf.ExecutingAssemblyTypes.Where(m => m.BaseType == typeof(TZHttpRequestBase));
            foreach (var requestType in requestTypes)
            {
                container.Bind(requestType);
            }

            container.Bind<TZMPrefs>();
        }
    }
}
