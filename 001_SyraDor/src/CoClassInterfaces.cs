using System.Runtime.InteropServices;

namespace SyraDor
{
    /// <summary>
    /// Coclass interfaces: each carries its class's default interface Guid and names the class
    /// that "new" creates, so callers write new CSyraDor() and get the default interface and its
    /// events.
    /// </summary>
    [ComImport, Guid("E06B5163-3A49-41B0-960C-82D0A237D764"), CoClass(typeof(CSyraDorClass))]
    public interface CSyraDor : ISyraDor, ISyraDorEvents_Event
    {
    }

    [ComImport, Guid("7E03741D-3A69-4611-B10B-9A430D450F8D"), CoClass(typeof(CSyraDor2Class))]
    public interface CSyraDor2 : ISyraDor2, ISyraDor2Events_Event
    {
    }

    [ComImport, Guid("A325C670-4453-450C-AD83-FA072842ABD6"), CoClass(typeof(CSyraDor3Class))]
    public interface CSyraDor3 : ISyraDor3, ISyraDor3Events_Event
    {
    }

    [ComImport, Guid("958DE414-396C-441F-95AB-4705144CFB49"), CoClass(typeof(CPTCVFSApplicationRegistryClass))]
    public interface CPTCVFSApplicationRegistry : IPTCVFSApplicationRegistry
    {
    }

    [ComImport, Guid("2D0D974D-60D4-48EB-B0AC-B4A18872A4C3"), CoClass(typeof(CPTCVFSApplicationRegistry2Class))]
    public interface CPTCVFSApplicationRegistry2 : IPTCVFSApplicationRegistry2, IPTCVFSApplicationRegistry2Events_Event
    {
    }

    [ComImport, Guid("D3168A4D-C7F4-4C08-B4E4-93246DAD690A"), CoClass(typeof(CPTCVFSServerRegistry2Class))]
    public interface CPTCVFSServerRegistry2 : IPTCVFSServerRegistry2, IPTCVFSServerRegistry2Events_Event
    {
    }
}
