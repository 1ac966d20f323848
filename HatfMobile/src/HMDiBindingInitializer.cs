/*
 * Adds no bindings to either container; start-up lists it as the default binding initializer.
 */
using HatfShared;

namespace HatfMobile
{
    public class HMDiBindingInitializer : IDIBindingInitializer
    {
        public void InitializeServiceContainer(DIContainer container)
        {
        }

        public void InitializeUserContainer(DIContainer container)
        {
        }
    }


}
