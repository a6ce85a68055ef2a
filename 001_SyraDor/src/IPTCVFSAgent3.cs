/*
 * Declares a COM dual interface that extends the agent contract. It adds icon and tooltip strings,
 * a path translation that also returns a uint file property, process attachment by process ID with
 * type, executable path and command line, and a folder search with name, content and uint format
 * filters. The IPTCVFSAgent2 members are declared again, with the same DispIds and in the same
 * order, ahead of the new ones.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SyraDor
{
	/// <summary>
	/// A derived ComImport interface does not take over its base's vtable slots, so each inherited
	/// member is repeated here in base order, and the repeats hide the base declarations. New
	/// members can only be appended after Search; inserting them earlier shifts the native slots of
	/// everything after them.
	/// </summary>
	[Guid("9CC02D05-2A38-4FE0-9E83-B2C126D70966")]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface IPTCVFSAgent3 : IPTCVFSAgent2
	{
		// Property
		[DispId(1)]
		string Label
		{
			// Label and PID keep DispIds 1 and 2, so late-bound calls by ID reach the same members
			// as they do through IPTCVFSAgent2.
			[DispId(1)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
		// Property
		[DispId(2)]
		uint PID
		{
			// PID is read as an unsigned 32-bit value, the same type that AttachProcess takes for
			// its process ID.
			[DispId(2)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
		}
		// Method
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(3)]
		PTCVFSErrorCode TranslatePath([In][MarshalAs(UnmanagedType.BStr)] string virtualPath, [In][MarshalAs(UnmanagedType.BStr)] string virtualTargetPathForRename, [In] PTCVFSOperationDetails pOpDetails, [MarshalAs(UnmanagedType.BStr)] out string pTranslatedPath, [MarshalAs(UnmanagedType.BStr)] out string pTranslatedTargetPathForRename);

		// Method
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(4)]
		PTCVFSErrorCode EnumDir([In][MarshalAs(UnmanagedType.BStr)] string pathToEnumerate, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] out PTCVFSDirEntry[] pDirEntries);

		// Method
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(5)]
		PTCVFSErrorCode Notify([In][MarshalAs(UnmanagedType.BStr)] string virtualPath, [In][MarshalAs(UnmanagedType.BStr)] string virtualTargetPathForRename, [In] PTCVFSOperationDetails opDetail);

		// Method
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(6)]
		PTCVFSErrorCode EnumDir2([In][MarshalAs(UnmanagedType.BStr)] string pathToEnumerate, [In] PTCVFSOperationDetails opDetail, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] out PTCVFSDirEntry[] pDirEntries);

		// Method
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(7)]
		PTCVFSErrorCode OpenTransaction([In] PTCVFSCallerContext callerContext, [In][MarshalAs(UnmanagedType.BStr)] string bstrTxContext, [In] uint ulTxType);

		// Method
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(8)]
		PTCVFSErrorCode CommitTransaction([In] PTCVFSCallerContext callerContext, [In][MarshalAs(UnmanagedType.BStr)] string bstrTxContext, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] out PTCVFSConflict[] pConflicts);

		// Method
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(9)]
		PTCVFSErrorCode RollbackTransaction([In] PTCVFSCallerContext callerContext, [In][MarshalAs(UnmanagedType.BStr)] string bstrTxContext, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] out PTCVFSConflict[] pConflicts);

		// Method
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(10)]
		PTCVFSErrorCode GetItemInfos([In] PTCVFSCallerContext callerContext, [In][MarshalAs(UnmanagedType.BStr)] string bstrSearchCriteria, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] out PTCVFSItemInfo[] pItemInfos);

		// Method
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(11)]
		PTCVFSErrorCode SearchItemInfos([In] PTCVFSCallerContext callerContext, [In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] PTCVFSSearchCriteria[] searchCriteria, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] out PTCVFSItemInfo[] pItemInfos);

		// Property
		[DispId(12)]
		string Icon
		{
			// Icon arrives as a BSTR converted to a managed string; a failing HRESULT from the
			// getter throws instead of yielding a value.
			[DispId(12)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		// Property
		[DispId(13)]
		string Tooltip
		{
			// Tooltip uses the same BSTR getter pattern at DispId 13, and its slot follows Icon's.
			[DispId(13)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		// Method
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(14)]
		PTCVFSErrorCode TranslatePath3([In][MarshalAs(UnmanagedType.BStr)] string virtualPath, [In][MarshalAs(UnmanagedType.BStr)] string virtualTargetPathForRename, [In] PTCVFSOperationDetails pOpDetails, [MarshalAs(UnmanagedType.BStr)] out string pTranslatedPath, [MarshalAs(UnmanagedType.BStr)] out string pTranslatedTargetPathForRename, out uint pFileProperty);

		// Method
		[DispId(15)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		PTCVFSErrorCode AttachProcess([In] uint dwPID, [In][MarshalAs(UnmanagedType.BStr)] string bstrType, [In][MarshalAs(UnmanagedType.BStr)] string bstrExecutablePath, [In][MarshalAs(UnmanagedType.BStr)] string bstrCommandLine);
		// Method
		[DispId(16)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		PTCVFSErrorCode Search([In] PTCVFSCallerContext callerContext, [In][MarshalAs(UnmanagedType.BStr)] string bstrFolder, [In][MarshalAs(UnmanagedType.BStr)] string bstrNameFilter, [In][MarshalAs(UnmanagedType.BStr)] string bstrContentFilter, [In] uint ulFilterFormats, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] out PTCVFSItemInfo[] pItemInfos);
	}
}
