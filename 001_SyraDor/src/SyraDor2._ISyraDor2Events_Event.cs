/*
 * Delivers the process-terminated event of a COM source to .NET handlers. Adding a handler locates
 * the connection point if none is held, advises a new sink carrying the delegate, and stores the
 * sink. Removing a handler unadvises the first stored sink with an equal delegate and drops the
 * connection point when no sinks remain.
 */
namespace SyraDor
{
    using System;
    using System.Collections;
    using System.Threading;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    /// <summary>
    /// The COM-facing callback object. The provider gives each instance one delegate and records
    /// the cookie from its Advise call.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class ISyraDor2Events_SinkHelper : ISyraDor2Events
    {
        
        public ISyraDor2Events_OnProcessTerminatedEventHandler m_OnProcessTerminatedDelegate;
        
        public int m_dwCookie;
        
        public void OnProcessTerminated(string bsAgentProcess, string bsAgentState, uint nCode)
        {
            if ((this.m_OnProcessTerminatedDelegate != null))
            {
                // The agent process, the agent state and the uint code are passed to the handler
                // exactly as received.
                this.m_OnProcessTerminatedDelegate(bsAgentProcess, bsAgentState, nCode);
            }
        }
        
        internal ISyraDor2Events_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnProcessTerminatedDelegate = null;
        }
    }
    
    internal sealed partial class ISyraDor2Events_EventProvider : ISyraDor2Events_Event, IDisposable
    {
        
        /// <summary>
        /// A weak handle to the event source. Its Target must still be alive when Init runs.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;
        
        private ArrayList m_aEventSinkHelpers;
        
        private IConnectionPoint m_ConnectionPoint;
        
        public ISyraDor2Events_EventProvider(object RCWConnectionPointContainer)
        {
            this.m_wkConnectionPointContainer = new WeakReference(((IConnectionPointContainer)(RCWConnectionPointContainer)));
        }
        
        private void Init()
        {
            IConnectionPoint pIConnectionPoint = null;
            Guid g = new Guid("6249782B-5A99-48C1-997E-845154F77B8F");
            IConnectionPointContainer rcw = ((IConnectionPointContainer)(this.m_wkConnectionPointContainer.Target));
            // The connection point found for identifier g is kept for all later subscriptions
            // until the last one is removed.
            rcw.FindConnectionPoint(ref g, out pIConnectionPoint);
            this.m_ConnectionPoint = ((IConnectionPoint)(pIConnectionPoint));
            this.m_aEventSinkHelpers = new ArrayList();
        }
        
        public void add_OnProcessTerminated(ISyraDor2Events_OnProcessTerminatedEventHandler handler)
        {
            // Adds and removes hold this lock, so the null test, Init and the list change form one
            // step.
            Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                ISyraDor2Events_SinkHelper ISyraDor2Events2_SinkHelper = new ISyraDor2Events_SinkHelper();
                int cookie = 0;
                // Advise returns the cookie that later identifies this sink to Unadvise.
                this.m_ConnectionPoint.Advise(ISyraDor2Events2_SinkHelper, out cookie);
                ISyraDor2Events2_SinkHelper.m_dwCookie = cookie;
                ISyraDor2Events2_SinkHelper.m_OnProcessTerminatedDelegate = handler;
                this.m_aEventSinkHelpers.Add(ISyraDor2Events2_SinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        
        public void remove_OnProcessTerminated(ISyraDor2Events_OnProcessTerminatedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int index = 0; (index < count); index = (index + 1))
                    {
                        ISyraDor2Events_SinkHelper ISyraDor2Events2_SinkHelper = ((ISyraDor2Events_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        // The 255 or 0 ternary only restates Equals(handler), and a sink with a
                        // null delegate is never selected.
                        if (((ISyraDor2Events2_SinkHelper.m_OnProcessTerminatedDelegate != null)
                                    && ((ISyraDor2Events2_SinkHelper.m_OnProcessTerminatedDelegate.Equals(handler) == true) ? 255 : 0) != 0))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(ISyraDor2Events2_SinkHelper.m_dwCookie);
                            // count is taken before RemoveAt. With a single sink it is 1, so the
                            // list is empty and the connection point is released and nulled, which
                            // lets a later add re-run Init.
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
            // Runs the finalizer logic now and marks the object so the garbage collector skips
            // finalization.
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
