// Stand-in for Melsatra's service container (SC): one registered instance per type.
using System;
using System.Collections.Generic;

namespace Melsatra
{
    public static class SC
    {
        private static readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        /// <summary>A later registration of the same type replaces the earlier one.</summary>
        public static void Register<T>(T service)
        {
            _services[typeof(T)] = service;
        }

        public static T Resolve<T>()
        {
            if (!TryResolve(out T service))
            {
                throw new InvalidOperationException("service not registered: " + typeof(T).Name);
            }
            return service;
        }

        public static bool TryResolve<T>(out T service)
        {
            if (_services.TryGetValue(typeof(T), out var found))
            {
                service = (T)found;
                return true;
            }
            service = default(T);
            return false;
        }
    }
}
