using System;
using System.Linq;
using System.Reflection;

namespace GalsaLin
{
    public static class Plugins
    {
        /// <summary>
        /// The concrete classes of the assembly that implement the interface. Types that can't be loaded
        /// (e.g. views whose framework is absent) are left out.
        /// </summary>
        public static Type[] GetInterfaceImplementingTypes(Assembly assembly, Type interfaceType)
        {
            Type[] types;
            // Types contains null for every type that failed to load; those nulls are dropped and
            // the rest are kept.
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }

            // IsAssignableFrom also accepts a base class here, not only an interface.
            return types.Where(x => x.IsClass && !x.IsAbstract && interfaceType.IsAssignableFrom(x)).ToArray();
        }
    }
}
