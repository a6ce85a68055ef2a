/*
 * Declares the base agent contract, which ExampleAgent implements by way of IPTCVFSAgent3. An
 * agent reports a label and a process id, turns a virtual path, and a rename target, into
 * translated paths, lists a directory and takes notifications. Each operation answers with a
 * PTCVFSErrorCode rather than an exception.
 */
namespace SyraDor
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The first agent interface, which IPTCVFSAgent2 and IPTCVFSAgent3 extend; the agent host
    /// takes every agent through it. Dual, so callers bind through the vtable or by these DispIds.
    /// </summary>
    [ComImport, Guid("4B87C58F-DDF6-4960-9250-9D8936D3D80C"), TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IPTCVFSAgent
    {
        /// <summary>
        /// Each getter carries the same DispId as its property, so late-bound and vtable callers
        /// reach the same accessor.
        /// </summary>
        [DispId(1)]
        string Label { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// ExampleAgent answers with its own process id, cast to uint.
        /// </summary>
        [DispId(2)]
        uint PID { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)] get; }
        /// <summary>
        /// The rename target goes in and comes back separately from the main path; ExampleAgent
        /// passes this call on to TranslatePath3, which sets both outs to null.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        PTCVFSErrorCode TranslatePath([In, MarshalAs(UnmanagedType.BStr)] string virtualPath, [In, MarshalAs(UnmanagedType.BStr)] string virtualTargetPathForRename, [In] PTCVFSOperationDetails pOpDetails, [MarshalAs(UnmanagedType.BStr)] out string pTranslatedPath, [MarshalAs(UnmanagedType.BStr)] out string pTranslatedTargetPathForRename);
        /// <summary>
        /// The entries come back as a SAFEARRAY of records, which the marshaller turns into a
        /// managed PTCVFSDirEntry array.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        PTCVFSErrorCode EnumDir([In, MarshalAs(UnmanagedType.BStr)] string pathToEnumerate, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] out PTCVFSDirEntry[] pDirEntries);
        /// <summary>
        /// Takes the same two paths as TranslatePath but returns only a code, with no translated
        /// output.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        PTCVFSErrorCode Notify([In, MarshalAs(UnmanagedType.BStr)] string virtualPath, [In, MarshalAs(UnmanagedType.BStr)] string virtualTargetPathForRename, [In] PTCVFSOperationDetails opDetail);
    }
}
