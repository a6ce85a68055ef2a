/*
 * Declares a derived COM dual interface that repeats all five registry members with the same
 * DispIds and order, so its vtable lines up with the base layout.
 */
namespace SyraDor
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport interfaces do not inherit base vtable slots, so these redeclared members hide
    /// those of IPTCVFSApplicationRegistry.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("2D0D974D-60D4-48EB-B0AC-B4A18872A4C3")]
    public interface IPTCVFSApplicationRegistry2 : IPTCVFSApplicationRegistry
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        PTCVFSErrorCode RegisterApplication([In] PTCVFSCallerContext callerContext, [In] ref PTCVFSApplicationInfo pInfo);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        PTCVFSErrorCode UnregisterApplication([In] PTCVFSCallerContext callerContext, [In] ref PTCVFSApplicationInfo pInfo);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        PTCVFSErrorCode IsApplicationRegistered([In] PTCVFSCallerContext callerContext, [In, MarshalAs(UnmanagedType.BStr)] string bstrAppName, out int pbRegistered);
        /// <summary>
        /// The callee fills the out record, and the marshaler copies it into a new managed struct
        /// value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        PTCVFSErrorCode GetApplicationInfo([In] PTCVFSCallerContext callerContext, [In, MarshalAs(UnmanagedType.BStr)] string bstrAppName, out PTCVFSApplicationInfo pInfo);
        /// <summary>
        /// The SAFEARRAY of records becomes a managed array whose length is the number of records
        /// the callee returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        PTCVFSErrorCode EnumRegisteredApplications([In] PTCVFSCallerContext callerContext, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] out PTCVFSApplicationInfo[] pAppInfos);
    }
}
