/*
 * Holds a COM wrapper for an application registry that raises added, deleted and modified events,
 * together with the event provider that turns managed subscriptions into connection-point
 * advisories. On the first add, the provider asks the weakly held registry object for a connection
 * point. Each handler then gets its own sink helper, advised separately and kept with its cookie.
 * Removing a handler unadvises the first matching helper, and after the last removal the
 * connection point is released so the next add looks it up again. Every add and remove locks the
 * provider itself.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace SyraDor
{
	/// <summary>
	/// Has the same methods and DispIds as the first application registry wrapper, plus three
	/// events that reach managed code through IPTCVFSApplicationRegistry2Events_EventProvider
	/// below.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("FA708A6F-3D6C-43F4-B0F0-CD10E6CD5D5E")]
	[ComImport]
	[ComSourceInterfaces(typeof(IPTCVFSApplicationRegistry2Events))]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class CPTCVFSApplicationRegistry2Class : IPTCVFSApplicationRegistry2, CPTCVFSApplicationRegistry2, IPTCVFSApplicationRegistry2Events_Event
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

		public virtual extern event IPTCVFSApplicationRegistry2Events_OnApplicationAddedEventHandler OnApplicationAdded;

		public virtual extern event IPTCVFSApplicationRegistry2Events_OnApplicationDeletedEventHandler OnApplicationDeleted;

		public virtual extern event IPTCVFSApplicationRegistry2Events_OnApplicationModifiedEventHandler OnApplicationModified;
	}

	internal sealed partial class IPTCVFSApplicationRegistry2Events_EventProvider : IPTCVFSApplicationRegistry2Events_Event, IDisposable
	{
		/// <summary>
		/// Held weakly so the provider does not keep the COM registry object alive. If that object
		/// has been collected, Target is null and Init cannot reach a connection point.
		/// </summary>
		private WeakReference m_wkConnectionPointContainer;
		/// <summary>
		/// Holds one sink helper per added handler, for all three events, in the order added. It is
		/// null until the first add and becomes null again after the last remove.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null means no connection is open; each add method tests this to decide whether Init must
		/// run.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Looks up the connection point whose interface ID is built from the 16 bytes below, then
		/// starts an empty helper list. Any earlier list is replaced, which is why every caller
		/// runs it only while m_ConnectionPoint is null.
		/// </summary>
		private void Init()
		{
			IConnectionPoint ppCP;
			Guid guid2;
			byte[] array = new byte[16];
			array[0] = 111;
			array[1] = 103;
			array[2] = 230;
			array[3] = 126;
			array[4] = 58;
			array[5] = 7;
			array[6] = 63;
			array[7] = 78;
			array[8] = 157;
			array[9] = 15;
			array[10] = 241;
			array[11] = 254;
			array[12] = 41;
			array[13] = 86;
			array[14] = 161;
			array[15] = 22;
			guid2 = new Guid(array);
			((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref guid2, out ppCP);
			m_ConnectionPoint = (IConnectionPoint)(object)ppCP;
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Creates a sink helper for this one handler and advises it, so each subscribed helper has
		/// its own connection. Adding the same delegate twice creates two helpers and two
		/// advisories, and it must then be removed twice.
		/// </summary>
		public void add_OnApplicationAdded(IPTCVFSApplicationRegistry2Events_OnApplicationAddedEventHandler h)
		{
			bool lockTaken = false;
			IPTCVFSApplicationRegistry2Events_SinkHelper iPTCVFSApplicationRegistry2Events_SinkHelper;
			int pdwCookie;
			try
			{
				// The lockTaken form of Enter lets the finally block release the lock only if it
				// was really acquired.
				Monitor.Enter((object)this, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				iPTCVFSApplicationRegistry2Events_SinkHelper = new IPTCVFSApplicationRegistry2Events_SinkHelper();
				pdwCookie = 0;
				m_ConnectionPoint.Advise((object)iPTCVFSApplicationRegistry2Events_SinkHelper, out pdwCookie);
				iPTCVFSApplicationRegistry2Events_SinkHelper.m_dwCookie = pdwCookie;
				// Only the Added delegate field is set on this helper, which lets each remove
				// method match just its own event.
				iPTCVFSApplicationRegistry2Events_SinkHelper.m_OnApplicationAddedDelegate = h;
				m_aEventSinkHelpers.Add((object)iPTCVFSApplicationRegistry2Events_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit((object)this);
				}
			}
		}

		/// <summary>
		/// Finds the first helper whose Added delegate equals h, removes it from the list and
		/// unadvises its cookie. Nothing happens if the list is null or nothing matches. A helper
		/// holding the same delegate for another event is not touched, because only the Added field
		/// is compared.
		/// </summary>
		public void remove_OnApplicationAdded(IPTCVFSApplicationRegistry2Events_OnApplicationAddedEventHandler h)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter((object)this, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					// count is read before RemoveAt, and the loop breaks right after a match, so
					// the stale count never indexes past the shortened list.
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						IPTCVFSApplicationRegistry2Events_SinkHelper iPTCVFSApplicationRegistry2Events_SinkHelper = (IPTCVFSApplicationRegistry2Events_SinkHelper)m_aEventSinkHelpers[i];
						if (iPTCVFSApplicationRegistry2Events_SinkHelper.m_OnApplicationAddedDelegate != null && iPTCVFSApplicationRegistry2Events_SinkHelper.m_OnApplicationAddedDelegate.Equals(h))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(iPTCVFSApplicationRegistry2Events_SinkHelper.m_dwCookie);
							// count is the size before removal, so count <= 1 means the list is
							// now empty. Example: with two handlers added, the first remove sees
							// count 2 and the connection stays open. The second remove sees count
							// 1, so the connection point is released and both fields become null,
							// and a later add runs Init again.
							if (count <= 1)
							{
								Marshal.ReleaseComObject((object)m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit((object)this);
				}
			}
		}

		/// <summary>
		/// Follows the same steps as add_OnApplicationAdded, but stores the handler in the Deleted
		/// delegate field.
		/// </summary>
		public void add_OnApplicationDeleted(IPTCVFSApplicationRegistry2Events_OnApplicationDeletedEventHandler h)
		{
			bool lockTaken = false;
			IPTCVFSApplicationRegistry2Events_SinkHelper iPTCVFSApplicationRegistry2Events_SinkHelper;
			int pdwCookie;
			try
			{
				Monitor.Enter((object)this, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				iPTCVFSApplicationRegistry2Events_SinkHelper = new IPTCVFSApplicationRegistry2Events_SinkHelper();
				pdwCookie = 0;
				m_ConnectionPoint.Advise((object)iPTCVFSApplicationRegistry2Events_SinkHelper, out pdwCookie);
				iPTCVFSApplicationRegistry2Events_SinkHelper.m_dwCookie = pdwCookie;
				iPTCVFSApplicationRegistry2Events_SinkHelper.m_OnApplicationDeletedDelegate = h;
				m_aEventSinkHelpers.Add((object)iPTCVFSApplicationRegistry2Events_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit((object)this);
				}
			}
		}

		/// <summary>
		/// Matches and tears down as remove_OnApplicationAdded does, but compares only the Deleted
		/// field. All three events share one list, so the connection closes only when no helper of
		/// any kind remains.
		/// </summary>
		public void remove_OnApplicationDeleted(IPTCVFSApplicationRegistry2Events_OnApplicationDeletedEventHandler h)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter((object)this, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						IPTCVFSApplicationRegistry2Events_SinkHelper iPTCVFSApplicationRegistry2Events_SinkHelper = (IPTCVFSApplicationRegistry2Events_SinkHelper)m_aEventSinkHelpers[i];
						if (iPTCVFSApplicationRegistry2Events_SinkHelper.m_OnApplicationDeletedDelegate != null && iPTCVFSApplicationRegistry2Events_SinkHelper.m_OnApplicationDeletedDelegate.Equals(h))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(iPTCVFSApplicationRegistry2Events_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject((object)m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit((object)this);
				}
			}
		}

		/// <summary>
		/// Follows the same steps as the other add methods, storing the handler in the Modified
		/// delegate field.
		/// </summary>
		public void add_OnApplicationModified(IPTCVFSApplicationRegistry2Events_OnApplicationModifiedEventHandler h)
		{
			bool lockTaken = false;
			IPTCVFSApplicationRegistry2Events_SinkHelper iPTCVFSApplicationRegistry2Events_SinkHelper;
			int pdwCookie;
			try
			{
				Monitor.Enter((object)this, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				iPTCVFSApplicationRegistry2Events_SinkHelper = new IPTCVFSApplicationRegistry2Events_SinkHelper();
				pdwCookie = 0;
				m_ConnectionPoint.Advise((object)iPTCVFSApplicationRegistry2Events_SinkHelper, out pdwCookie);
				iPTCVFSApplicationRegistry2Events_SinkHelper.m_dwCookie = pdwCookie;
				iPTCVFSApplicationRegistry2Events_SinkHelper.m_OnApplicationModifiedDelegate = h;
				m_aEventSinkHelpers.Add((object)iPTCVFSApplicationRegistry2Events_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit((object)this);
				}
			}
		}

		/// <summary>
		/// Matches only on the Modified delegate field, and releases the shared list and connection
		/// point once the last helper of any event is gone.
		/// </summary>
		public void remove_OnApplicationModified(IPTCVFSApplicationRegistry2Events_OnApplicationModifiedEventHandler h)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter((object)this, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						IPTCVFSApplicationRegistry2Events_SinkHelper iPTCVFSApplicationRegistry2Events_SinkHelper = (IPTCVFSApplicationRegistry2Events_SinkHelper)m_aEventSinkHelpers[i];
						if (iPTCVFSApplicationRegistry2Events_SinkHelper.m_OnApplicationModifiedDelegate != null && iPTCVFSApplicationRegistry2Events_SinkHelper.m_OnApplicationModifiedDelegate.Equals(h))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(iPTCVFSApplicationRegistry2Events_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject((object)m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit((object)this);
				}
			}
		}

		/// <summary>
		/// Only records the container; no COM call is made until a handler is added. The cast
		/// throws InvalidCastException if the object is not an IConnectionPointContainer, and
		/// passing false makes a short weak reference.
		/// </summary>
		public IPTCVFSApplicationRegistry2Events_EventProvider(object _connectionpointcontainer)
		{
			m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)_connectionpointcontainer, false);
		}

		/// <summary>
		/// Runs the finalizer's cleanup directly, then GC.SuppressFinalize keeps the runtime from
		/// running it a second time.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize((object)this);
		}
	}
}
