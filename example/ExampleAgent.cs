/*
 * Implements IPTCVFSAgent3 by funnelling older entry points into newer ones. TranslatePath goes to
 * TranslatePath3, EnumDir to EnumDir2, CommitTransaction to RollbackTransaction, and GetItemInfos
 * and Search to SearchItemInfos. As a result, each group has one method that sets the out values
 * to null or zero. Only Label, PID, Icon and Tooltip carry real values.
 */
using SyraDor;

/// <summary>
/// A small agent of the third version: it names itself and leaves every operation to the service's
/// defaults by answering NOT_IMPLEMENTED.
/// </summary>
public sealed class ExampleAgent : IPTCVFSAgent3
{
    private const PTCVFSErrorCode NotImplemented = PTCVFSErrorCode.PTCVFSErrorCode_NOT_IMPLEMENTED;

    /// <summary>
    /// The label is fixed at construction; Program makes three agents, first, second and third, one
    /// for each register version.
    /// </summary>
    public ExampleAgent(string label) => Label = label;

    public string Label { get; }
    public uint PID => (uint)System.Environment.ProcessId;
    /// <summary>
    /// Icon is empty and Tooltip repeats Label, so new ExampleAgent("first") shows the tooltip
    /// first.
    /// </summary>
    public string Icon => "";
    public string Tooltip => Label;

    /// <summary>
    /// The extra file property that TranslatePath3 returns is discarded here.
    /// </summary>
    public PTCVFSErrorCode TranslatePath(string virtualPath, string virtualTargetPathForRename, PTCVFSOperationDetails pOpDetails, out string pTranslatedPath, out string pTranslatedTargetPathForRename)
        => TranslatePath3(virtualPath, virtualTargetPathForRename, pOpDetails, out pTranslatedPath, out pTranslatedTargetPathForRename, out _);

    public PTCVFSErrorCode TranslatePath3(string virtualPath, string virtualTargetPathForRename, PTCVFSOperationDetails pOpDetails, out string pTranslatedPath, out string pTranslatedTargetPathForRename, out uint pFileProperty)
    {
        (pTranslatedPath, pTranslatedTargetPathForRename, pFileProperty) = (null, null, 0);
        return NotImplemented;
    }

    /// <summary>
    /// EnumDir has no operation details to pass, so EnumDir2 gets the default
    /// PTCVFSOperationDetails.
    /// </summary>
    public PTCVFSErrorCode EnumDir(string pathToEnumerate, out PTCVFSDirEntry[] pDirEntries) => EnumDir2(pathToEnumerate, default, out pDirEntries);

    public PTCVFSErrorCode EnumDir2(string pathToEnumerate, PTCVFSOperationDetails opDetail, out PTCVFSDirEntry[] pDirEntries)
    {
        pDirEntries = null;
        return NotImplemented;
    }

    public PTCVFSErrorCode Notify(string virtualPath, string virtualTargetPathForRename, PTCVFSOperationDetails opDetail) => NotImplemented;

    public PTCVFSErrorCode OpenTransaction(PTCVFSCallerContext callerContext, string bstrTxContext, uint ulTxType) => NotImplemented;

    /// <summary>
    /// Commit shares Rollback's body, so both leave pConflicts null and answer NOT_IMPLEMENTED.
    /// </summary>
    public PTCVFSErrorCode CommitTransaction(PTCVFSCallerContext callerContext, string bstrTxContext, out PTCVFSConflict[] pConflicts) => RollbackTransaction(callerContext, bstrTxContext, out pConflicts);

    public PTCVFSErrorCode RollbackTransaction(PTCVFSCallerContext callerContext, string bstrTxContext, out PTCVFSConflict[] pConflicts)
    {
        pConflicts = null;
        return NotImplemented;
    }

    /// <summary>
    /// The criteria string is dropped: SearchItemInfos gets null criteria and leaves pItemInfos
    /// null.
    /// </summary>
    public PTCVFSErrorCode GetItemInfos(PTCVFSCallerContext callerContext, string bstrSearchCriteria, out PTCVFSItemInfo[] pItemInfos) => SearchItemInfos(callerContext, null, out pItemInfos);

    public PTCVFSErrorCode SearchItemInfos(PTCVFSCallerContext callerContext, PTCVFSSearchCriteria[] searchCriteria, out PTCVFSItemInfo[] pItemInfos)
    {
        pItemInfos = null;
        return NotImplemented;
    }

    /// <summary>
    /// Folder, name and content filters and formats are all ignored in the same way.
    /// </summary>
    public PTCVFSErrorCode Search(PTCVFSCallerContext callerContext, string bstrFolder, string bstrNameFilter, string bstrContentFilter, uint ulFilterFormats, out PTCVFSItemInfo[] pItemInfos)
        => SearchItemInfos(callerContext, null, out pItemInfos);

    public PTCVFSErrorCode AttachProcess(uint dwPID, string bstrType, string bstrExecutablePath, string bstrCommandLine) => NotImplemented;
}
