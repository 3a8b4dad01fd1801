/*
 * Declares the .NET Fusion global assembly cache COM interface so managed code can install, query
 * and uninstall assemblies. Being IUnknown-based, members are reached by vtable slot, so their
 * order must match the native declaration.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DraveTo
{
    [ComImport, 
    Guid("e707dcde-d1cd-11d2-bab9-00c04f8eceae"), 
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IAssemblyCache
    {
        // Methods
        [PreserveSig]
        Int32 UninstallAssembly(
            uint dwFlags,
            [MarshalAs(UnmanagedType.LPWStr)] String pszAssemblyName,
            nint pvReserved,
            out uint pulDisposition);
                    
        /// <summary>
        /// With PreserveSig each method returns its raw HRESULT instead of throwing, so callers
        /// must check it.
        /// </summary>
        [PreserveSig]
        Int32 QueryAssemblyInfo(
            uint dwFlags,
            [MarshalAs(UnmanagedType.LPWStr)] String pszAssemblyName,
            nint pAsmInfo);
                    
        /// <summary>
        /// The created item comes back as a raw pointer, not a marshaled object.
        /// </summary>
        [PreserveSig]
        Int32 CreateAssemblyCacheItem(
            uint dwFlags,
            nint pvReserved,
            out nint ppAsmItem,
            [MarshalAs(UnmanagedType.LPWStr)] String pszAssemblyName);
                    
        [PreserveSig]
        Int32 CreateAssemblyScavenger(out object ppAsmScavenger);
                    
        [PreserveSig]
        Int32 InstallAssembly(
            uint dwFlags,
            [MarshalAs(UnmanagedType.LPWStr)] String pszManifestFilePath,
            nint pvReserved);
    }
}
