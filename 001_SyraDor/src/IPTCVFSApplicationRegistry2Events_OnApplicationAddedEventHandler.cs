/*
 * Delegate with OnApplicationAdded's parameters; ComVisible(false) hides the type from COM.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SyraDor
{
	[ComVisible(false)]
	public delegate void IPTCVFSApplicationRegistry2Events_OnApplicationAddedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string bstrUserID, [In] ref PTCVFSApplicationInfo pInfo);
}
