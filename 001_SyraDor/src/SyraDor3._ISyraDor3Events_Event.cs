/*
 * Connects .NET handlers to a COM source's parameterless VFS-terminate event. Each added handler
 * gets its own sink helper, advised on a connection point that is looked up lazily and shared by
 * all sinks. Removal unadvises the first sink holding an equal delegate and releases the
 * connection point once none are left.
 */
namespace SyraDor
{
    using System;
    using System.Collections;
    using System.Threading;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class ISyraDor3Events_SinkHelper : ISyraDor3Events
    {
        
        public ISyraDor3Events_OnVFSTerminateEventHandler m_OnVFSTerminateDelegate;
        
        public int m_dwCookie;
        
        public void OnVFSTerminate()
        {
            if ((this.m_OnVFSTerminateDelegate != null))
            {
                // The event carries no arguments, so the sink only checks that a delegate is
                // present before invoking it.
                this.m_OnVFSTerminateDelegate();
            }
        }
        
        internal ISyraDor3Events_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnVFSTerminateDelegate = null;
        }
    }
    
    internal sealed partial class ISyraDor3Events_EventProvider : ISyraDor3Events_Event, IDisposable
    {
        
        /// <summary>
        /// Keeps the source reachable only weakly. Init dereferences it, so the source must still
        /// exist at the first add.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;
        
        private ArrayList m_aEventSinkHelpers;
        
        private IConnectionPoint m_ConnectionPoint;
        
        public ISyraDor3Events_EventProvider(object RCWConnectionPointContainer)
        {
            this.m_wkConnectionPointContainer = new WeakReference(((IConnectionPointContainer)(RCWConnectionPointContainer)));
        }
        
        private void Init()
        {
            IConnectionPoint pIConnectionPoint = null;
            Guid g = new Guid("CC1509A6-2489-4020-BB14-5063E6F92BBF");
            IConnectionPointContainer rcw = ((IConnectionPointContainer)(this.m_wkConnectionPointContainer.Target));
            // The container is asked for the connection point of the interface identified by g.
            // The result serves all sinks until it is released.
            rcw.FindConnectionPoint(ref g, out pIConnectionPoint);
            this.m_ConnectionPoint = ((IConnectionPoint)(pIConnectionPoint));
            this.m_aEventSinkHelpers = new ArrayList();
        }
        
        public void add_OnVFSTerminate(ISyraDor3Events_OnVFSTerminateEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // Init runs again after a full removal, because the list and the connection point
                // were both cleared together.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                ISyraDor3Events_SinkHelper ISyraDor3Events2_SinkHelper = new ISyraDor3Events_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(ISyraDor3Events2_SinkHelper, out cookie);
                ISyraDor3Events2_SinkHelper.m_dwCookie = cookie;
                // The delegate is stored after Advise, and a notification that arrives first is
                // dropped by the sink's null check.
                ISyraDor3Events2_SinkHelper.m_OnVFSTerminateDelegate = handler;
                this.m_aEventSinkHelpers.Add(ISyraDor3Events2_SinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        
        public void remove_OnVFSTerminate(ISyraDor3Events_OnVFSTerminateEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // A null list means no subscription is active, so there is nothing to unadvise.
                if ((this.m_aEventSinkHelpers != null))
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int index = 0; (index < count); index = (index + 1))
                    {
                        ISyraDor3Events_SinkHelper ISyraDor3Events2_SinkHelper = ((ISyraDor3Events_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        // Delegate equality matches on target and method, so passing a fresh
                        // delegate for the same method removes the subscription.
                        if (((ISyraDor3Events2_SinkHelper.m_OnVFSTerminateDelegate != null)
                                    && ((ISyraDor3Events2_SinkHelper.m_OnVFSTerminateDelegate.Equals(handler) == true) ? 255 : 0) != 0))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(ISyraDor3Events2_SinkHelper.m_dwCookie);
                            // Because count was read before RemoveAt, count <= 1 means the list
                            // has just emptied. For example, with two sinks count is 2 and the
                            // connection point stays.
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
            // Calls the finalizer body directly and then tells the garbage collector not to call
            // it again.
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
