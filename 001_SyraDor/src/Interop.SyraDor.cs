/*
 * Declares the value types and enums exchanged with a COM virtual file system interface; none of
 * them has methods or shared state. Every struct uses sequential layout with Pack = 1, so field
 * order and width set the unmanaged layout exactly, with no padding. Strings marshal as BSTRs, and
 * arrays marshal as SAFEARRAYs of VT_RECORD. Several records nest others inline: directory entries
 * and item attributes embed the two-int timestamp, operation details embed the open parameters,
 * and item info and search criteria carry arrays of attribute descriptions and search infos.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace SyraDor
{
    /// <summary>
    /// The registry looks applications up by bstrName; the executable path is carried along.
    /// </summary>
    [ StructLayout(LayoutKind.Sequential, Pack = 1),  
     System.Runtime.InteropServices.GuidAttribute("316D0168-BD27-4F4B-8656-0606B3F50DD8")]
    public struct PTCVFSApplicationInfo
    {
        /// <summary>
        /// Each BStr field is marshalled by copying the managed string into a newly allocated BSTR
        /// on the way out, and back into a managed string on the way in.
        /// </summary>
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrName;
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrExecutablePath;
    }

    /// <summary>
    /// A name/value pair of BSTRs, used as the element type of PTCVFSItemInfo.attributes; its
    /// GuidAttribute identifies the record type inside that VT_RECORD SAFEARRAY.
    /// </summary>
    [ StructLayout(LayoutKind.Sequential, Pack = 1),  
     System.Runtime.InteropServices.GuidAttribute("CE085A01-49C4-4E59-9B2F-F7AC03E706F6")]
    public struct PTCVFSAttributeDescription
    {
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrName;
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrValue;
    }

    /// <summary>
    /// Identifies the caller of a registry or transaction call; the registry events hand the user id on.
    /// </summary>
    [ StructLayout(LayoutKind.Sequential, Pack = 1),  
     System.Runtime.InteropServices.GuidAttribute("2FC8C74F-C54B-4F4A-A0E7-604E0861F25D")]
    public struct PTCVFSCallerContext
    {
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrUserID;
    }

    /// <summary>
    /// Pairs a path with the error code reported for it.
    /// </summary>
    [ StructLayout(LayoutKind.Sequential, Pack = 1),  
     System.Runtime.InteropServices.GuidAttribute("198F2E3F-8579-46C6-A651-A1DDB58E02ED")]
    public struct PTCVFSConflict
    {
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrPath;
        /// <summary>
        /// An enum field marshals as its underlying 32-bit int, so a default-initialised conflict
        /// reads as ACCESS_DENIED (value 0), not SUCCESS.
        /// </summary>
        public PTCVFSErrorCode errorCode;
    }

    [ StructLayout(LayoutKind.Sequential, Pack = 1),  
     System.Runtime.InteropServices.GuidAttribute("E8CA594E-9081-49C3-8685-A0A6ADF513F0")]
    public struct PTCVFSDirEntry
    {
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrName;
        /// <summary>
        /// PTCVFSFileAttribute bits, combined with bitwise OR.
        /// </summary>
        public uint attributes;
        /// <summary>
        /// Unsigned 64-bit size, placed directly after the 32-bit attribute bits; with Pack = 1
        /// there is no alignment gap before it.
        /// </summary>
        public ulong ulFileSize;
        /// <summary>
        /// The timestamp is embedded by value as two consecutive ints, not as a pointer.
        /// </summary>
        public PTCVFSFiletime tLastModified;
    }

    /// <summary>
    /// Values are contiguous from 0 to 26, and success is 21, so a result cannot be tested for
    /// success by comparing with zero.
    /// </summary>
    [  
     System.Runtime.InteropServices.GuidAttribute("644A3E3F-85D1-4DCF-BC1D-1530ED002F9C")]
    public enum PTCVFSErrorCode
    {
        PTCVFSErrorCode_ACCESS_DENIED = 0,
        PTCVFSErrorCode_ALREADY_REGISTERED = 1,
        PTCVFSErrorCode_BUFFER_OVERFLOW = 2,
        PTCVFSErrorCode_INVALID_PARAMETER = 3,
        /// <summary>
        /// The numbered INVALID_PARAMETER_n members take the value n + 3; for example, _5 is 8 and
        /// _12 is 15.
        /// </summary>
        PTCVFSErrorCode_INVALID_PARAMETER_1 = 4,
        PTCVFSErrorCode_INVALID_PARAMETER_2 = 5,
        PTCVFSErrorCode_INVALID_PARAMETER_3 = 6,
        PTCVFSErrorCode_INVALID_PARAMETER_4 = 7,
        PTCVFSErrorCode_INVALID_PARAMETER_5 = 8,
        PTCVFSErrorCode_INVALID_PARAMETER_6 = 9,
        PTCVFSErrorCode_INVALID_PARAMETER_7 = 10,
        PTCVFSErrorCode_INVALID_PARAMETER_8 = 11,
        PTCVFSErrorCode_INVALID_PARAMETER_9 = 12,
        PTCVFSErrorCode_INVALID_PARAMETER_10 = 13,
        PTCVFSErrorCode_INVALID_PARAMETER_11 = 14,
        PTCVFSErrorCode_INVALID_PARAMETER_12 = 15,
        PTCVFSErrorCode_NOT_FOUND = 16,
        PTCVFSErrorCode_OBJECT_NAME_EXISTS = 17,
        PTCVFSErrorCode_OBJECT_NAME_INVALID = 18,
        PTCVFSErrorCode_OBJECT_NAME_NOT_FOUND = 19,
        PTCVFSErrorCode_OBJECT_PATH_NOT_FOUND = 20,
        /// <summary>
        /// Success checks must compare against this member explicitly; zero means ACCESS_DENIED.
        /// </summary>
        PTCVFSErrorCode_SUCCESS = 21,
        PTCVFSErrorCode_NOT_IMPLEMENTED = 22,
        PTCVFSErrorCode_OBJECT_NAME_COLLISION = 23,
        PTCVFSErrorCode_INTERNAL_ERROR = 24,
        PTCVFSErrorCode_NO_SUCH_FILE = 25,
        PTCVFSErrorCode_UNSUCCESSFUL = 26,
    }

    /// <summary>
    /// Numbering starts at 1, so a zero-initialised value matches no named action.
    /// </summary>
    [  
     System.Runtime.InteropServices.GuidAttribute("EB4F94CF-27A8-4CCE-8C79-E2F30C539CE0")]
    public enum PTCVFSFileAction
    {
        PTCVFSFileAction_ADDED = 1,
        PTCVFSFileAction_REMOVED = 2,
        PTCVFSFileAction_MODIFIED = 3,
        PTCVFSFileAction_RENAMED_OLD_NAME = 4,
        PTCVFSFileAction_RENAMED_NEW_NAME = 5,
        PTCVFSFileAction_ADDED_STREAM = 6,
        PTCVFSFileAction_REMOVED_STREAM = 7,
        PTCVFSFileAction_MODIFIED_STREAM = 8,
    }

    /// <summary>
    /// Each member is a single bit, and values are combined with OR into PTCVFSDirEntry.attributes;
    /// READONLY | HIDDEN | DIRECTORY gives 1 + 2 + 16 = 19. The enum has no FlagsAttribute, so
    /// ToString on such a combination prints the number rather than the member names.
    /// </summary>
    [  
     System.Runtime.InteropServices.GuidAttribute("7293F324-9432-4603-BC0F-EA56E861A650")]
    public enum PTCVFSFileAttribute
    {
        PTCVFSFileAttribute_READONLY = 1,
        PTCVFSFileAttribute_HIDDEN = 2,
        PTCVFSFileAttribute_SYSTEM = 4,
        PTCVFSFileAttribute_DIRECTORY = 16,
        PTCVFSFileAttribute_ARCHIVE = 32,
        PTCVFSFileAttribute_DEVICE = 64,
        PTCVFSFileAttribute_NORMAL = 128,
        PTCVFSFileAttribute_TEMPORARY = 256,
        PTCVFSFileAttribute_SPARSE_FILE = 512,
        PTCVFSFileAttribute_REPARSE_POINT = 1024,
        PTCVFSFileAttribute_COMPRESSED = 2048,
        PTCVFSFileAttribute_OFFLINE = 4096,
        PTCVFSFileAttribute_NOT_CONTENT_INDEXED = 8192,
        PTCVFSFileAttribute_ENCRYPTED = 16384,
        PTCVFSFileAttribute_VIRTUAL = 65536,
    }

    /// <summary>
    /// Only 0 and 3 are named, and 3 is not a single bit, so this enum reads as a choice between
    /// two values rather than as flags.
    /// </summary>
    [  
     System.Runtime.InteropServices.GuidAttribute("8EE11860-6293-46D6-8E47-6642BEC81E4A")]
    public enum PTCVFSFileProperty
    {
        PTCVFSFileProperty_DONOTUSE_ORIGINAL_HANDLE = 0,
        PTCVFSFileProperty_USE_ORIGINAL_HANDLE = 3,
    }

    /// <summary>
    /// Two signed halves of a 64-bit value. To join them, shift the high part left by 32 and OR in
    /// the low part cast to uint. If the low part were not cast, a negative low value would
    /// sign-extend and overwrite the high bits; for example, high 1 and low -1 should give
    /// 0x1FFFFFFFF.
    /// </summary>
    [ StructLayout(LayoutKind.Sequential, Pack = 1),  
     System.Runtime.InteropServices.GuidAttribute("8615000C-15A6-449B-B089-0806265B83C3")]
    public struct PTCVFSFiletime
    {
        public int lHighDateTime;
        public int lLowDateTime;
    }

    /// <summary>
    /// Field order is the wire order; reordering, inserting or removing a field shifts every later
    /// offset and breaks the match with the unmanaged record.
    /// </summary>
    [ StructLayout(LayoutKind.Sequential, Pack = 1),  
     System.Runtime.InteropServices.GuidAttribute("CE1D4D86-DE83-4049-BDDB-E5628E85BA84")]
    public struct PTCVFSItemAttributes
    {
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrNumber;
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrDescription;
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrType;
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrVersion;
        /// <summary>
        /// The only numeric field among the strings; with Pack = 1 it starts right after the
        /// preceding BSTR pointer, with no alignment gap.
        /// </summary>
        public ulong ulFileSize;
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrState;
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrOwner;
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrLockStatus;
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrLockedBy;
        /// <summary>
        /// Creation and modification times each occupy eight bytes inline, in the two-int form of
        /// PTCVFSFiletime.
        /// </summary>
        public PTCVFSFiletime tCreated;
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrCreatedBy;
        public PTCVFSFiletime tLastModified;
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrLastModifiedBy;
    }

    /// <summary>
    /// Combines an item name with a variable-length list of name/value attributes.
    /// </summary>
    [ StructLayout(LayoutKind.Sequential, Pack = 1),  
     System.Runtime.InteropServices.GuidAttribute("196EAC8B-824E-45C4-B145-1064AA1C8E1D")]
    public struct PTCVFSItemInfo
    {
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrItemName;
        /// <summary>
        /// VT_RECORD arrays need the element struct to be identifiable as a record type, which
        /// PTCVFSAttributeDescription's GuidAttribute provides.
        /// </summary>
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_RECORD)]
        public PTCVFSAttributeDescription[] attributes;
    }

    /// <summary>
    /// The twelve single-bit members run from 1 to 2048. CHANGE_NAME (3) is FILE_NAME | DIR_NAME (1
    /// | 2), and VALID_MASK (4095) is all twelve bits ORed together, so any other bit in a filter
    /// lies outside the mask.
    /// </summary>
    [  
     System.Runtime.InteropServices.GuidAttribute("8B74324B-79B1-42A9-B45B-F24913E8ABB4")]
    public enum PTCVFSNotifyFilter
    {
        PTCVFSNotifyFilter_NOTIFY_CHANGE_FILE_NAME = 1,
        PTCVFSNotifyFilter_NOTIFY_CHANGE_DIR_NAME = 2,
        PTCVFSNotifyFilter_NOTIFY_CHANGE_NAME = 3,
        PTCVFSNotifyFilter_NOTIFY_CHANGE_ATTRIBUTES = 4,
        PTCVFSNotifyFilter_NOTIFY_CHANGE_SIZE = 8,
        PTCVFSNotifyFilter_NOTIFY_CHANGE_LAST_WRITE = 16,
        PTCVFSNotifyFilter_NOTIFY_CHANGE_LAST_ACCESS = 32,
        PTCVFSNotifyFilter_NOTIFY_CHANGE_CREATION = 64,
        PTCVFSNotifyFilter_NOTIFY_CHANGE_EA = 128,
        PTCVFSNotifyFilter_NOTIFY_CHANGE_SECURITY = 256,
        PTCVFSNotifyFilter_NOTIFY_CHANGE_STREAM_NAME = 512,
        PTCVFSNotifyFilter_NOTIFY_CHANGE_STREAM_SIZE = 1024,
        PTCVFSNotifyFilter_NOTIFY_CHANGE_STREAM_WRITE = 2048,
        PTCVFSNotifyFilter_NOTIFY_VALID_MASK = 4095,
    }

    /// <summary>
    /// Five raw 32-bit words with no enum attached; the code here gives their bits no meaning.
    /// </summary>
    [ StructLayout(LayoutKind.Sequential, Pack = 1),  
     System.Runtime.InteropServices.GuidAttribute("968C0063-7310-4CB6-84AF-ADF6BDA39C5E")]
    public struct PTCVFSOpenOperationParameters
    {
        public uint options;
        public uint dispositionFlags;
        public uint shareAccess;
        public uint attributes;
        public uint desiredAccess;
    }

    /// <summary>
    /// With Pack = 1 this record is 28 bytes: 4 for PID, 4 for the enum and 20 for the five uint
    /// open parameters.
    /// </summary>
    [ StructLayout(LayoutKind.Sequential, Pack = 1),  
     System.Runtime.InteropServices.GuidAttribute("B2B05493-9879-40EF-9F20-D6C30516E765")]
    public struct PTCVFSOperationDetails
    {
        public uint PID;
        public PTCVFSOperationType operation;
        /// <summary>
        /// Embedded by value, so it is present on every operation type, not only on open requests.
        /// </summary>
        public PTCVFSOpenOperationParameters OpenParameters;
    }

    /// <summary>
    /// Values run contiguously from 0 to 10, so the zero default of
    /// PTCVFSOperationDetails.operation reads as OP_OPEN_REQ.
    /// </summary>
    [  
     System.Runtime.InteropServices.GuidAttribute("4CB854C6-CB28-4813-9A88-5885E37F106B")]
    public enum PTCVFSOperationType
    {
        PTCVFSOperationType_OP_OPEN_REQ = 0,
        PTCVFSOperationType_OP_DELETE_REQ = 1,
        PTCVFSOperationType_OP_RENAME_REQ = 2,
        PTCVFSOperationType_OP_CREATED = 3,
        PTCVFSOperationType_OP_DELETED = 4,
        PTCVFSOperationType_OP_RENAMED = 5,
        PTCVFSOperationType_OP_CLOSED = 6,
        PTCVFSOperationType_OP_MODIFIED_CLOSED = 7,
        PTCVFSOperationType_OP_LAST_CLOSED = 8,
        PTCVFSOperationType_OP_FIRST_READ_REQ = 9,
        PTCVFSOperationType_OP_FIRST_WRITE_REQ = 10,
    }

    /// <summary>
    /// Wraps a single SAFEARRAY of PTCVFSSearchInfo records, so a search passes any number of
    /// entries in one argument.
    /// </summary>
    [ StructLayout(LayoutKind.Sequential, Pack = 1),  
     System.Runtime.InteropServices.GuidAttribute("96193FE0-A2AB-4489-AB44-50D02672E945")]
    public struct PTCVFSSearchCriteria
    {
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_RECORD)]
        public PTCVFSSearchInfo[] infos;
    }

    /// <summary>
    /// Each entry holds two global identifiers and a name, all as BSTRs.
    /// </summary>
    [ StructLayout(LayoutKind.Sequential, Pack = 1),  
     System.Runtime.InteropServices.GuidAttribute("23DC5929-500C-4496-BC70-7CC1C1E56E77")]
    public struct PTCVFSSearchInfo
    {
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrMasterGlobalID;
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrVersionGlobalID;
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrName;
    }

    /// <summary>
    /// A name and a URL, both as BSTRs.
    /// </summary>
    [ StructLayout(LayoutKind.Sequential, Pack = 1),  
     System.Runtime.InteropServices.GuidAttribute("E0C99A51-9EA7-4E13-A7A5-8BCD085742E4")]
    public struct PTCVFSServerInfo
    {
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrName;
        [  
         MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrURL;
    }

    /// <summary>
    /// The members are single bits from 512 to 4096 and none is zero, so a zero-initialised value
    /// matches no named flag.
    /// </summary>
    [  
     System.Runtime.InteropServices.GuidAttribute("629B4F62-5D5F-49CC-9586-07F5DC1BA988")]
    public enum PTCVFSStubFolderFlags
    {
        PTCVFSStubFolderFlags_VIRTUAL_PATH_IS_STUB_PATH = 512,
        PTCVFSStubFolderFlags_VIRTUAL_PATH_IS_READ_ONLY_PATH = 1024,
        PTCVFSStubFolderFlags_VIRTUAL_PATH_IS_WRITE_PATH = 2048,
        PTCVFSStubFolderFlags_VIRTUAL_PATH_IS_UNKNOWN = 4096,
    }
}
