/*
 * Loads an assembly file with Assembly.LoadFrom and returns its full display name.
 */
namespace DraveTo
{
    using System;
    using System.Reflection;

    /// <summary>
    /// Deriving from MarshalByRefObject lets code in another AppDomain call this through a proxy.
    /// </summary>
    internal class FusionHelper : MarshalByRefObject
    {
        // Methods
        internal string FullAssemblyName(string assemblyfile)
        {
            return Assembly.LoadFrom(assemblyfile).FullName;
        }
    }
}
