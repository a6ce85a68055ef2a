/*
 * Exercises the in-memory SyraDorService stub through the COM event interfaces, as a client on
 * Windows would see them. Each test binds an event provider with Bind, adds handlers that write
 * into the shared seen list, calls the service, and compares the list in order. xUnit makes a new
 * class instance for each test, so the service, its registries and seen start empty every time.
 * The caller's user ID goes into every registry event, which is why it appears in the expected
 * strings.
 */
using System;
using System.Collections.Generic;
using SyraDor;
using SyraDor.Stubs;
using Xunit;

public class InteropTests
{
    private readonly SyraDorService service = new SyraDorService();
    private readonly List<string> seen = new List<string>();
    private readonly PTCVFSCallerContext caller = new PTCVFSCallerContext { bstrUserID = "user-7" };

    [Fact]
    public void UnregisteringAnAgentBringsOnAgentReleasedWithItsLabel()
    {
        // Bind makes the event provider. Each handler added to it advises one sink on the
        // service's matching connection point, so the handler has to be added before the agent is
        // unregistered.
        var events = SyraDorService.Bind<ISyraDorEvents_Event>(service);
        events.OnAgentReleased += label => seen.Add(label);
        var agent = new ExampleAgent("agent-1");
        service.RegisterAgent2(agent);

        service.UnregisterAgent2(agent);

        Assert.Equal(new[] { "agent-1" }, seen);
    }

    [Fact]
    public void StubFoldersAndDrivesBringTheirVfsEvents()
    {
        var events = SyraDorService.Bind<IPTCVFSService2Events_Event>(service);
        events.OnVFSRootModified += (process, password, root) => seen.Add($"root {process} {root}");
        events.OnVFSDriveModified += (process, password, drive) => seen.Add($"drive {process} {drive}");
        var agent = new ExampleAgent("agent-1");
        service.RegisterAgent3(agent);

        // The service stores only the path and the agent, not the folder type, so this value just
        // fills the argument.
        service.AddVFSStubFolder(agent, @"C:\stubs", 512);
        service.RemoveVFSStubFolder(agent, @"C:\stubs");
        service.DriveModified("tool.exe", "V:");

        // The root line appears twice because adding and removing a stub folder both raise
        // OnVFSRootModified with the agent's label and the path.
        Assert.Equal(new[] { @"root agent-1 C:\stubs", @"root agent-1 C:\stubs", "drive tool.exe V:" }, seen);
    }

    [Fact]
    public void QuitAndProcessActivityBringTheServiceLifeEvents()
    {
        SyraDorService.Bind<ISyraDor3Events_Event>(service).OnVFSTerminate += () => seen.Add("terminate");
        SyraDorService.Bind<ISyraDor2Events_Event>(service).OnProcessTerminated += (path, commandLine, pid) => seen.Add($"{path}|{commandLine}|{pid}");

        service.ProcessTerminated(@"C:\tool.exe", "tool.exe -x", 4242);
        service.Quit();

        Assert.Equal(new[] { @"C:\tool.exe|tool.exe -x|4242", "terminate" }, seen);
    }

    [Fact]
    public void TheApplicationRegistryReportsAddedModifiedAndDeleted()
    {
        var events = SyraDorService.Bind<IPTCVFSApplicationRegistry2Events_Event>(service);
        events.OnApplicationAdded += (string user, ref PTCVFSApplicationInfo info) => seen.Add($"added {user} {info.bstrExecutablePath}");
        events.OnApplicationModified += (string user, ref PTCVFSApplicationInfo old, ref PTCVFSApplicationInfo info) => seen.Add($"modified {user} {old.bstrExecutablePath} {info.bstrExecutablePath}");
        events.OnApplicationDeleted += (string user, ref PTCVFSApplicationInfo info) => seen.Add($"deleted {user} {info.bstrName}");
        IPTCVFSApplicationRegistry registry = service;
        var application = new PTCVFSApplicationInfo { bstrName = "editor", bstrExecutablePath = "a.exe" };

        registry.RegisterApplication(caller, ref application);
        application.bstrExecutablePath = "b.exe";
        // Same name with a different path takes Register's replace branch, so the event carries
        // the old entry (a.exe) and the new one (b.exe). Registering an unchanged entry would
        // return ALREADY_REGISTERED and raise nothing.
        registry.RegisterApplication(caller, ref application);
        // Unregistering goes by name alone. The deleted event carries the stored entry, and its
        // name is what gets printed.
        registry.UnregisterApplication(caller, ref application);

        Assert.Equal(new[] { "added user-7 a.exe", "modified user-7 a.exe b.exe", "deleted user-7 editor" }, seen);
    }

    [Fact]
    public void TheServerRegistryReportsAddedModifiedAndDeleted()
    {
        var events = SyraDorService.Bind<IPTCVFSServerRegistry2Events_Event>(service);
        events.OnServerAdded += (string user, ref PTCVFSServerInfo info) => seen.Add($"added {user} {info.bstrURL}");
        events.OnServerModified += (string user, ref PTCVFSServerInfo old, ref PTCVFSServerInfo info) => seen.Add($"modified {user} {old.bstrURL} {info.bstrURL}");
        events.OnServerDeleted += (string user, ref PTCVFSServerInfo info) => seen.Add($"deleted {user} {info.bstrName}");
        var server = new PTCVFSServerInfo { bstrName = "main", bstrURL = "http://localhost:1" };

        service.RegisterServer(caller, ref server);
        server.bstrURL = "http://localhost:2";
        service.RegisterServer(caller, ref server);
        service.UnregisterServer(caller, "main");

        Assert.Equal(new[] { "added user-7 http://localhost:1", "modified user-7 http://localhost:1 http://localhost:2", "deleted user-7 main" }, seen);
    }

    [Fact]
    public void HandlersAreAddedAndRemovedOneSinkAtATime()
    {
        var agent = new ExampleAgent("agent-1");
        var events = SyraDorService.Bind<ISyraDorEvents_Event>(service);
        ISyraDorEvents_OnAgentReleasedEventHandler first = label => seen.Add("first");
        ISyraDorEvents_OnAgentReleasedEventHandler second = label => seen.Add("second");
        // Registering and then unregistering raises OnAgentReleased once for each advised sink.
        // This works again each round because the unregister removed the agent from the set.
        void Release()
        {
            seen.Clear();
            service.RegisterAgent(agent);
            service.UnregisterAgent(agent);
        }

        // Removing a handler that was never added changes nothing.
        events.OnAgentReleased -= first;
        events.OnAgentReleased += first;
        events.OnAgentReleased += second;
        // first is added twice, so there are three sinks and first is called twice per release.
        events.OnAgentReleased += first;
        Release();
        Assert.Equal(new[] { "first", "second", "first" }, seen);

        // A new lambda equals no added handler, so removing it drops nothing.
        events.OnAgentReleased -= label => seen.Add("unknown");
        // Only one of first's two sinks goes; the expected order shows it is the one added
        // earlier.
        events.OnAgentReleased -= first;
        Release();
        Assert.Equal(new[] { "second", "first" }, seen);

        events.OnAgentReleased -= first;
        Release();
        Assert.Equal(new[] { "second" }, seen);

        ((IDisposable)events).Dispose();
        Release();
        Assert.Empty(seen);
    }
}
