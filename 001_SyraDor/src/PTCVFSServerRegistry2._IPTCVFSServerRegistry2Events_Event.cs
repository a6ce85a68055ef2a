/*
 * Lets .NET code attach delegates to server-registry events that a COM object raises through a
 * connection point. The connection point is looked up lazily on the first add. Every add then
 * advises a new sink helper and records it in a list, and every remove unadvises the first sink
 * holding an equal delegate. Added, deleted and modified subscriptions share one list and one
 * connection point, which is released when the list empties, and every add and remove locks on the
 * provider.
 */
namespace SyraDor
{
    using System;
    using System.Collections;
    using System.Threading;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    internal sealed partial class IPTCVFSServerRegistry2Events_EventProvider : IPTCVFSServerRegistry2Events_Event, IDisposable
    {
        
        /// <summary>
        /// This is a weak reference, so the provider does not keep the source's wrapper alive. Init
        /// reads Target, so the source must not have been collected before the first add.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;
        
        /// <summary>
        /// Sink helpers currently advised, one per add call. It is null exactly when
        /// m_ConnectionPoint is null, because Init sets both and the last removal clears both.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null before the first add and again after the last sink is removed. The add methods test
        /// it to decide whether Init must run.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        
        public IPTCVFSServerRegistry2Events_EventProvider(object RCWConnectionPointContainer)
        {
            // The cast throws InvalidCastException at once if the object is not an
            // IConnectionPointContainer, instead of failing later inside Init.
            this.m_wkConnectionPointContainer = new WeakReference(((IConnectionPointContainer)(RCWConnectionPointContainer)));
        }
        
        private void Init()
        {
            IConnectionPoint pIConnectionPoint = null;
            Guid g = new Guid("274DCF15-7D2A-455B-ADA1-605063372FED");
            // Target returns null once the source has been collected, and FindConnectionPoint
            // cannot then be called on it.
            IConnectionPointContainer rcw = ((IConnectionPointContainer)(this.m_wkConnectionPointContainer.Target));
            rcw.FindConnectionPoint(ref g, out pIConnectionPoint);
            this.m_ConnectionPoint = ((IConnectionPoint)(pIConnectionPoint));
            this.m_aEventSinkHelpers = new ArrayList();
        }
        
        public void add_OnServerAdded(IPTCVFSServerRegistry2Events_OnServerAddedEventHandler handler)
        {
            // Locking the instance serializes all adds and removes for the three events, so the
            // lazy Init and the list updates cannot interleave.
            Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IPTCVFSServerRegistry2Events_SinkHelper IPTCVFSServerRegistry2Events2_SinkHelper = new IPTCVFSServerRegistry2Events_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(IPTCVFSServerRegistry2Events2_SinkHelper, out cookie);
                IPTCVFSServerRegistry2Events2_SinkHelper.m_dwCookie = cookie;
                // The handler is attached only after Advise. An event arriving in between finds a
                // null delegate, and the sink's null check turns it into a no-op.
                IPTCVFSServerRegistry2Events2_SinkHelper.m_OnServerAddedDelegate = handler;
                // Adding the same handler twice creates two sinks, so the handler runs twice per
                // event and must be removed twice.
                this.m_aEventSinkHelpers.Add(IPTCVFSServerRegistry2Events2_SinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        
        public void remove_OnServerAdded(IPTCVFSServerRegistry2Events_OnServerAddedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Count is read once, which is enough because the loop breaks right after its
                    // single RemoveAt.
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int index = 0; (index < count); index = (index + 1))
                    {
                        IPTCVFSServerRegistry2Events_SinkHelper IPTCVFSServerRegistry2Events2_SinkHelper = ((IPTCVFSServerRegistry2Events_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        // The ternary maps true to 255 and false to 0, so this only asks whether
                        // the stored delegate equals handler. Delegate equality compares target
                        // and method, so a new delegate built from the same method and object
                        // matches. Sinks registered for another event have this field null and are
                        // skipped.
                        if (((IPTCVFSServerRegistry2Events2_SinkHelper.m_OnServerAddedDelegate != null)
                                    && ((IPTCVFSServerRegistry2Events2_SinkHelper.m_OnServerAddedDelegate.Equals(handler) == true) ? 255 : 0) != 0))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            // Unadvise detaches only the sink named by this cookie, and the other
                            // sinks on the connection point keep receiving events.
                            this.m_ConnectionPoint.Unadvise(IPTCVFSServerRegistry2Events2_SinkHelper.m_dwCookie);
                            // count is the size before RemoveAt, so count <= 1 means the list is
                            // now empty. For example, with one Added and one Deleted sink count is
                            // 2, and removing the Added one keeps the connection point.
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
        
        public void add_OnServerDeleted(IPTCVFSServerRegistry2Events_OnServerDeletedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IPTCVFSServerRegistry2Events_SinkHelper IPTCVFSServerRegistry2Events2_SinkHelper = new IPTCVFSServerRegistry2Events_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(IPTCVFSServerRegistry2Events2_SinkHelper, out cookie);
                IPTCVFSServerRegistry2Events2_SinkHelper.m_dwCookie = cookie;
                IPTCVFSServerRegistry2Events2_SinkHelper.m_OnServerDeletedDelegate = handler;
                this.m_aEventSinkHelpers.Add(IPTCVFSServerRegistry2Events2_SinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Only the deleted-event field is compared, so the same delegate instance subscribed to
        /// OnServerAdded stays advised.
        /// </summary>
        public void remove_OnServerDeleted(IPTCVFSServerRegistry2Events_OnServerDeletedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int index = 0; (index < count); index = (index + 1))
                    {
                        IPTCVFSServerRegistry2Events_SinkHelper IPTCVFSServerRegistry2Events2_SinkHelper = ((IPTCVFSServerRegistry2Events_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        if (((IPTCVFSServerRegistry2Events2_SinkHelper.m_OnServerDeletedDelegate != null)
                                    && ((IPTCVFSServerRegistry2Events2_SinkHelper.m_OnServerDeletedDelegate.Equals(handler) == true) ? 255 : 0) != 0))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(IPTCVFSServerRegistry2Events2_SinkHelper.m_dwCookie);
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
        
        public void add_OnServerModified(IPTCVFSServerRegistry2Events_OnServerModifiedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IPTCVFSServerRegistry2Events_SinkHelper IPTCVFSServerRegistry2Events2_SinkHelper = new IPTCVFSServerRegistry2Events_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(IPTCVFSServerRegistry2Events2_SinkHelper, out cookie);
                IPTCVFSServerRegistry2Events2_SinkHelper.m_dwCookie = cookie;
                IPTCVFSServerRegistry2Events2_SinkHelper.m_OnServerModifiedDelegate = handler;
                this.m_aEventSinkHelpers.Add(IPTCVFSServerRegistry2Events2_SinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        
        public void remove_OnServerModified(IPTCVFSServerRegistry2Events_OnServerModifiedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int index = 0; (index < count); index = (index + 1))
                    {
                        IPTCVFSServerRegistry2Events_SinkHelper IPTCVFSServerRegistry2Events2_SinkHelper = ((IPTCVFSServerRegistry2Events_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        if (((IPTCVFSServerRegistry2Events2_SinkHelper.m_OnServerModifiedDelegate != null)
                                    && ((IPTCVFSServerRegistry2Events2_SinkHelper.m_OnServerModifiedDelegate.Equals(handler) == true) ? 255 : 0) != 0))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(IPTCVFSServerRegistry2Events2_SinkHelper.m_dwCookie);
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
            // Runs the finalizer body directly, then SuppressFinalize stops the garbage collector
            // from running it a second time.
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// The object handed to the COM source. It is exposed to COM only through the server events
    /// interface it implements, and it forwards each call to its delegate. The provider fills
    /// exactly one of the three delegate fields per sink.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class IPTCVFSServerRegistry2Events_SinkHelper : IPTCVFSServerRegistry2Events
    {
        
        public IPTCVFSServerRegistry2Events_OnServerAddedEventHandler m_OnServerAddedDelegate;
        
        public IPTCVFSServerRegistry2Events_OnServerDeletedEventHandler m_OnServerDeletedDelegate;
        
        public IPTCVFSServerRegistry2Events_OnServerModifiedEventHandler m_OnServerModifiedDelegate;
        
        public int m_dwCookie;
        
        public void OnServerAdded(string bsKey, ref PTCVFSServerInfo pNewValue)
        {
            if ((this.m_OnServerAddedDelegate != null))
            {
                this.m_OnServerAddedDelegate(bsKey, ref pNewValue);
            }
        }
        
        public void OnServerDeleted(string bsKey, ref PTCVFSServerInfo pOldValue)
        {
            if ((this.m_OnServerDeletedDelegate != null))
            {
                this.m_OnServerDeletedDelegate(bsKey, ref pOldValue);
            }
        }
        
        public void OnServerModified(string bsKey, ref PTCVFSServerInfo pOldValue, ref PTCVFSServerInfo pNewValue)
        {
            if ((this.m_OnServerModifiedDelegate != null))
            {
                this.m_OnServerModifiedDelegate(bsKey, ref pOldValue, ref pNewValue);
            }
        }
        
        internal IPTCVFSServerRegistry2Events_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnServerAddedDelegate = null;
            this.m_OnServerDeletedDelegate = null;
            this.m_OnServerModifiedDelegate = null;
        }
    }
}
