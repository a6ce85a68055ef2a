// The native module's own types, with the fields that its code reads or writes.

/// <summary>
/// The agent wrapper's default answers take it only as their object pointer.
/// </summary>
public struct IPTCVFSAgentWrapper
{
}

public struct VFSROOTSLIST
{
    public std.cx m_roots;
}

public unsafe struct CTokenInfo
{
    public void* m_pTokenInfo;
}

public struct CValidAppInfo
{
    public ATL.CComBSTR m_bstrName;
    public ATL.CComBSTR m_bstrExecutablePath;
}

/// <summary>
/// The comparer of the maps keyed by text without regard to case.
/// </summary>
public struct ma
{
}
