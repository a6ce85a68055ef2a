/*
 * Declares a dispatch-only callback interface that reports an application record being added,
 * deleted or modified, each call with a user ID string.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SyraDor
{
    /// <summary>
    /// Callbacks arrive through IDispatch::Invoke by DispId, so the IDs 1 to 3 must match the event
    /// source, while member order does not.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("7EE6676F-073A-4E3F-9D0F-F1FE2956A116"), TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IPTCVFSApplicationRegistry2Events
    {
        [DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnApplicationAdded([In, MarshalAs(UnmanagedType.BStr)] string bstrUserID, [In] ref PTCVFSApplicationInfo pInfo);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void OnApplicationDeleted([In, MarshalAs(UnmanagedType.BStr)] string bstrUserID, [In] ref PTCVFSApplicationInfo pInfo);
        /// <summary>
        /// Modified delivers both the old and the new record.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void OnApplicationModified([In, MarshalAs(UnmanagedType.BStr)] string bstrUserID, [In] ref PTCVFSApplicationInfo pInfoOld, [In] ref PTCVFSApplicationInfo pInfoNew);
    }
}
