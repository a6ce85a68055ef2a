/*
 * Bridges the VFS service's outgoing COM events to .NET delegates. A subscription looks up the
 * connection point on first use and advises one sink helper per handler, keeping the sinks in a
 * list that removal searches by delegate equality. The sink helper receives calls from COM and
 * forwards the three strings to its single assigned delegate. Both events share the list, the
 * connection point and the lock on the provider.
 */
namespace SyraDor
{
    using System;
    using System.Collections;
    using System.Threading;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    /// <summary>
    /// With ClassInterfaceType.None, COM sees this sink only through the event interface it
    /// implements. FHidden keeps it out of type-library browsing.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class IPTCVFSService2Events_SinkHelper : IPTCVFSService2Events
    {
        
        public IPTCVFSService2Events_OnVFSRootModifiedEventHandler m_OnVFSRootModifiedDelegate;
        
        public IPTCVFSService2Events_OnVFSDriveModifiedEventHandler m_OnVFSDriveModifiedDelegate;
        
        /// <summary>
        /// Set by the provider from Advise's output. The provider passes it back to Unadvise when
        /// this handler is removed.
        /// </summary>
        public int m_dwCookie;
        
        public void OnVFSRootModified(string bsProcess, string bsPassword, string bsChangedRoot)
        {
            if ((this.m_OnVFSRootModifiedDelegate != null))
            {
                this.m_OnVFSRootModifiedDelegate(bsProcess, bsPassword, bsChangedRoot);
            }
        }
        
        public void OnVFSDriveModified(string bsProcess, string bsPassword, string bsChangedDrive)
        {
            if ((this.m_OnVFSDriveModifiedDelegate != null))
            {
                this.m_OnVFSDriveModifiedDelegate(bsProcess, bsPassword, bsChangedDrive);
            }
        }
        
        internal IPTCVFSService2Events_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnVFSRootModifiedDelegate = null;
            this.m_OnVFSDriveModifiedDelegate = null;
        }
    }
    
    internal sealed partial class IPTCVFSService2Events_EventProvider : IPTCVFSService2Events_Event, IDisposable
    {
        
        /// <summary>
        /// Held weakly so the subscription does not keep the source's wrapper alive. Init needs the
        /// target still present.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;
        
        /// <summary>
        /// Sinks for both events, in the order they were added. It is null whenever no connection
        /// point is held.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        
        private IConnectionPoint m_ConnectionPoint;
        
        public IPTCVFSService2Events_EventProvider(object RCWConnectionPointContainer)
        {
            this.m_wkConnectionPointContainer = new WeakReference(((IConnectionPointContainer)(RCWConnectionPointContainer)));
        }
        
        private void Init()
        {
            IConnectionPoint pIConnectionPoint = null;
            Guid g = new Guid("55D16A07-45FD-48C1-BD83-EB6D53A4C849");
            IConnectionPointContainer rcw = ((IConnectionPointContainer)(this.m_wkConnectionPointContainer.Target));
            // FindConnectionPoint is asked for the outgoing interface identified by g. The
            // returned point is then used for every later Advise and Unadvise until it is
            // released.
            rcw.FindConnectionPoint(ref g, out pIConnectionPoint);
            this.m_ConnectionPoint = ((IConnectionPoint)(pIConnectionPoint));
            this.m_aEventSinkHelpers = new ArrayList();
        }
        
        public void add_OnVFSRootModified(IPTCVFSService2Events_OnVFSRootModifiedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // A null connection point means either that nothing has been added yet or that the
                // last sink was removed, so both cases start over with a fresh lookup.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IPTCVFSService2Events_SinkHelper IPTCVFSService2Events2_SinkHelper = new IPTCVFSService2Events_SinkHelper();
                int cookie = 0;
                // The cookie from Advise is stored before the handler and the list entry, so every
                // sink in the list can be unadvised later.
                this.m_ConnectionPoint.Advise(IPTCVFSService2Events2_SinkHelper, out cookie);
                IPTCVFSService2Events2_SinkHelper.m_dwCookie = cookie;
                IPTCVFSService2Events2_SinkHelper.m_OnVFSRootModifiedDelegate = handler;
                this.m_aEventSinkHelpers.Add(IPTCVFSService2Events2_SinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        
        public void remove_OnVFSRootModified(IPTCVFSService2Events_OnVFSRootModifiedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // Calling remove before any add, or after everything was removed, finds a null
                // list and returns without effect.
                if ((this.m_aEventSinkHelpers != null))
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int index = 0; (index < count); index = (index + 1))
                    {
                        IPTCVFSService2Events_SinkHelper IPTCVFSService2Events2_SinkHelper = ((IPTCVFSService2Events_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        // Sinks created for OnVFSDriveModified leave this field null, so they
                        // never match here even if handler is the same delegate.
                        if (((IPTCVFSService2Events2_SinkHelper.m_OnVFSRootModifiedDelegate != null)
                                    && ((IPTCVFSService2Events2_SinkHelper.m_OnVFSRootModifiedDelegate.Equals(handler) == true) ? 255 : 0) != 0))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(IPTCVFSService2Events2_SinkHelper.m_dwCookie);
                            // count still holds the size before RemoveAt, so a value of 1 means
                            // the sink just removed was the only one left for either event.
                            if ((count <= 1))
                            {
                                // After the connection point is released and cleared, the next add
                                // has to call Init again.
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            // The loop stops at the first match, so one call removes at most one
                            // subscription.
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        
        public void add_OnVFSDriveModified(IPTCVFSService2Events_OnVFSDriveModifiedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IPTCVFSService2Events_SinkHelper IPTCVFSService2Events2_SinkHelper = new IPTCVFSService2Events_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(IPTCVFSService2Events2_SinkHelper, out cookie);
                IPTCVFSService2Events2_SinkHelper.m_dwCookie = cookie;
                IPTCVFSService2Events2_SinkHelper.m_OnVFSDriveModifiedDelegate = handler;
                this.m_aEventSinkHelpers.Add(IPTCVFSService2Events2_SinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        
        public void remove_OnVFSDriveModified(IPTCVFSService2Events_OnVFSDriveModifiedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int index = 0; (index < count); index = (index + 1))
                    {
                        IPTCVFSService2Events_SinkHelper IPTCVFSService2Events2_SinkHelper = ((IPTCVFSService2Events_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        if (((IPTCVFSService2Events2_SinkHelper.m_OnVFSDriveModifiedDelegate != null)
                                    && ((IPTCVFSService2Events2_SinkHelper.m_OnVFSDriveModifiedDelegate.Equals(handler) == true) ? 255 : 0) != 0))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(IPTCVFSService2Events2_SinkHelper.m_dwCookie);
                            if ((count <= 1))
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        
        public void Dispose()
        {
            // Executes the finalizer's work immediately and then suppresses the later finalizer
            // call.
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
