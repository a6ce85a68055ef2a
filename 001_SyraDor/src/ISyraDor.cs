/*
 * Declares a COM dual interface for adding and removing agent objects.
 */
namespace SyraDor
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("E06B5163-3A49-41B0-960C-82D0A237D764"), TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ISyraDor
    {
        /// <summary>
        /// The agent is passed as a COM interface pointer. Managed implementations, including
        /// IPTCVFSAgent2 and IPTCVFSAgent3 objects, go through a COM callable wrapper.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        PTCVFSErrorCode RegisterAgent([In, MarshalAs(UnmanagedType.Interface)] IPTCVFSAgent pAgent);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        PTCVFSErrorCode UnregisterAgent([In, MarshalAs(UnmanagedType.Interface)] IPTCVFSAgent pAgent);
    }
}
