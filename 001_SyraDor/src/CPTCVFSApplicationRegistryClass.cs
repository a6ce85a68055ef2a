/*
 * Declares the managed face of a COM application registry coclass. Creating an instance asks COM
 * for the object with the given Guid, and each extern method forwards to that object. Names travel
 * as BSTRs, and caller contexts and info records travel as marshalled structures. Results come
 * back as PTCVFSErrorCode values, and lookups fill out parameters.
 */
using System.Runtime.InteropServices;

namespace SyraDor
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("F827E289-6A48-49F9-90B1-75EA921DAEFB")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public class CPTCVFSApplicationRegistryClass : IPTCVFSApplicationRegistry, CPTCVFSApplicationRegistry
	{
		[DispId(1)]
		public virtual extern PTCVFSErrorCode RegisterApplication([In] PTCVFSCallerContext callerContext, [In] ref PTCVFSApplicationInfo pInfo);

		[DispId(2)]
		public virtual extern PTCVFSErrorCode UnregisterApplication([In] PTCVFSCallerContext callerContext, [In] ref PTCVFSApplicationInfo pInfo);

		[DispId(3)]
		public virtual extern PTCVFSErrorCode IsApplicationRegistered([In] PTCVFSCallerContext callerContext, [In, MarshalAs(UnmanagedType.BStr)] string bstrAppName, out int pbRegistered);

		[DispId(5)]
		public virtual extern PTCVFSErrorCode GetApplicationInfo([In] PTCVFSCallerContext callerContext, [In, MarshalAs(UnmanagedType.BStr)] string bstrAppName, out PTCVFSApplicationInfo pInfo);

		[DispId(7)]
		public virtual extern PTCVFSErrorCode EnumRegisteredApplications([In] PTCVFSCallerContext callerContext, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] out PTCVFSApplicationInfo[] pAppInfos);
	}
}
