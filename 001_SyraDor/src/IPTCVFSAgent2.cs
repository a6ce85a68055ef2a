/*
 * Declares a COM dual interface for calling an agent object. It covers path translation for plain
 * and rename operations, directory listing, change notification, opening, committing and rolling
 * back transactions, and item lookup by criteria. No member has a managed body, so every call goes
 * through the COM object's vtable. Strings travel as BSTRs, and lists come back as SAFEARRAYs of
 * records that are copied into managed arrays.
 */
namespace SyraDor
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid must equal the native interface ID. The member order must match the native vtable:
    /// inserting, removing or reordering members shifts every later slot, so early-bound calls
    /// would reach the wrong method. Late-bound callers use the DispIds instead.
    /// </summary>
    [ComImport, Guid("81141116-0AFC-423A-8CBC-611010372ECF"), TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IPTCVFSAgent2 : IPTCVFSAgent
    {
        [DispId(1)]
        string Label { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(2)]
        uint PID { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)] get; }
        /// <summary>
        /// No PreserveSig is set, so a failing HRESULT throws a COMException, and on success the
        /// PTCVFSErrorCode is read from the trailing return pointer. Both out paths are
        /// callee-allocated BSTRs that the marshaler turns into managed strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        PTCVFSErrorCode TranslatePath([In, MarshalAs(UnmanagedType.BStr)] string virtualPath, [In, MarshalAs(UnmanagedType.BStr)] string virtualTargetPathForRename, [In] PTCVFSOperationDetails pOpDetails, [MarshalAs(UnmanagedType.BStr)] out string pTranslatedPath, [MarshalAs(UnmanagedType.BStr)] out string pTranslatedTargetPathForRename);
        /// <summary>
        /// The VT_RECORD SAFEARRAY is marshaled through the record's type information, so
        /// PTCVFSDirEntry must keep the native layout.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        PTCVFSErrorCode EnumDir([In, MarshalAs(UnmanagedType.BStr)] string pathToEnumerate, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] out PTCVFSDirEntry[] pDirEntries);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        PTCVFSErrorCode Notify([In, MarshalAs(UnmanagedType.BStr)] string virtualPath, [In, MarshalAs(UnmanagedType.BStr)] string virtualTargetPathForRename, [In] PTCVFSOperationDetails opDetail);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        PTCVFSErrorCode EnumDir2([In, MarshalAs(UnmanagedType.BStr)] string pathToEnumerate, [In] PTCVFSOperationDetails opDetail, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] out PTCVFSDirEntry[] pDirEntries);
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        PTCVFSErrorCode OpenTransaction([In] PTCVFSCallerContext callerContext, [In, MarshalAs(UnmanagedType.BStr)] string bstrTxContext, [In] uint ulTxType);
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        PTCVFSErrorCode CommitTransaction([In] PTCVFSCallerContext callerContext, [In, MarshalAs(UnmanagedType.BStr)] string bstrTxContext, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] out PTCVFSConflict[] pConflicts);
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        PTCVFSErrorCode RollbackTransaction([In] PTCVFSCallerContext callerContext, [In, MarshalAs(UnmanagedType.BStr)] string bstrTxContext, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] out PTCVFSConflict[] pConflicts);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(10)]
        PTCVFSErrorCode GetItemInfos([In] PTCVFSCallerContext callerContext, [In, MarshalAs(UnmanagedType.BStr)] string bstrSearchCriteria, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] out PTCVFSItemInfo[] pItemInfos);
        /// <summary>
        /// searchCriteria is marshaled the other way, from a managed array into a SAFEARRAY of
        /// records for the callee.
        /// </summary>
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        PTCVFSErrorCode SearchItemInfos([In] PTCVFSCallerContext callerContext, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] PTCVFSSearchCriteria[] searchCriteria, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] out PTCVFSItemInfo[] pItemInfos);
    }
}
