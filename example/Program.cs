/*
 * Runs each service call once against one SyraDorService and prints its result code, while
 * handlers on all six event interfaces echo any events the calls raise. Events are bound first.
 * Agents then register, and a stub folder is added and removed. An application and a server are
 * each registered, queried, changed, listed and removed. Two service events are then raised
 * directly. Finally, the agents unregister, the host quits, and every binding is disposed.
 */
using System;
using System.Linq;
using SyraDor;
using SyraDor.Stubs;

// The library's start: its event interfaces joined to the service stand-in, and each job once.
var service = new SyraDorService();
// Each binding is cast to IDisposable by the loop at the end, so Bind's result has to support that
// cast.
var agentEvents = SyraDorService.Bind<ISyraDorEvents_Event>(service);
var processEvents = SyraDorService.Bind<ISyraDor2Events_Event>(service);
var terminateEvents = SyraDorService.Bind<ISyraDor3Events_Event>(service);
var vfsEvents = SyraDorService.Bind<IPTCVFSService2Events_Event>(service);
var applicationEvents = SyraDorService.Bind<IPTCVFSApplicationRegistry2Events_Event>(service);
var serverEvents = SyraDorService.Bind<IPTCVFSServerRegistry2Events_Event>(service);

// Handlers are attached before any call below, so events raised by those calls reach them.
agentEvents.OnAgentReleased += label => Console.WriteLine($"  event OnAgentReleased({label})");
processEvents.OnProcessTerminated += (path, commandLine, pid) => Console.WriteLine($"  event OnProcessTerminated({path}, {commandLine}, {pid})");
terminateEvents.OnVFSTerminate += () => Console.WriteLine("  event OnVFSTerminate()");
vfsEvents.OnVFSRootModified += (process, password, root) => Console.WriteLine($"  event OnVFSRootModified({process}, {root})");
vfsEvents.OnVFSDriveModified += (process, password, drive) => Console.WriteLine($"  event OnVFSDriveModified({process}, {drive})");
// These handlers take their info structs by ref, and C# needs explicit parameter types in a lambda
// when any parameter has a modifier.
applicationEvents.OnApplicationAdded += (string user, ref PTCVFSApplicationInfo info) => Console.WriteLine($"  event OnApplicationAdded({user}, {info.bstrName}, {info.bstrExecutablePath})");
// Modified handlers get the previous record first, then the new one.
applicationEvents.OnApplicationModified += (string user, ref PTCVFSApplicationInfo old, ref PTCVFSApplicationInfo info) => Console.WriteLine($"  event OnApplicationModified({user}, {old.bstrExecutablePath} -> {info.bstrExecutablePath})");
applicationEvents.OnApplicationDeleted += (string user, ref PTCVFSApplicationInfo info) => Console.WriteLine($"  event OnApplicationDeleted({user}, {info.bstrName})");
serverEvents.OnServerAdded += (string user, ref PTCVFSServerInfo info) => Console.WriteLine($"  event OnServerAdded({user}, {info.bstrName}, {info.bstrURL})");
serverEvents.OnServerModified += (string user, ref PTCVFSServerInfo old, ref PTCVFSServerInfo info) => Console.WriteLine($"  event OnServerModified({user}, {old.bstrURL} -> {info.bstrURL})");
serverEvents.OnServerDeleted += (string user, ref PTCVFSServerInfo info) => Console.WriteLine($"  event OnServerDeleted({user}, {info.bstrName})");

// Prints the call's label and its PTCVFSErrorCode, for example "Quit: " followed by the code.
void Show(string call, PTCVFSErrorCode code) => Console.WriteLine($"{call}: {code}");

