/*
 * Wraps a COM server-registry coclass so managed code can register, remove, look up and list
 * servers by name or URL, and subscribe to its change notifications. Every method is extern and is
 * carried out by the COM object found through the Guid. The three events come from the
 * IPTCVFSServerRegistry2Events source interface named in ComSourceInterfaces.
 */
using System.Runtime.InteropServices;

namespace SyraDor
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("B6E929C6-1527-4323-9087-925936A0DF86")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComSourceInterfaces(typeof(IPTCVFSServerRegistry2Events))]
	[ComImport]
	public class CPTCVFSServerRegistry2Class : IPTCVFSServerRegistry2, CPTCVFSServerRegistry2, IPTCVFSServerRegistry2Events_Event
	{
		[DispId(1)]
		public virtual extern PTCVFSErrorCode RegisterServer([In] PTCVFSCallerContext callerContext, [In] ref PTCVFSServerInfo pInfo);

		[DispId(2)]
		public virtual extern PTCVFSErrorCode UnregisterServer([In] PTCVFSCallerContext callerContext, [In, MarshalAs(UnmanagedType.BStr)] string pbstrName);

		[DispId(3)]
		public virtual extern PTCVFSErrorCode IsNameRegistered([In] PTCVFSCallerContext callerContext, [In, MarshalAs(UnmanagedType.BStr)] string pbstrName, out int pbRegistered);

		[DispId(4)]
		public virtual extern PTCVFSErrorCode IsURLRegistered([In] PTCVFSCallerContext callerContext, [In, MarshalAs(UnmanagedType.BStr)] string pbstrURL, out int pbRegistered);

		[DispId(5)]
		public virtual extern PTCVFSErrorCode GetServerInfoByName([In] PTCVFSCallerContext callerContext, [In, MarshalAs(UnmanagedType.BStr)] string pbstrName, out PTCVFSServerInfo pInfo);

		[DispId(6)]
		public virtual extern PTCVFSErrorCode GetServerInfoByURL([In] PTCVFSCallerContext callerContext, [In, MarshalAs(UnmanagedType.BStr)] string pbstrURL, out PTCVFSServerInfo pInfo);

		/// <summary>
		/// The servers come back as one SAFEARRAY of VT_RECORD structures, which the marshaller
		/// turns into a managed PTCVFSServerInfo array.
		/// </summary>
		[DispId(7)]
		public virtual extern PTCVFSErrorCode EnumRegisteredServers([In] PTCVFSCallerContext callerContext, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] out PTCVFSServerInfo[] pServerInfos);

		/// <summary>
		/// These events have no managed delegate field; subscribing is handled through the
		/// connection point for IPTCVFSServerRegistry2Events.
		/// </summary>
		public virtual extern event IPTCVFSServerRegistry2Events_OnServerAddedEventHandler OnServerAdded;

		public virtual extern event IPTCVFSServerRegistry2Events_OnServerDeletedEventHandler OnServerDeleted;

		public virtual extern event IPTCVFSServerRegistry2Events_OnServerModifiedEventHandler OnServerModified;
	}
}
