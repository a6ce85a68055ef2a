/*
 * Wraps the first-generation COM coclass. Agents are registered and unregistered by IPTCVFSAgent
 * interface pointer, and the agent-released event arrives through the single ISyraDorEvents source
 * interface, whose string ends in a double NUL.
 */
using System.Runtime.InteropServices;

namespace SyraDor
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("232BC953-44A7-41BF-A3DA-487F3E06EC8C")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	[ComSourceInterfaces("SyraDor.ISyraDorEvents\0\0")]
	public class CSyraDorClass : ISyraDor, CSyraDor, ISyraDorEvents_Event
	{
		[DispId(1)]
		public virtual extern PTCVFSErrorCode RegisterAgent([MarshalAs(UnmanagedType.Interface), In] IPTCVFSAgent pAgent);

		[DispId(2)]
		public virtual extern PTCVFSErrorCode UnregisterAgent([In, MarshalAs(UnmanagedType.Interface)] IPTCVFSAgent pAgent);

		public virtual extern event ISyraDorEvents_OnAgentReleasedEventHandler OnAgentReleased;
	}
}
