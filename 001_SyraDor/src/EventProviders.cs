namespace SyraDor
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;


    /// <summary>
    /// The clean-up that each event provider's Finalize runs, under the provider's lock.
    /// </summary>
    internal static class EventProviderCleanup
    {
        /// <summary>
        /// Unadvises every sink still listed and releases the connection point. Failures are
        /// swallowed, since this is clean-up and may run when the source is already gone; the
        /// fields are reset either way, so a later add runs Init again.
        /// </summary>
        internal static void Release(object provider, ref IConnectionPoint connectionPoint, ref ArrayList sinkHelpers, Func<object, int> cookieOf)
        {
            lock (provider)
            {
                try
                {
                    if ((connectionPoint != null))
                    {
                        foreach (object sinkHelper in sinkHelpers)
                        {
                            connectionPoint.Unadvise(cookieOf(sinkHelper));
                        }
                        Marshal.ReleaseComObject(connectionPoint);
                    }
                }
                catch (Exception)
                {
                }
                connectionPoint = null;
                sinkHelpers = null;
            }
        }
    }

    /// <summary>
    /// Joins the ISyraDorEvents_Event events to the add_ and remove_ methods of this provider.
    /// </summary>
    internal sealed partial class ISyraDorEvents_EventProvider
    {
        event ISyraDorEvents_OnAgentReleasedEventHandler ISyraDorEvents_Event.OnAgentReleased
        {
            add { this.add_OnAgentReleased(value); }
            remove { this.remove_OnAgentReleased(value); }
        }

        public void Finalize()
        {
            EventProviderCleanup.Release(this, ref this.m_ConnectionPoint, ref this.m_aEventSinkHelpers, sinkHelper => ((ISyraDorEvents_SinkHelper)(sinkHelper)).m_dwCookie);
        }
    }

    /// <summary>
    /// Joins the ISyraDor2Events_Event events to the add_ and remove_ methods of this provider.
    /// </summary>
    internal sealed partial class ISyraDor2Events_EventProvider
    {
        event ISyraDor2Events_OnProcessTerminatedEventHandler ISyraDor2Events_Event.OnProcessTerminated
        {
            add { this.add_OnProcessTerminated(value); }
            remove { this.remove_OnProcessTerminated(value); }
        }

        public void Finalize()
        {
            EventProviderCleanup.Release(this, ref this.m_ConnectionPoint, ref this.m_aEventSinkHelpers, sinkHelper => ((ISyraDor2Events_SinkHelper)(sinkHelper)).m_dwCookie);
        }
    }

    /// <summary>
    /// Joins the ISyraDor3Events_Event events to the add_ and remove_ methods of this provider.
    /// </summary>
    internal sealed partial class ISyraDor3Events_EventProvider
    {
        event ISyraDor3Events_OnVFSTerminateEventHandler ISyraDor3Events_Event.OnVFSTerminate
        {
            add { this.add_OnVFSTerminate(value); }
            remove { this.remove_OnVFSTerminate(value); }
        }

        public void Finalize()
        {
            EventProviderCleanup.Release(this, ref this.m_ConnectionPoint, ref this.m_aEventSinkHelpers, sinkHelper => ((ISyraDor3Events_SinkHelper)(sinkHelper)).m_dwCookie);
        }
    }

    /// <summary>
    /// Joins the IPTCVFSApplicationRegistry2Events_Event events to the add_ and remove_ methods of this provider.
    /// </summary>
    internal sealed partial class IPTCVFSApplicationRegistry2Events_EventProvider
    {
        event IPTCVFSApplicationRegistry2Events_OnApplicationAddedEventHandler IPTCVFSApplicationRegistry2Events_Event.OnApplicationAdded
        {
            add { this.add_OnApplicationAdded(value); }
            remove { this.remove_OnApplicationAdded(value); }
        }

        event IPTCVFSApplicationRegistry2Events_OnApplicationDeletedEventHandler IPTCVFSApplicationRegistry2Events_Event.OnApplicationDeleted
        {
            add { this.add_OnApplicationDeleted(value); }
            remove { this.remove_OnApplicationDeleted(value); }
        }

        event IPTCVFSApplicationRegistry2Events_OnApplicationModifiedEventHandler IPTCVFSApplicationRegistry2Events_Event.OnApplicationModified
        {
            add { this.add_OnApplicationModified(value); }
            remove { this.remove_OnApplicationModified(value); }
        }

        public void Finalize()
        {
            EventProviderCleanup.Release(this, ref this.m_ConnectionPoint, ref this.m_aEventSinkHelpers, sinkHelper => ((IPTCVFSApplicationRegistry2Events_SinkHelper)(sinkHelper)).m_dwCookie);
        }
    }

    /// <summary>
    /// Joins the IPTCVFSServerRegistry2Events_Event events to the add_ and remove_ methods of this provider.
    /// </summary>
    internal sealed partial class IPTCVFSServerRegistry2Events_EventProvider
    {
        event IPTCVFSServerRegistry2Events_OnServerAddedEventHandler IPTCVFSServerRegistry2Events_Event.OnServerAdded
        {
            add { this.add_OnServerAdded(value); }
            remove { this.remove_OnServerAdded(value); }
        }

        event IPTCVFSServerRegistry2Events_OnServerDeletedEventHandler IPTCVFSServerRegistry2Events_Event.OnServerDeleted
        {
            add { this.add_OnServerDeleted(value); }
            remove { this.remove_OnServerDeleted(value); }
        }

        event IPTCVFSServerRegistry2Events_OnServerModifiedEventHandler IPTCVFSServerRegistry2Events_Event.OnServerModified
        {
            add { this.add_OnServerModified(value); }
            remove { this.remove_OnServerModified(value); }
        }

        public void Finalize()
        {
            EventProviderCleanup.Release(this, ref this.m_ConnectionPoint, ref this.m_aEventSinkHelpers, sinkHelper => ((IPTCVFSServerRegistry2Events_SinkHelper)(sinkHelper)).m_dwCookie);
        }
    }

    /// <summary>
    /// Joins the IPTCVFSService2Events_Event events to the add_ and remove_ methods of this provider.
    /// </summary>
    internal sealed partial class IPTCVFSService2Events_EventProvider
    {
        event IPTCVFSService2Events_OnVFSRootModifiedEventHandler IPTCVFSService2Events_Event.OnVFSRootModified
        {
            add { this.add_OnVFSRootModified(value); }
            remove { this.remove_OnVFSRootModified(value); }
        }

        event IPTCVFSService2Events_OnVFSDriveModifiedEventHandler IPTCVFSService2Events_Event.OnVFSDriveModified
        {
            add { this.add_OnVFSDriveModified(value); }
            remove { this.remove_OnVFSDriveModified(value); }
        }

        public void Finalize()
        {
            EventProviderCleanup.Release(this, ref this.m_ConnectionPoint, ref this.m_aEventSinkHelpers, sinkHelper => ((IPTCVFSService2Events_SinkHelper)(sinkHelper)).m_dwCookie);
        }
    }
}
