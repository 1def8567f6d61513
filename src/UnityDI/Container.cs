using System;
using System.Collections.Generic;
using System.Reflection;
using UnityDI.Providers;

namespace UnityDI
{
    /// <summary>
    /// Holds one object provider per registered type, resolves objects through them and injects
    /// them into the properties marked with <see cref="DependencyAttribute"/>.
    /// </summary>
    public sealed class Container
    {
        private readonly Dictionary<Type, IProviderWrapper> providers = new Dictionary<Type, IProviderWrapper>();

        /// <summary>
        /// The object is created and built up on the first request for it.
        /// </summary>
        public void RegisterSingleton<T>() where T : class, new()
        {
            providers[typeof(T)] = new ProviderWrapper<T>(new SingletonProvider<T>());
        }

        public void RegisterInstance<T>(T instance) where T : class
        {
            providers[typeof(T)] = new ProviderWrapper<T>(new InstanceProvider<T>(instance));
        }

        public T Resolve<T>() where T : class
        {
            return (T) Resolve(typeof(T));
        }

        /// <summary>
        /// Sets every public property marked as a dependency, then tells an IDependent object
        /// that its dependencies are in place.
        /// </summary>
        public void BuildUp(object obj)
        {
            foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanWrite && property.IsDefined(typeof(DependencyAttribute), true))
                {
                    property.SetValue(obj, Resolve(property.PropertyType), null);
                }
            }

            var dependent = obj as IDependent;
            if (dependent != null)
            {
                dependent.OnInjected();
            }
        }

        private object Resolve(Type type)
        {
            IProviderWrapper provider;
            if (!providers.TryGetValue(type, out provider))
            {
                throw new InvalidOperationException("No provider registered for " + type.FullName);
            }
            return provider.GetObject(this);
        }

        private sealed class ProviderWrapper<T> : IProviderWrapper where T : class
        {
            private readonly IObjectProvider<T> provider;

            public ProviderWrapper(IObjectProvider<T> provider)
            {
                this.provider = provider;
            }

            public object GetObject(Container container)
            {
                return provider.GetObject(container);
            }
        }
    }
}
