/*
 * Gives each COM source interface a .NET event face that callers use with += and -=. The event
 * provider named in each attribute implements these events explicitly, passing them to its add_
 * and remove_ methods, and its Finalize unadvises the sinks still listed and releases the
 * connection point. The coclass interfaces inherit the matching event interface, so an object made
 * with new CSyraDor() exposes OnAgentReleased directly.
 */
using System.Runtime.InteropServices;

namespace SyraDor
{
    /// <summary>
    /// The managed face of each source interface: adding or removing a handler goes to the event
    /// provider named here, which advises one sink helper per handler on the source's connection
    /// point.
    /// </summary>
    [ComEventInterface(typeof(ISyraDorEvents), typeof(ISyraDorEvents_EventProvider)), ComVisible(false)]
    public interface ISyraDorEvents_Event
    {
        event ISyraDorEvents_OnAgentReleasedEventHandler OnAgentReleased;
    }

    /// <summary>
    /// CSyraDor2 inherits this interface, so its instances raise OnProcessTerminated without a
    /// cast.
    /// </summary>
    [ComEventInterface(typeof(ISyraDor2Events), typeof(ISyraDor2Events_EventProvider)), ComVisible(false)]
    public interface ISyraDor2Events_Event
    {
        event ISyraDor2Events_OnProcessTerminatedEventHandler OnProcessTerminated;
    }

    [ComEventInterface(typeof(ISyraDor3Events), typeof(ISyraDor3Events_EventProvider)), ComVisible(false)]
    public interface ISyraDor3Events_Event
    {
        event ISyraDor3Events_OnVFSTerminateEventHandler OnVFSTerminate;
    }

    /// <summary>
    /// All three events share one provider, whose Finalize releases a single connection point and a
    /// single sink list for them.
    /// </summary>
    [ComEventInterface(typeof(IPTCVFSApplicationRegistry2Events), typeof(IPTCVFSApplicationRegistry2Events_EventProvider)), ComVisible(false)]
    public interface IPTCVFSApplicationRegistry2Events_Event
    {
        event IPTCVFSApplicationRegistry2Events_OnApplicationAddedEventHandler OnApplicationAdded;
        event IPTCVFSApplicationRegistry2Events_OnApplicationDeletedEventHandler OnApplicationDeleted;
        event IPTCVFSApplicationRegistry2Events_OnApplicationModifiedEventHandler OnApplicationModified;
    }

    [ComEventInterface(typeof(IPTCVFSServerRegistry2Events), typeof(IPTCVFSServerRegistry2Events_EventProvider)), ComVisible(false)]
    public interface IPTCVFSServerRegistry2Events_Event
    {
        event IPTCVFSServerRegistry2Events_OnServerAddedEventHandler OnServerAdded;
        event IPTCVFSServerRegistry2Events_OnServerDeletedEventHandler OnServerDeleted;
        event IPTCVFSServerRegistry2Events_OnServerModifiedEventHandler OnServerModified;
    }

    /// <summary>
    /// No coclass interface here inherits this one; Program reaches these events through
    /// SyraDorService.Bind instead.
    /// </summary>
    [ComEventInterface(typeof(IPTCVFSService2Events), typeof(IPTCVFSService2Events_EventProvider)), ComVisible(false)]
    public interface IPTCVFSService2Events_Event
    {
        event IPTCVFSService2Events_OnVFSRootModifiedEventHandler OnVFSRootModified;
        event IPTCVFSService2Events_OnVFSDriveModifiedEventHandler OnVFSDriveModified;
    }
}
