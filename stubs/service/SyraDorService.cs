// Stand-in for the SyraDor service, the Windows COM server that the interop classes reach on
// Windows. It keeps its agents, stub folders, applications and servers in memory, answers with
// PTCVFSErrorCodes, and raises its events through one connection point per event interface, as
// the server does. Bind<T> does the runtime's part in joining a COM event interface to a source.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace SyraDor.Stubs
{
    public sealed class SyraDorService : ISyraDor3, IPTCVFSApplicationRegistry2, IPTCVFSServerRegistry2, IConnectionPointContainer
    {
        private readonly HashSet<IPTCVFSAgent> agents = new HashSet<IPTCVFSAgent>();
        private readonly Dictionary<string, IPTCVFSAgent3> stubFolders = new Dictionary<string, IPTCVFSAgent3>();
        private readonly Dictionary<string, PTCVFSApplicationInfo> applications = new Dictionary<string, PTCVFSApplicationInfo>();
        private readonly Dictionary<string, PTCVFSServerInfo> servers = new Dictionary<string, PTCVFSServerInfo>();

        private readonly ConnectionPoint<ISyraDorEvents> agentEvents;
        private readonly ConnectionPoint<ISyraDor2Events> processEvents;
        private readonly ConnectionPoint<ISyraDor3Events> terminateEvents;
        private readonly ConnectionPoint<IPTCVFSService2Events> vfsEvents;
        private readonly ConnectionPoint<IPTCVFSApplicationRegistry2Events> applicationEvents;
        private readonly ConnectionPoint<IPTCVFSServerRegistry2Events> serverEvents;
        private readonly Dictionary<Guid, IConnectionPoint> connectionPoints;

        public SyraDorService()
        {
            agentEvents = new ConnectionPoint<ISyraDorEvents>(this);
            processEvents = new ConnectionPoint<ISyraDor2Events>(this);
            terminateEvents = new ConnectionPoint<ISyraDor3Events>(this);
            vfsEvents = new ConnectionPoint<IPTCVFSService2Events>(this);
            applicationEvents = new ConnectionPoint<IPTCVFSApplicationRegistry2Events>(this);
            serverEvents = new ConnectionPoint<IPTCVFSServerRegistry2Events>(this);
            connectionPoints = new IConnectionPoint[] { agentEvents, processEvents, terminateEvents, vfsEvents, applicationEvents, serverEvents }
                .ToDictionary(point => { point.GetConnectionInterface(out Guid iid); return iid; });
        }

        /// <summary>
        /// What the runtime does on Windows when a handler is added to a COM event interface: reads
        /// T's ComEventInterface attribute and makes the event provider it names on the source.
        /// </summary>
        public static T Bind<T>(object source)
        {
            ComEventInterfaceAttribute binding = typeof(T).GetCustomAttribute<ComEventInterfaceAttribute>();
            return (T)Activator.CreateInstance(binding.EventProvider, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { source }, null);
        }

        /// <summary>
        /// The service's own activity: a process it watched has ended.
        /// </summary>
        public void ProcessTerminated(string executablePath, string commandLine, uint pid)
            => processEvents.Raise(sink => sink.OnProcessTerminated(executablePath, commandLine, pid));

        /// <summary>
        /// The service's own activity: a process changed a VFS drive.
        /// </summary>
        public void DriveModified(string process, string drive)
            => vfsEvents.Raise(sink => sink.OnVFSDriveModified(process, "", drive));

        public PTCVFSErrorCode RegisterAgent(IPTCVFSAgent pAgent)
            => agents.Add(pAgent) ? PTCVFSErrorCode.PTCVFSErrorCode_SUCCESS : PTCVFSErrorCode.PTCVFSErrorCode_ALREADY_REGISTERED;

        public PTCVFSErrorCode UnregisterAgent(IPTCVFSAgent pAgent)
        {
            if (!agents.Remove(pAgent)) return PTCVFSErrorCode.PTCVFSErrorCode_NOT_FOUND;
            agentEvents.Raise(sink => sink.OnAgentReleased(pAgent.Label));
            return PTCVFSErrorCode.PTCVFSErrorCode_SUCCESS;
        }

        public PTCVFSErrorCode RegisterAgent2(IPTCVFSAgent2 pAgent) => RegisterAgent(pAgent);

        public PTCVFSErrorCode UnregisterAgent2(IPTCVFSAgent2 pAgent) => UnregisterAgent(pAgent);

        public PTCVFSErrorCode RegisterAgent3(IPTCVFSAgent3 pAgent) => RegisterAgent(pAgent);

        public PTCVFSErrorCode UnregisterAgent3(IPTCVFSAgent3 pAgent) => UnregisterAgent(pAgent);

        public PTCVFSErrorCode FolderChangeNotification(string virtualPath, uint filter, uint action)
        {
            if ((filter & ~(uint)PTCVFSNotifyFilter.PTCVFSNotifyFilter_NOTIFY_VALID_MASK) != 0 || !Enum.IsDefined(typeof(PTCVFSFileAction), (int)action))
                return PTCVFSErrorCode.PTCVFSErrorCode_INVALID_PARAMETER;
            return PTCVFSErrorCode.PTCVFSErrorCode_SUCCESS;
        }

        public PTCVFSErrorCode Quit()
        {
            terminateEvents.Raise(sink => sink.OnVFSTerminate());
            return PTCVFSErrorCode.PTCVFSErrorCode_SUCCESS;
        }

        public PTCVFSErrorCode AddVFSStubFolder(IPTCVFSAgent3 pAgent, string stubFolderPath, uint stubFolderType)
        {
            if (!agents.Contains(pAgent)) return PTCVFSErrorCode.PTCVFSErrorCode_NOT_FOUND;
            if (!stubFolders.TryAdd(stubFolderPath, pAgent)) return PTCVFSErrorCode.PTCVFSErrorCode_OBJECT_NAME_EXISTS;
            vfsEvents.Raise(sink => sink.OnVFSRootModified(pAgent.Label, "", stubFolderPath));
            return PTCVFSErrorCode.PTCVFSErrorCode_SUCCESS;
        }

        public PTCVFSErrorCode RemoveVFSStubFolder(IPTCVFSAgent3 pAgent, string stubFolderPath)
        {
            if (!stubFolders.TryGetValue(stubFolderPath, out IPTCVFSAgent3 holder) || holder != pAgent) return PTCVFSErrorCode.PTCVFSErrorCode_NOT_FOUND;
            stubFolders.Remove(stubFolderPath);
            vfsEvents.Raise(sink => sink.OnVFSRootModified(pAgent.Label, "", stubFolderPath));
            return PTCVFSErrorCode.PTCVFSErrorCode_SUCCESS;
        }

        public PTCVFSErrorCode RegisterApplication(PTCVFSCallerContext callerContext, ref PTCVFSApplicationInfo pInfo)
            => Register(applications, pInfo.bstrName, pInfo, applicationEvents,
                (sink, info) => sink.OnApplicationAdded(callerContext.bstrUserID, ref info),
                (sink, old, info) => sink.OnApplicationModified(callerContext.bstrUserID, ref old, ref info));

        public PTCVFSErrorCode UnregisterApplication(PTCVFSCallerContext callerContext, ref PTCVFSApplicationInfo pInfo)
            => Unregister(applications, pInfo.bstrName, applicationEvents, (sink, info) => sink.OnApplicationDeleted(callerContext.bstrUserID, ref info));

        public PTCVFSErrorCode IsApplicationRegistered(PTCVFSCallerContext callerContext, string bstrAppName, out int pbRegistered)
            => IsRegistered(applications.ContainsKey(bstrAppName), out pbRegistered);

        public PTCVFSErrorCode GetApplicationInfo(PTCVFSCallerContext callerContext, string bstrAppName, out PTCVFSApplicationInfo pInfo)
            => Find(applications.TryGetValue(bstrAppName, out pInfo));

        public PTCVFSErrorCode EnumRegisteredApplications(PTCVFSCallerContext callerContext, out PTCVFSApplicationInfo[] pAppInfos)
        {
            pAppInfos = applications.Values.ToArray();
            return PTCVFSErrorCode.PTCVFSErrorCode_SUCCESS;
        }

        public PTCVFSErrorCode RegisterServer(PTCVFSCallerContext callerContext, ref PTCVFSServerInfo pInfo)
            => Register(servers, pInfo.bstrName, pInfo, serverEvents,
                (sink, info) => sink.OnServerAdded(callerContext.bstrUserID, ref info),
                (sink, old, info) => sink.OnServerModified(callerContext.bstrUserID, ref old, ref info));

        public PTCVFSErrorCode UnregisterServer(PTCVFSCallerContext callerContext, string pbstrName)
            => Unregister(servers, pbstrName, serverEvents, (sink, info) => sink.OnServerDeleted(callerContext.bstrUserID, ref info));

        public PTCVFSErrorCode IsNameRegistered(PTCVFSCallerContext callerContext, string pbstrName, out int pbRegistered)
            => IsRegistered(servers.ContainsKey(pbstrName), out pbRegistered);

        public PTCVFSErrorCode IsURLRegistered(PTCVFSCallerContext callerContext, string pbstrURL, out int pbRegistered)
            => IsRegistered(servers.Values.Any(server => server.bstrURL == pbstrURL), out pbRegistered);

        public PTCVFSErrorCode GetServerInfoByName(PTCVFSCallerContext callerContext, string pbstrName, out PTCVFSServerInfo pInfo)
            => Find(servers.TryGetValue(pbstrName, out pInfo));

        public PTCVFSErrorCode GetServerInfoByURL(PTCVFSCallerContext callerContext, string pbstrURL, out PTCVFSServerInfo pInfo)
        {
            pInfo = servers.Values.FirstOrDefault(server => server.bstrURL == pbstrURL);
            return Find(pInfo.bstrName != null);
        }

        public PTCVFSErrorCode EnumRegisteredServers(PTCVFSCallerContext callerContext, out PTCVFSServerInfo[] pServerInfos)
        {
            pServerInfos = servers.Values.ToArray();
            return PTCVFSErrorCode.PTCVFSErrorCode_SUCCESS;
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            // CONNECT_E_NOCONNECTION, as a server answers for an interface it does not source.
            if (!connectionPoints.TryGetValue(riid, out ppCP)) throw new COMException(null, unchecked((int)0x80040200));
        }

        /// <summary>
        /// Here the container throws NotImplementedException, whereas a COM connection point
        /// container must hand out an enumerator of its connection points and may not answer
        /// E_NOTIMPL.
        /// </summary>
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) => throw new NotImplementedException();

        /// <summary>
        /// Adds the entry under its name, or replaces the one held with other values; the events
        /// report which.
        /// </summary>
        private static PTCVFSErrorCode Register<TInfo, TSink>(Dictionary<string, TInfo> entries, string name, TInfo info, ConnectionPoint<TSink> events,
            Action<TSink, TInfo> added, Action<TSink, TInfo, TInfo> modified)
        {
            if (!entries.TryGetValue(name, out TInfo old))
            {
                entries.Add(name, info);
                events.Raise(sink => added(sink, info));
            }
            else
            {
                if (old.Equals(info)) return PTCVFSErrorCode.PTCVFSErrorCode_ALREADY_REGISTERED;
                entries[name] = info;
                events.Raise(sink => modified(sink, old, info));
            }
            return PTCVFSErrorCode.PTCVFSErrorCode_SUCCESS;
        }

        private static PTCVFSErrorCode Unregister<TInfo, TSink>(Dictionary<string, TInfo> entries, string name, ConnectionPoint<TSink> events, Action<TSink, TInfo> deleted)
        {
            if (!entries.Remove(name, out TInfo old)) return PTCVFSErrorCode.PTCVFSErrorCode_NOT_FOUND;
            events.Raise(sink => deleted(sink, old));
            return PTCVFSErrorCode.PTCVFSErrorCode_SUCCESS;
        }

        private static PTCVFSErrorCode IsRegistered(bool registered, out int pbRegistered)
        {
            pbRegistered = registered ? 1 : 0;
            return PTCVFSErrorCode.PTCVFSErrorCode_SUCCESS;
        }

        private static PTCVFSErrorCode Find(bool found)
            => found ? PTCVFSErrorCode.PTCVFSErrorCode_SUCCESS : PTCVFSErrorCode.PTCVFSErrorCode_NOT_FOUND;

        /// <summary>
        /// One source interface's connection point: Advise hands out cookies, Unadvise drops one,
        /// and Raise calls each advised sink through the event interface.
        /// </summary>
        private sealed class ConnectionPoint<TSink> : IConnectionPoint
        {
            private readonly IConnectionPointContainer container;
            private readonly Dictionary<int, TSink> sinks = new Dictionary<int, TSink>();
            private int lastCookie;

            internal ConnectionPoint(IConnectionPointContainer container) => this.container = container;

            internal void Raise(Action<TSink> call)
            {
                foreach (TSink sink in sinks.Values.ToArray()) call(sink);
            }

            public void Advise(object pUnkSink, out int pdwCookie)
            {
                pdwCookie = ++lastCookie;
                // The cast throws InvalidCastException for a sink that lacks the event interface,
                // where a COM connection point answers CONNECT_E_CANNOTCONNECT.
                sinks.Add(pdwCookie, (TSink)pUnkSink);
            }

            /// <summary>
            /// An unknown cookie is ignored here, where a COM connection point answers
            /// CONNECT_E_NOCONNECTION.
            /// </summary>
            public void Unadvise(int dwCookie) => sinks.Remove(dwCookie);

            public void GetConnectionInterface(out Guid pIID) => pIID = typeof(TSink).GUID;

            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) => ppCPC = container;

            public void EnumConnections(out IEnumConnections ppEnum) => throw new NotImplementedException();
        }
    }
}
