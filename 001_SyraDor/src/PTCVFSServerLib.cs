/*
 * Declares managed views of COM objects: dual interfaces for registering agents with a service and
 * for a server registry, plus IDispatch-only interfaces through which those objects raise events.
 * None of these types has a body. The runtime binds each declaration to a COM object by its GUID
 * and ComImport, and the marshaling attributes decide how strings, structures and arrays cross the
 * boundary. Each numbered interface extends the one before it, and every event method has a
 * delegate with the same signature for managed handlers.
 */
namespace SyraDor
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;

    
    /// <summary>
    /// Dual interface that derives from ISyraDor. As in ISyraDor3, the members are declared in
    /// the order the service expects, with fixed dispatch IDs.
    /// </summary>
    [GuidAttribute("7E03741D-3A69-4611-B10B-9A430D450F8D")]
    [TypeLibTypeAttribute((TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable))]
    [ComImport()]
    public interface ISyraDor2 : SyraDor.ISyraDor
    {
        
        #region ISyraDor2 Members

        /// <summary>
        /// Late-bound callers reach a member through IDispatch by its dispatch ID, while
        /// early-bound callers use the vtable slot set by declaration order. A failing HRESULT
        /// surfaces as a COMException, and PTCVFSErrorCode is the value returned on success.
        /// </summary>
        [DispId(1)]
        PTCVFSErrorCode RegisterAgent([In()] [MarshalAs(UnmanagedType.Interface)] SyraDor.IPTCVFSAgent pAgent);
        
        [DispId(2)]
        PTCVFSErrorCode UnregisterAgent([In()] [MarshalAs(UnmanagedType.Interface)] SyraDor.IPTCVFSAgent pAgent);

        [DispId(3)]
        PTCVFSErrorCode RegisterAgent2([In()] [MarshalAs(UnmanagedType.Interface)] SyraDor.IPTCVFSAgent2 pAgent);

        [DispId(4)]
        PTCVFSErrorCode UnregisterAgent2([In()] [MarshalAs(UnmanagedType.Interface)] SyraDor.IPTCVFSAgent2 pAgent);
        #endregion
    }
    
    /// <summary>
    /// The service calls an event sink through IDispatch::Invoke. Only the dispatch ID has to
    /// match, so member order here does not matter.
    /// </summary>
    [GuidAttribute("6249782B-5A99-48C1-997E-845154F77B8F")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibTypeAttribute((TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable))]
    [ComImport()]
    public interface ISyraDor2Events
    {
        #region ISyraDor2Events Members

        /// <summary>
        /// The process is reported by executable path and command line as BSTRs, and by its process
        /// ID as an unsigned 32-bit value.
        /// </summary>
        [DispId(1)]
        void OnProcessTerminated([In()] [MarshalAs(UnmanagedType.BStr)] string bstrExecutablePath, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrCommandLine, [In()] uint dwPID);

        #endregion

    }
    
    /// <summary>
    /// Mirrors OnProcessTerminated parameter for parameter so a managed handler can be attached.
    /// ComVisible(false) keeps it out of any exported type library.
    /// </summary>
    [ComVisible(false)]
    public delegate void ISyraDor2Events_OnProcessTerminatedEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] string bstrExecutablePath, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrCommandLine, [In()] uint dwPID);
    
    /// <summary>
    /// The four ISyraDor2 members are declared again, in the same order and with the same IDs,
    /// because .NET lays out a ComImport interface's vtable only from members declared on that
    /// interface. Dropping or reordering them would shift RegisterAgent3 and every later slot, and
    /// calls would reach the wrong method.
    /// </summary>
    [GuidAttribute("A325C670-4453-450C-AD83-FA072842ABD6")]
    [TypeLibTypeAttribute((TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable))]
    [ComImport()]
    public interface ISyraDor3 : ISyraDor2
    {
        
        #region ISyraDor3 Members

        [DispId(1)]
        PTCVFSErrorCode RegisterAgent([In()] [MarshalAs(UnmanagedType.Interface)] SyraDor.IPTCVFSAgent pAgent);
        
        [DispId(2)]
        PTCVFSErrorCode UnregisterAgent([In()] [MarshalAs(UnmanagedType.Interface)] SyraDor.IPTCVFSAgent pAgent);

        [DispId(3)]
        PTCVFSErrorCode RegisterAgent2([In()] [MarshalAs(UnmanagedType.Interface)] SyraDor.IPTCVFSAgent2 pAgent);

        [DispId(4)]
        PTCVFSErrorCode UnregisterAgent2([In()] [MarshalAs(UnmanagedType.Interface)] SyraDor.IPTCVFSAgent2 pAgent);

        /// <summary>
        /// Members added beyond ISyraDor2 start at dispatch ID 5. New members must take IDs after
        /// 10 so the existing ones are not shifted.
        /// </summary>
        [DispId(5)]
        PTCVFSErrorCode RegisterAgent3([In()] [MarshalAs(UnmanagedType.Interface)] IPTCVFSAgent3 pAgent);

        [DispId(6)]
        PTCVFSErrorCode UnregisterAgent3([In()] [MarshalAs(UnmanagedType.Interface)] SyraDor.IPTCVFSAgent3 pAgent);

        /// <summary>
        /// Sends a virtual path as a BSTR plus two unsigned 32-bit values. This declaration fixes
        /// only their width and position, not their meaning.
        /// </summary>
        [DispId(7)]
        PTCVFSErrorCode FolderChangeNotification([In()] [MarshalAs(UnmanagedType.BStr)] string virtualPath, [In()] uint filter, [In()] uint action);

        /// <summary>
        /// Asks the service to shut down. Sinks of ISyraDor3Events may receive OnVFSTerminate as a
        /// result.
        /// </summary>
        [DispId(8)]
        PTCVFSErrorCode Quit();

        /// <summary>
        /// Both stub-folder methods take the agent first and then the path. Only Add carries a type
        /// value, so removal names the folder by agent and path alone.
        /// </summary>
        [DispId(9)]
        PTCVFSErrorCode AddVFSStubFolder([In()] [MarshalAs(UnmanagedType.Interface)] IPTCVFSAgent3 pAgent, [In()] [MarshalAs(UnmanagedType.BStr)]string stubFolderPath, [In()] uint stubFolderType);

        [DispId(10)]
        PTCVFSErrorCode RemoveVFSStubFolder([In()] [MarshalAs(UnmanagedType.Interface)] IPTCVFSAgent3 pAgent, [In()] [MarshalAs(UnmanagedType.BStr)]string stubFolderPath);

        #endregion
    }
    
    /// <summary>
    /// Dispinterface with a single argument-free event that the service raises on its sinks.
    /// </summary>
    [GuidAttribute("CC1509A6-2489-4020-BB14-5063E6F92BBF")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibTypeAttribute((TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable))]
    [ComImport()]
    public interface ISyraDor3Events
    {
        #region ISyraDor3Events Members

        [DispId(1)]
        void OnVFSTerminate();

        #endregion

    }
    
    /// <summary>
    /// Matches OnVFSTerminate, so a handler receives no arguments.
    /// </summary>
    [ComVisible(false)]
    public delegate void ISyraDor3Events_OnVFSTerminateEventHandler();

    
    /// <summary>
    /// Event interface whose one event passes a label string as a BSTR.
    /// </summary>
    [GuidAttribute("F556AC0A-3C0A-487F-BCF5-A2D57CD1FEE4")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibTypeAttribute((TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable))]
    [ComImport()]
    public interface ISyraDorEvents
    {
        #region ISyraDorEvents Members

        [DispId(1)]
        void OnAgentReleased([In()] [MarshalAs(UnmanagedType.BStr)] string bstrLabel);

        #endregion
    }
    
    /// <summary>
    /// Same parameter list as OnAgentReleased, hidden from COM like the other handler delegates.
    /// </summary>
    [ComVisible(false)]
    public delegate void ISyraDorEvents_OnAgentReleasedEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] string bstrLabel);

    
    /// <summary>
    /// Every registry method takes a PTCVFSCallerContext by value as its first argument and reports
    /// its outcome through PTCVFSErrorCode.
    /// </summary>
    [GuidAttribute("45248BDA-A473-4CFC-BDEA-FC1CED8C04BD")]
    [TypeLibTypeAttribute((TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable))]
    [ComImport()]
    public interface IPTCVFSServerRegistry
    {
        /// <summary>
        /// The structure is passed by reference but marked In, so it is marshaled only toward the
        /// server. Changes the server makes to it are not copied back.
        /// </summary>
        [DispId(1)]
        PTCVFSErrorCode RegisterServer([In()] PTCVFSCallerContext callerContext, [In()] ref PTCVFSServerInfo pInfo);
        
        [DispId(2)]
        PTCVFSErrorCode UnregisterServer([In()] PTCVFSCallerContext callerContext, [In()] [MarshalAs(UnmanagedType.BStr)] string pbstrName);
        
        /// <summary>
        /// The registration flag comes back as a 32-bit int rather than a bool, through an out
        /// parameter. IsURLRegistered follows the same pattern.
        /// </summary>
        [DispId(3)]
        PTCVFSErrorCode IsNameRegistered([In()] PTCVFSCallerContext callerContext, [In()] [MarshalAs(UnmanagedType.BStr)] string pbstrName, out int pbRegistered);
        
        [DispId(4)]
        PTCVFSErrorCode IsURLRegistered([In()] PTCVFSCallerContext callerContext, [In()] [MarshalAs(UnmanagedType.BStr)] string pbstrURL, out int pbRegistered);
        
        /// <summary>
        /// Fills pInfo with a copy of the matching server's record. The lookup by URL below works
        /// the same way.
        /// </summary>
        [DispId(5)]
        PTCVFSErrorCode GetServerInfoByName([In()] PTCVFSCallerContext callerContext, [In()] [MarshalAs(UnmanagedType.BStr)] string pbstrName, out PTCVFSServerInfo pInfo);
        
        [DispId(6)]
        PTCVFSErrorCode GetServerInfoByURL([In()] PTCVFSCallerContext callerContext, [In()] [MarshalAs(UnmanagedType.BStr)] string pbstrURL, out PTCVFSServerInfo pInfo);
        
        /// <summary>
        /// The servers come back as a SAFEARRAY of VT_RECORD elements, which interop unpacks into a
        /// managed PTCVFSServerInfo array.
        /// </summary>
        [DispId(7)]
        PTCVFSErrorCode EnumRegisteredServers([In()] PTCVFSCallerContext callerContext, 
				[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] out PTCVFSServerInfo[] pServerInfos);
    }
    
    /// <summary>
    /// Repeats all seven registry members in order for the same vtable-layout reason as ISyraDor3.
    /// </summary>
    [GuidAttribute("D3168A4D-C7F4-4C08-B4E4-93246DAD690A")]
    [TypeLibTypeAttribute((TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable))]
    [ComImport()]
    public interface IPTCVFSServerRegistry2 : IPTCVFSServerRegistry
    {
        [DispId(1)]
        PTCVFSErrorCode RegisterServer([In()] PTCVFSCallerContext callerContext, [In()] ref PTCVFSServerInfo pInfo);

        [DispId(2)]
        PTCVFSErrorCode UnregisterServer([In()] PTCVFSCallerContext callerContext, [In()] [MarshalAs(UnmanagedType.BStr)] string pbstrName);

        [DispId(3)]
        PTCVFSErrorCode IsNameRegistered([In()] PTCVFSCallerContext callerContext, [In()] [MarshalAs(UnmanagedType.BStr)] string pbstrName, out int pbRegistered);

        [DispId(4)]
        PTCVFSErrorCode IsURLRegistered([In()] PTCVFSCallerContext callerContext, [In()] [MarshalAs(UnmanagedType.BStr)] string pbstrURL, out int pbRegistered);

        [DispId(5)]
        PTCVFSErrorCode GetServerInfoByName([In()] PTCVFSCallerContext callerContext, [In()] [MarshalAs(UnmanagedType.BStr)] string pbstrName, out PTCVFSServerInfo pInfo);

        [DispId(6)]
        PTCVFSErrorCode GetServerInfoByURL([In()] PTCVFSCallerContext callerContext, [In()] [MarshalAs(UnmanagedType.BStr)] string pbstrURL, out PTCVFSServerInfo pInfo);

        [DispId(7)]
        PTCVFSErrorCode EnumRegisteredServers([In()] PTCVFSCallerContext callerContext,
                [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] out PTCVFSServerInfo[] pServerInfos);
    }

    
    /// <summary>
    /// Sink interface for registry changes. Each event carries a user ID string together with the
    /// affected server info.
    /// </summary>
    [GuidAttribute("274DCF15-7D2A-455B-ADA1-605063372FED")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibTypeAttribute((TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable))]
    [ComImport()]
    public interface IPTCVFSServerRegistry2Events
    {
        /// <summary>
        /// PreserveSig keeps the method signature exactly as declared instead of mapping a hidden
        /// HRESULT.
        /// </summary>
        [DispId(1)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnServerAdded([In()] [MarshalAs(UnmanagedType.BStr)] string bstrUserID, [In()] ref PTCVFSServerInfo pInfo);
        
        [DispId(2)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnServerDeleted([In()] [MarshalAs(UnmanagedType.BStr)] string bstrUserID, [In()] ref PTCVFSServerInfo pInfo);
        
        /// <summary>
        /// Passes both the old and the new record, so a sink can compare them without keeping its
        /// own copy.
        /// </summary>
        [DispId(3)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnServerModified([In()] [MarshalAs(UnmanagedType.BStr)] string bstrUserID, [In()] ref PTCVFSServerInfo pInfoOld, [In()] ref PTCVFSServerInfo pInfoNew);
    }
    
    /// <summary>
    /// Each of the three delegates repeats the matching registry event signature, including the ref
    /// structure parameters.
    /// </summary>
    [ComVisible(false)]
    public delegate void IPTCVFSServerRegistry2Events_OnServerAddedEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] string bstrUserID, [In()] ref PTCVFSServerInfo pInfo);
    
    [ComVisible(false)]
    public delegate void IPTCVFSServerRegistry2Events_OnServerDeletedEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] string bstrUserID, [In()] ref PTCVFSServerInfo pInfo);
    
    [ComVisible(false)]
    public delegate void IPTCVFSServerRegistry2Events_OnServerModifiedEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] string bstrUserID, [In()] ref PTCVFSServerInfo pInfoOld, [In()] ref PTCVFSServerInfo pInfoNew);
}
