using System;
using System.Runtime.InteropServices;

namespace DraveTo
{
    /// <summary>
    /// Removes assemblies from the global assembly cache through fusion.dll's IAssemblyCache.
    /// </summary>
    internal class FusionInstall
    {
        [DllImport("fusion.dll")]
        internal static extern Int32 CreateAssemblyCache(out IAssemblyCache ppAsmCache, uint dwReserved);

        // Returns the HRESULT of UninstallAssembly.
        internal static Int32 RemoveAssemblyFromCache(string assemblyName)
        {
            IAssemblyCache cache;
            uint disposition;
            Int32 hr = CreateAssemblyCache(out cache, 0);
            if (hr != 0)
                return hr;
            return cache.UninstallAssembly(0, assemblyName, 0, out disposition);
        }
    }
}
