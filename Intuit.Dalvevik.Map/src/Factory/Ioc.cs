namespace Intuit.Dalvevik.Map.Factory
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The application's service container: a service is registered under its interface, as an
    /// instance, a factory, or an implementation type, and resolved by that interface.
    /// </summary>
    public static class Ioc
    {
        private static readonly Dictionary<Type, Func<object>> registrations = new Dictionary<Type, Func<object>>();

        public static void Register<T>(T instance)
        {
            Set(typeof(T), () => instance);
        }

        public static void Register<T>(Func<T> factory)
        {
            Set(typeof(T), () => factory());
        }

        /// <summary>
        /// Registers an implementation type, created anew on each resolve, or once when singleton.
        /// </summary>
        public static void Register<T, TImplementation>(bool singleton = false) where TImplementation : T, new()
        {
            if (singleton)
            {
                Lazy<TImplementation> single = new Lazy<TImplementation>(() => new TImplementation());
                Set(typeof(T), () => single.Value);
            }
            else
            {
                Set(typeof(T), () => new TImplementation());
            }
        }

        public static T Resolve<T>()
        {
            Func<object> factory;
            lock (registrations)
            {
                if (!registrations.TryGetValue(typeof(T), out factory))
                {
                    throw new InvalidOperationException("No service registered for " + typeof(T).FullName);
                }
            }

            return (T)factory();
        }

        public static T TryResolve<T>()
        {
            Func<object> factory;
            lock (registrations)
            {
                if (!registrations.TryGetValue(typeof(T), out factory))
                {
                    return default(T);
                }
            }

            return (T)factory();
        }

        private static void Set(Type type, Func<object> factory)
        {
            lock (registrations)
            {
                registrations[type] = factory;
            }
        }
    }
}
