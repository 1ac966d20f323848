/*
 * Wraps a Unity container behind resolve and bind calls and builds two levels of containers: one
 * service container on a fresh root, and user containers made as children of a given parent. Each
 * new container is filled by every initializer in Hatf.DiBindingInitializers, in list order, so
 * Hatf.Init must set that list first or the container holds only the wrapper itself.
 */
using System;
using System.Collections.Generic;
using Unity;

namespace HatfShared
{
    /// <summary>
    /// Unity container wrapper; it registers itself so [Dependency] DIContainer fields fill.
    /// </summary>
    public class DIContainer
    {
        internal readonly IUnityContainer UnityContainer;

        public DIContainer(IUnityContainer unityContainer)
        {
            UnityContainer = unityContainer;
            // In a child container this registration hides the parent's, so resolving DIContainer
            // from a child gives the child's wrapper.
            UnityContainer.RegisterInstance(this);
        }

        public T Resolve<T>()
        {
            return UnityContainer.Resolve<T>();
        }

        /// <summary>
        /// Only a failed resolution is caught; it gives false with value at its default, null for a
        /// reference type or 0 for an int. Any other exception still propagates.
        /// </summary>
        public bool TryResolve<T>(out T value)
        {
            try
            {
                value = UnityContainer.Resolve<T>();
                return true;
            }
            catch (ResolutionFailedException)
            {
                value = default(T);
                return false;
            }
        }

        public void Bind(Type type)
        {
            UnityContainer.RegisterType(type);
        }

        public void Bind<T>()
        {
            UnityContainer.RegisterType<T>();
        }

        /// <summary>
        /// Registered under the type argument T, not the runtime type, so
        /// BindInstance&lt;IUtilityService&gt;(service) is found only through IUtilityService.
        /// </summary>
        public void BindInstance<T>(T instance)
        {
            UnityContainer.RegisterInstance(instance);
        }

        /// <summary>
        /// A later registration replaces the earlier one for the same type.
        /// </summary>
        public void RebindInstance<T>(T instance)
        {
            UnityContainer.RegisterInstance(instance);
        }
    }

    public interface IDIBindingInitializer
    {
        void InitializeServiceContainer(DIContainer container);

        void InitializeUserContainer(DIContainer container);
    }

    /// <summary>
    /// Builds the containers and runs the binding initializers that Hatf.Init kept.
    /// </summary>
    public class HatfContainerFactory
    {
        public static DIContainer CreateServiceContainer()
        {
            var container = new DIContainer(new UnityContainer());
            foreach (var initializer in Hatf.DiBindingInitializers)
            {
                initializer.InitializeServiceContainer(container);
            }
            return container;
        }

        public static DIContainer CreateUserContainer(DIContainer parent)
        {
            // The child falls back to the parent for types it doesn't register, and its own
            // bindings leave the parent unchanged.
            var container = new DIContainer(parent.UnityContainer.CreateChildContainer());
            foreach (var initializer in Hatf.DiBindingInitializers)
            {
                initializer.InitializeUserContainer(container);
            }
            return container;
        }
    }
}