// The same service object serves as agent host, application registry and server registry, each
// reached through its interface.
ISyraDor3 host = service;
var first = new ExampleAgent("first");
var second = new ExampleAgent("second");
var third = new ExampleAgent("third");
// Each agent uses a different register version, and is later removed by the matching unregister
// version.
Show("RegisterAgent", host.RegisterAgent(first));
Show("RegisterAgent2", host.RegisterAgent2(second));
Show("RegisterAgent3", host.RegisterAgent3(third));
// The stub folder is added and then removed for the same agent and path, so that agent ends with
// no stub folder.
Show("AddVFSStubFolder", host.AddVFSStubFolder(third, @"C:\Stubs\third", (uint)PTCVFSStubFolderFlags.PTCVFSStubFolderFlags_VIRTUAL_PATH_IS_STUB_PATH));
Show("RemoveVFSStubFolder", host.RemoveVFSStubFolder(third, @"C:\Stubs\third"));
Show("FolderChangeNotification", host.FolderChangeNotification(@"C:\Stubs\third\file.txt",
    (uint)PTCVFSNotifyFilter.PTCVFSNotifyFilter_NOTIFY_CHANGE_FILE_NAME, (uint)PTCVFSFileAction.PTCVFSFileAction_ADDED));

IPTCVFSApplicationRegistry2 applications = service;
// One caller context, holding only a user id, is used for every registry call below.
var caller = new PTCVFSCallerContext { bstrUserID = "example-user" };
var editor = new PTCVFSApplicationInfo { bstrName = "editor", bstrExecutablePath = @"C:\Tools\editor.exe" };
Show("RegisterApplication", applications.RegisterApplication(caller, ref editor));
// registered is an int out value; IsURLRegistered reuses it below.
Show("IsApplicationRegistered", applications.IsApplicationRegistered(caller, "editor", out int registered));
Console.WriteLine($"  registered: {registered}");
Show("GetApplicationInfo", applications.GetApplicationInfo(caller, "editor", out PTCVFSApplicationInfo found));
Console.WriteLine($"  {found.bstrName}: {found.bstrExecutablePath}");
editor.bstrExecutablePath = @"C:\Tools\editor2.exe";
// The same record, with a new executable path, is registered again under its existing name.
Show("RegisterApplication (changed)", applications.RegisterApplication(caller, ref editor));
Show("EnumRegisteredApplications", applications.EnumRegisteredApplications(caller, out PTCVFSApplicationInfo[] allApplications));
Console.WriteLine($"  {string.Join(", ", allApplications.Select(info => info.bstrName))}");
// UnregisterApplication takes the whole record by ref, while UnregisterServer below takes only the
// name.
Show("UnregisterApplication", applications.UnregisterApplication(caller, ref editor));

IPTCVFSServerRegistry2 servers = service;
var server = new PTCVFSServerInfo { bstrName = "main", bstrURL = "http://localhost:8080/vfs" };
Show("RegisterServer", servers.RegisterServer(caller, ref server));
Show("IsURLRegistered", servers.IsURLRegistered(caller, server.bstrURL, out registered));
Console.WriteLine($"  registered: {registered}");
Show("GetServerInfoByName", servers.GetServerInfoByName(caller, "main", out PTCVFSServerInfo foundServer));
Console.WriteLine($"  {foundServer.bstrName}: {foundServer.bstrURL}");
server.bstrURL = "http://localhost:8081/vfs";
Show("RegisterServer (changed)", servers.RegisterServer(caller, ref server));
Show("EnumRegisteredServers", servers.EnumRegisteredServers(caller, out PTCVFSServerInfo[] allServers));
Console.WriteLine($"  {string.Join(", ", allServers.Select(info => info.bstrName))}");
Show("UnregisterServer", servers.UnregisterServer(caller, "main"));

Console.WriteLine("service activity:");
// These are SyraDorService methods rather than interface calls, so the bound handlers print what
// they raise.
service.ProcessTerminated(@"C:\Tools\editor2.exe", "editor2.exe notes.txt", 4242);
service.DriveModified("editor2.exe", "V:");

// Agents are unregistered before Quit, each through the version it registered with.
Show("UnregisterAgent", host.UnregisterAgent(first));
Show("UnregisterAgent2", host.UnregisterAgent2(second));
Show("UnregisterAgent3", host.UnregisterAgent3(third));
Show("Quit", host.Quit());

// Bindings are disposed last, after every call that could raise an event.
foreach (IDisposable events in new object[] { agentEvents, processEvents, terminateEvents, vfsEvents, applicationEvents, serverEvents })
    events.Dispose();
