/*
 * Exposes a second-generation COM coclass that accepts agent objects by interface pointer. It has
 * separate register and unregister calls for IPTCVFSAgent and IPTCVFSAgent2, and it raises its own
 * process-terminated event as well as the older agent-released event.
 */
using System.Runtime.InteropServices;

namespace SyraDor
{
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("6AACEE5C-645E-4F7C-8CA5-2C590C0B7D16")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("SyraDor.ISyraDor2Events\0SyraDor.ISyraDorEvents\0\0")]
	[ComImport]
	public class CSyraDor2Class : ISyraDor2, CSyraDor2, ISyraDor2Events_Event, ISyraDorEvents_Event
	{
		[DispId(1)]
		public virtual extern PTCVFSErrorCode RegisterAgent([MarshalAs(UnmanagedType.Interface), In] IPTCVFSAgent pAgent);

		[DispId(2)]
		public virtual extern PTCVFSErrorCode UnregisterAgent([MarshalAs(UnmanagedType.Interface), In] IPTCVFSAgent pAgent);

		[DispId(3)]
		public virtual extern PTCVFSErrorCode RegisterAgent2([MarshalAs(UnmanagedType.Interface), In] IPTCVFSAgent2 pAgent);

		[DispId(4)]
		public virtual extern PTCVFSErrorCode UnregisterAgent2([MarshalAs(UnmanagedType.Interface), In] IPTCVFSAgent2 pAgent);

		/// <summary>
		/// Both event sources are listed in ComSourceInterfaces as one NUL-separated string ending
		/// in a double NUL, so either event interface can be subscribed.
		/// </summary>
		public virtual extern event ISyraDor2Events_OnProcessTerminatedEventHandler OnProcessTerminated;

		public virtual extern event ISyraDorEvents_OnAgentReleasedEventHandler OnAgentReleased;
	}
}
