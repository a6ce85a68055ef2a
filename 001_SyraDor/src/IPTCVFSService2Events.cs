/*
 * Declares the root and drive change events and the delegates that carry them to .NET handlers.
 * IPTCVFSService2Events_Event pairs this dispinterface with its provider, whose add_ and remove_
 * methods take these delegate types.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SyraDor
{
    /// <summary>
    /// Dispinterface through which the service reports changes to its VFS roots and drives; sinks
    /// are reached through IDispatch by DispId.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("55D16A07-45FD-48C1-BD83-EB6D53A4C849"), TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IPTCVFSService2Events
    {
        /// <summary>
        /// PreserveSig keeps the call's HRESULT from becoming an exception; the three strings
        /// arrive as BSTRs in the order process, password, changed root.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnVFSRootModified([In, MarshalAs(UnmanagedType.BStr)] string bsProcess, [In, MarshalAs(UnmanagedType.BStr)] string bsPassword, [In, MarshalAs(UnmanagedType.BStr)] string bsChangedRoot);
        /// <summary>
        /// Same shape as OnVFSRootModified, with the changed drive in place of the root.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnVFSDriveModified([In, MarshalAs(UnmanagedType.BStr)] string bsProcess, [In, MarshalAs(UnmanagedType.BStr)] string bsPassword, [In, MarshalAs(UnmanagedType.BStr)] string bsChangedDrive);
    }

    /// <summary>
    /// The delegate matches the dispinterface method parameter for parameter; ComVisible(false)
    /// keeps it out of COM's view, since only managed handlers use it.
    /// </summary>
    [ComVisible(false)]
    public delegate void IPTCVFSService2Events_OnVFSRootModifiedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string bsProcess, [In, MarshalAs(UnmanagedType.BStr)] string bsPassword, [In, MarshalAs(UnmanagedType.BStr)] string bsChangedRoot);

    [ComVisible(false)]
    public delegate void IPTCVFSService2Events_OnVFSDriveModifiedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string bsProcess, [In, MarshalAs(UnmanagedType.BStr)] string bsPassword, [In, MarshalAs(UnmanagedType.BStr)] string bsChangedDrive);
}
