/*
 * Declares a COM dual interface for registering, unregistering, checking, fetching and listing
 * application records, each call taking a caller context.
 */
namespace SyraDor
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The DispIds here are 1, 2, 3, 5 and 7. Keep them, and the member order, as declared so both
    /// dispatch and vtable calls stay aligned.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("958DE414-396C-441F-95AB-4705144CFB49")]
    public interface IPTCVFSApplicationRegistry
    {
        /// <summary>
        /// The record is passed by reference to match a native pointer, and [In] limits marshaling
        /// to the callee.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        PTCVFSErrorCode RegisterApplication([In] PTCVFSCallerContext callerContext, [In] ref PTCVFSApplicationInfo pInfo);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        PTCVFSErrorCode UnregisterApplication([In] PTCVFSCallerContext callerContext, [In] ref PTCVFSApplicationInfo pInfo);
        /// <summary>
        /// The registration result comes back as an int, not a bool.
        /// </summary>
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        PTCVFSErrorCode IsApplicationRegistered([In] PTCVFSCallerContext callerContext, [In, MarshalAs(UnmanagedType.BStr)] string bstrAppName, out int pbRegistered);
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        PTCVFSErrorCode GetApplicationInfo([In] PTCVFSCallerContext callerContext, [In, MarshalAs(UnmanagedType.BStr)] string bstrAppName, out PTCVFSApplicationInfo pInfo);
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        PTCVFSErrorCode EnumRegisteredApplications([In] PTCVFSCallerContext callerContext, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] out PTCVFSApplicationInfo[] pAppInfos);
    }
}
