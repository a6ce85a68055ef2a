/*
 * Delegate with OnApplicationModified's parameters, old record then new; ComVisible(false) hides
 * it from COM.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SyraDor
{
	[ComVisible(false)]
	public delegate void IPTCVFSApplicationRegistry2Events_OnApplicationModifiedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string bstrUserID, [In] ref PTCVFSApplicationInfo pInfoOld, [In] ref PTCVFSApplicationInfo pInfoNew);
}
