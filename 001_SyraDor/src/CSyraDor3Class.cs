/*
 * Wraps the third-generation COM coclass, which keeps the agent registration calls of the earlier
 * classes under DispIds 1 to 4 and adds IPTCVFSAgent3 registration. It also takes folder-change
 * notices, a quit request and stub-folder management tied to an agent. Subscribers can listen on
 * three event source interfaces, listed in one NUL-separated ComSourceInterfaces string.
 */
using System.Runtime.InteropServices;

namespace SyraDor
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("635F44EC-87BA-4653-B76B-A3C647BCB64C")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComSourceInterfaces("SyraDor.ISyraDor3Events\0SyraDor.ISyraDor2Events\0SyraDor.ISyraDorEvents\0\0")]
	[ComImport]
	public class CSyraDor3Class : ISyraDor3, CSyraDor3, ISyraDor3Events_Event, ISyraDor2Events_Event, ISyraDorEvents_Event
	{
		[DispId(1)]
		public virtual extern PTCVFSErrorCode RegisterAgent([MarshalAs(UnmanagedType.Interface), In] IPTCVFSAgent pAgent);

		[DispId(2)]
		public virtual extern PTCVFSErrorCode UnregisterAgent([MarshalAs(UnmanagedType.Interface), In] IPTCVFSAgent pAgent);

		[DispId(3)]
		public virtual extern PTCVFSErrorCode RegisterAgent2([In, MarshalAs(UnmanagedType.Interface)] IPTCVFSAgent2 pAgent);

		[DispId(4)]
		public virtual extern PTCVFSErrorCode UnregisterAgent2([In, MarshalAs(UnmanagedType.Interface)] IPTCVFSAgent2 pAgent);

		[DispId(5)]
		public virtual extern PTCVFSErrorCode RegisterAgent3([In, MarshalAs(UnmanagedType.Interface)] IPTCVFSAgent3 pAgent);

		[DispId(6)]
		public virtual extern PTCVFSErrorCode UnregisterAgent3([In, MarshalAs(UnmanagedType.Interface)] IPTCVFSAgent3 pAgent);

		/// <summary>
		/// The filter and action codes travel as raw unsigned integers, and nothing on the managed
		/// side checks them.
		/// </summary>
		[DispId(7)]
		public virtual extern PTCVFSErrorCode FolderChangeNotification([In, MarshalAs(UnmanagedType.BStr)] string virtualPath, [In] uint filter, [In] uint action);

		[DispId(8)]
		public virtual extern PTCVFSErrorCode Quit();

		/// <summary>
		/// Removal takes only the agent and the path, so the stubFolderType given here is not
		/// needed to undo the add.
		/// </summary>
		[DispId(9)]
		public virtual extern PTCVFSErrorCode AddVFSStubFolder([In, MarshalAs(UnmanagedType.Interface)] IPTCVFSAgent3 pAgent, [In, MarshalAs(UnmanagedType.BStr)] string stubFolderPath, [In] uint stubFolderType);

		[DispId(10)]
		public virtual extern PTCVFSErrorCode RemoveVFSStubFolder([In, MarshalAs(UnmanagedType.Interface)] IPTCVFSAgent3 pAgent, [In, MarshalAs(UnmanagedType.BStr)] string stubFolderPath);

		public virtual extern event ISyraDor3Events_OnVFSTerminateEventHandler OnVFSTerminate;

		public virtual extern event ISyraDor2Events_OnProcessTerminatedEventHandler OnProcessTerminated;

		public virtual extern event ISyraDorEvents_OnAgentReleasedEventHandler OnAgentReleased;
	}
}
