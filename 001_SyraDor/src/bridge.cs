/*
 * Routes the agent-released event of a COM source to .NET delegates. The provider advises one sink
 * helper per added handler on a connection point that is found on the first add. It keeps those
 * sinks so that removal can unadvise the matching one by its cookie, and the connection point is
 * released when the last sink goes.
 */
namespace SyraDor
{
    using System;
    using System.Collections;
    using System.Threading;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class ISyraDorEvents_SinkHelper : ISyraDorEvents
    {
        
        /// <summary>
        /// Set by the provider after this sink is advised. While it is null, OnAgentReleased
        /// ignores calls.
        /// </summary>
        public ISyraDorEvents_OnAgentReleasedEventHandler m_OnAgentReleasedDelegate;
        
        public int m_dwCookie;
        
        public void OnAgentReleased(string bsName)
        {
            if ((this.m_OnAgentReleasedDelegate != null))
            {
                this.m_OnAgentReleasedDelegate(bsName);
            }
        }
        
        internal ISyraDorEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnAgentReleasedDelegate = null;
        }
    }
    
    internal sealed partial class ISyraDorEvents_EventProvider : ISyraDorEvents_Event, IDisposable
    {
        
        private WeakReference m_wkConnectionPointContainer;
        
        private ArrayList m_aEventSinkHelpers;
        
        private IConnectionPoint m_ConnectionPoint;
        
        public ISyraDorEvents_EventProvider(object RCWConnectionPointContainer)
        {
            // Only a weak reference is kept, so the source may be collected between construction
            // and the first add.
            this.m_wkConnectionPointContainer = new WeakReference(((IConnectionPointContainer)(RCWConnectionPointContainer)));
        }
        
        private void Init()
        {
            IConnectionPoint pIConnectionPoint = null;
            Guid g = new Guid("F556AC0A-3C0A-487F-BCF5-A2D57CD1FEE4");
            IConnectionPointContainer rcw = ((IConnectionPointContainer)(this.m_wkConnectionPointContainer.Target));
            // FindConnectionPoint returns the point for the outgoing interface named by g, and
            // Init stores it for reuse.
            rcw.FindConnectionPoint(ref g, out pIConnectionPoint);
            this.m_ConnectionPoint = ((IConnectionPoint)(pIConnectionPoint));
            this.m_aEventSinkHelpers = new ArrayList();
        }
        
        public void add_OnAgentReleased(ISyraDorEvents_OnAgentReleasedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // The null test and the Init call run under the lock, so two concurrent first adds
                // cannot both initialize.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                ISyraDorEvents_SinkHelper sinkHelper = new ISyraDorEvents_SinkHelper();
                int cookie = 0;
                // The cookie is recorded on the sink because Unadvise takes the cookie, not the
                // sink object.
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnAgentReleasedDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        
        public void remove_OnAgentReleased(ISyraDorEvents_OnAgentReleasedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int index = 0; (index < count); index = (index + 1))
                    {
                        ISyraDorEvents_SinkHelper sinkHelper = ((ISyraDorEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        // A sink matches when its delegate equals handler by target and method.
                        // The first match is removed and the search stops.
                        if (((sinkHelper.m_OnAgentReleasedDelegate != null)
                                    && sinkHelper.m_OnAgentReleasedDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // count is the size before RemoveAt, so a value of 1 means this was
                            // the last sink. The connection point is then released and both fields
                            // are reset for the next add.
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
            // Runs the finalizer work directly, and SuppressFinalize prevents a second run during
            // garbage collection.
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
