/*
 * Small helpers over raw pointers that wrap C runtime, Win32, COM and ATL calls; many of them read
 * or write the first field of a wrapper struct, which holds the wrapped string, handle or
 * interface pointer. The secure-copy wrappers share one mapping from CRT error numbers to HRESULTs
 * before passing failures to egv, and HResultFromWin32 and HResultFromLastError build the HRESULTs
 * that DuplicateSid and others return. The BSTR helpers work on a single pointer field: InitBstr
 * nulls it, BstrAssign fills it, BstrDetach hands it out, and BstrEmpty or BstrFree release it.
 * The rest are per-type copies of small routines: field accessors, zeroing initializers,
 * GetTypeInfoCount, null-dispatching query functions, container deallocators, and agent-wrapper
 * methods that report not-implemented.
 */
using System.Runtime.InteropServices;
using SyraDor;

partial class Module1
{
    /// <summary>
    /// Forwards to hlv; the character is marshalled as a 16-bit unsigned value, as it is for
    /// wcsrchr below.
    /// </summary>
    internal static unsafe char* wcschr(char* _Str, [MarshalAs(UnmanagedType.U2)] char _Ch) => hlv(_Str, _Ch);

    internal static unsafe char* wcsrchr(char* _Str, [MarshalAs(UnmanagedType.U2)] char _Ch) 
        => hlw(_Str, _Ch);

    /// <summary>
    /// Returns the result of IsEqualGUID: nonzero when the two GUIDs match, zero otherwise.
    /// </summary>
    internal static unsafe int GuidsEqual(_GUID* guidOne, _GUID* guidOther) => IsEqualGUID(guidOne, guidOther);

    internal static unsafe uint FormatMessage(uint dwFlags, void* lpSource, uint dwMessageId, uint dwLanguageId,
        char* lpBuffer, uint nSize, sbyte** Arguments) =>
        FormatMessageW(dwFlags, lpSource, dwMessageId, dwLanguageId, lpBuffer, nSize, Arguments);

    internal static unsafe int CreateDirectory(char* lpPathName, _SECURITY_ATTRIBUTES* lpSecurityAttributes) =>
        CreateDirectoryW(lpPathName, lpSecurityAttributes);

    internal static unsafe int DeleteFile(char* lpFileName) => DeleteFileW(lpFileName);

    /// <summary>
    /// Compares only the first character of each string. For "bx" and "ay" the result is 'b' - 'a'
    /// = 1, and later characters are never read.
    /// </summary>
    internal static unsafe int _tccmp(char* _Cpc1, char* _Cpc2) => *_Cpc1 - *_Cpc2;

    /// <summary>
    /// Copies _N bytes into a buffer of _S1max bytes with memcpy_s and maps its errno result before
    /// calling egv. 0 and 80 (STRUNCATE) pass silently, 12 (ENOMEM) becomes 0x8007000E, 22 (EINVAL)
    /// and 34 (ERANGE) become 0x80070057, and anything else becomes 0x80004005. The same table is
    /// repeated in WideMemCopy, MemMove, WideStrCopy and WideStrNCopy, so a change to it must be
    /// made in all five.
    /// </summary>
    internal static unsafe void MemCopy(void* _S1, ulong _S1max, void* _S2, ulong _N)
    {
        switch (memcpy_s(_S1, _S1max, _S2, _N))
        {
            case 0:
            case 80:
                break;
            case 12:
                egv(-2147024882);
                break;
            case 22:
            case 34:
                egv(-2147024809);
                break;
            default:
                egv(-2147467259);
                break;
        }
    }

    /// <summary>
    /// Both sizes arrive in characters and are doubled to bytes before memcpy_s. With _N1 = 10 and
    /// _N = 4, the destination is 20 bytes and 8 bytes are copied.
    /// </summary>
    internal static unsafe void WideMemCopy(char* _S1, ulong _N1, char* _S2, ulong _N)
    {
        switch (memcpy_s(_S1, _N1 * 2, _S2, _N * 2))
        {
            case 0:
            case 80:
                break;
            case 12:
                egv(-2147024882);
                break;
            case 22:
            case 34:
                egv(-2147024809);
                break;
            default:
                egv(-2147467259);
                break;
        }
    }

    /// <summary>
    /// Uses the same error mapping as MemCopy, but memmove_s allows the source and destination
    /// ranges to overlap.
    /// </summary>
    internal static unsafe void MemMove(void* _S1, ulong _S1max, void* _S2, ulong _N)
    {
        switch (memmove_s(_S1, _S1max, _S2, _N))
        {
            case 0:
            case 80:
                break;
            case 12:
                egv(-2147024882);
                break;
            case 22:
            case 34:
                egv(-2147024809);
                break;
            default:
                egv(-2147467259);
                break;
        }
    }

    /// <summary>
    /// _S1max counts characters, and it must leave room for the terminator that wcscpy_s writes.
    /// </summary>
    internal static unsafe void WideStrCopy(char* _S1, ulong _S1max, char* _S2)
    {
        switch (wcscpy_s(_S1, _S1max, _S2))
        {
            case 0:
            case 80:
                break;
            case 12:
                egv(-2147024882);
                break;
            case 22:
            case 34:
                egv(-2147024809);
                break;
            default:
                egv(-2147467259);
                break;
        }
    }

    /// <summary>
    /// Unlike the other copy wrappers, this one also returns the raw errno from wcsncpy_s. A caller
    /// sees 0, 80, or, if egv returns, the failing code.
    /// </summary>
    internal static unsafe int WideStrNCopy(char* _Dest, ulong _SizeInChars, char* _Source, ulong _Count)
    {
        int result = wcsncpy_s(_Dest, _SizeInChars, _Source, _Count);
        switch (result)
        {
            case 0:
            case 80:
                break;
            case 12:
                egv(-2147024882);
                break;
            case 22:
            case 34:
                egv(-2147024809);
                break;
            default:
                egv(-2147467259);
                break;
        }

        return result;
    }

    /// <summary>
    /// Starts from 0x80004005 and sets the result to 0 once InitializeCriticalSection returns. The
    /// filter catches only exception code -1073741801 (0xC0000017) and turns it into 0x8007000E.
    /// Any other exception is not caught here and leaves the method.
    /// </summary>
    internal static unsafe int InitCriticalSection(ATL.CComCriticalSection* _Lock)
    {
        int result = -2147467259;
        try
        {
            InitializeCriticalSection((_RTL_CRITICAL_SECTION*)_Lock);
            result = 0;
        }
        catch when (Marshal.GetExceptionCode() == -1073741801)
        {
            result = -2147024882;
        }

        return result;
    }

    /// <summary>
    /// Treats the wrapper's memory as an _RTL_CRITICAL_SECTION and passes it to
    /// DeleteCriticalSection.
    /// </summary>
    internal static unsafe void DeleteAutoCriticalSection(ATL.CComAutoCriticalSection* _Me) => DeleteCriticalSection((_RTL_CRITICAL_SECTION*)_Me);

    /// <summary>
    /// Zero is returned unchanged, and so is any value with its top bit set. Any other code keeps
    /// its low 16 bits under 0x80070000, so error 5 becomes 0x80070005 (-2147024891).
    /// </summary>
    internal static int HResultFromLastError()
    {
        uint lastError = GetLastError();
        uint result;
        // The signed cast sends both 0 and codes of 0x80000000 or above down the pass-through
        // branch.
        if ((int)lastError <= 0) result = lastError;
        else result = (lastError & 0xFFFFu) | 0x80070000;

        return (int)result;
    }

    /// <summary>
    /// Applies the same conversion to a code the caller supplies. 2 becomes 0x80070002
    /// (-2147024894), and 0x1FFFF loses its upper bits to become 0x8007FFFF.
    /// </summary>
    internal static int HResultFromWin32(uint nError)
    {
        uint result;
        if ((int)nError <= 0) result = nError;
        else result = (nError & 0xFFFFu) | 0x80070000;

        return (int)result;
    }

    /// <summary>
    /// Nulls the pointer in the first field without freeing anything. An earlier string held there
    /// would be lost, so this should run only on fresh memory.
    /// </summary>
    internal static unsafe ATL.CComBSTR* InitBstr(ATL.CComBSTR* _Unsafe)
    {
        *(char**)_Unsafe = null;
        return _Unsafe;
    }

    /// <summary>
    /// Returns SysStringLen of the held pointer, which is the character count taken from the BSTR
    /// length prefix.
    /// </summary>
    internal static unsafe uint BstrLength(ATL.CComBSTR* self) => SysStringLen(*(char**)self);

    internal static unsafe uint BstrByteLength(ATL.CComBSTR* self) => SysStringByteLen(*(char**)self);

    internal static unsafe char* BstrValue(ATL.CComBSTR* self) => *(char**)self;

    internal static unsafe char** BstrAddress(ATL.CComBSTR* self) => (char**)self;

    /// <summary>
    /// Returns null when the wrapper is empty; otherwise it returns a new BSTR that the caller must
    /// free. Copying by byte length keeps embedded nulls and odd byte counts that a
    /// terminator-based copy would drop.
    /// </summary>
    internal static unsafe char* BstrCopy(ATL.CComBSTR* self)
    {
        char* bstr = *(char**)self;
        if (bstr == null) return null;

        return SysAllocStringByteLen((sbyte*)bstr, SysStringByteLen(bstr));
    }

    /// <summary>
    /// Hands the BSTR to the caller and nulls the field, so a later BstrEmpty or BstrFree on this
    /// wrapper frees nothing.
    /// </summary>
    internal static unsafe char* BstrDetach(ATL.CComBSTR* self)
    {
        char* bstr = *(char**)self;
        *(char**)self = null;
        return bstr;
    }

    /// <summary>
    /// Frees the string and nulls the field, so a second call passes null to SysFreeString.
    /// </summary>
    internal static unsafe void BstrEmpty(ATL.CComBSTR* self)
    {
        SysFreeString(*(char**)self);
        *(char**)self = null;
    }

    /// <summary>
    /// Measures the source with lstrlenW and passes the pointer and the length to ehu. Only a
    /// negative result reaches egv; any non-negative value counts as success, and the wrapper is
    /// returned for chaining.
    /// </summary>
    internal static unsafe ATL.CComBSTR* BstrAssign(ATL.CComBSTR* self, char* pszSrc)
    {
        int length = lstrlenW(pszSrc);
        int hr = ehu(self, pszSrc, length);
        if (hr < 0) egv(hr);

        return self;
    }

    /// <summary>
    /// Frees the string but leaves the freed pointer in the field. Unlike after BstrEmpty, the
    /// wrapper must not be read or freed again.
    /// </summary>
    internal static unsafe void BstrFree(ATL.CComBSTR* self) => SysFreeString(*(char**)self);

    /// <summary>
    /// VariantInit marks the variant as empty, so a later ClearVariant has nothing to release.
    /// </summary>
    internal static unsafe ATL.CComVariant* InitVariant(ATL.CComVariant* self)
    {
        VariantInit((tagVARIANT*)self);
        return self;
    }

    internal static unsafe void ClearVariant(ATL.CComVariant* self) => VariantClear((tagVARIANT*)self);

    /// <summary>
    /// Closes only a non-null handle and nulls the field afterwards, so a second call closes
    /// nothing.
    /// </summary>
    internal static unsafe void CloseHandleSafely(ATL.CHandle* self)
    {
        void* handle = *(void**)self;
        if (handle != null)
        {
            CloseHandle(handle);
            *(void**)self = null;
        }
    }

    internal static unsafe void RegisterAtExit() => _atexit_m(&eid);

    internal static unsafe void TerminateModule(ATL.CAtlModule* self) => eif(self);

    /// <summary>
    /// The resource ID is narrowed to 16 bits before eim sees it, so 0x10065 arrives as 0x0065
    /// (101).
    /// </summary>
    internal static unsafe int UpdateRegistryFromResource(ATL.CAtlModule* self, uint nResID, int bRegister, ATL._ATL_REGMAP_ENTRY* pMapEntries) =>
        eim(self, (ushort)nResID, bRegister, pMapEntries);

    /// <summary>
    /// Walks p1 one character at a time with CharNextW and tests each character against every
    /// character of the set p2. On the first hit it returns the position just after the matched
    /// character, not the match itself. For p1 "key=val" and p2 "=", the result points at "val". A
    /// null or empty p1, a null or empty p2, or no match at all gives null.
    /// </summary>
    internal static unsafe char* FindOneOf(char* p1, char* p2)
    {
        if (p1 != null)
            do
            {
                if (*p1 == 0) break;

                char* ptr = p2;
                if (p2 != null)
                {
                    do
                    {
                        ushort ch = *ptr;
                        if (ch == 0) break;
                        // Stepping past the matched delimiter puts the caller on the text that
                        // follows it.
                        if (*p1 == ch) return CharNextW(p1);
                        ptr = CharNextW(ptr);
                    } while (ptr != null);
                }

                p1 = CharNextW(p1);
            } while (p1 != null);

        return null;
    }

    /// <summary>
    /// Compares the first word of each string without regard to case, applying CharUpperW to every
    /// character. A word ends at a null, a space or a tab. The result is 0 when both words end at
    /// the same point; otherwise it is -1 or 1 by the first differing uppercase characters. For "Ab
    /// c" against "aB", A and B match, then ch1 is a space and ch2 is null, giving 0. For "abc"
    /// against "ab ", comparison stops at 'C' against ' ' and returns 1.
    /// </summary>
    internal static unsafe int CompareWords(char* psz1, char* psz2)
    {
        char ch1 = (char)(int)CharUpperW(*psz1);
        char ch2 = (char)(int)CharUpperW(*psz2);
        if (ch1 != 0)
            do
            {
                // Both pointers advance only while the characters match and are not whitespace, so
                // two equal spaces end the loop instead of moving on to the next word.
                if (ch1 == ch2 && ch1 != ' ' && ch1 != '\t')
                {
                    psz1 = CharNextW(psz1);
                    psz2 = CharNextW(psz2);
                    ch1 = (char)(int)CharUpperW(*psz1);
                    ch2 = (char)(int)CharUpperW(*psz2);
                    continue;
                }

                // The word in psz1 has ended here; the switch below decides whether the word in
                // psz2 ended at the same point.
                if (ch1 == ' ' || ch1 == '\t') break;
                int order = -1;
                if (ch1 >= ch2) order = -order;

                return order;
            } while (ch1 != 0);

        // Reached once the word in psz1 has ended. If psz2 also ends here the words are equal;
        // otherwise the sign comes from comparing ch1 with ch2, which gives -1 when ch2 is a
        // printable character.
        switch (ch2)
        {
            case '\0':
            case ' ':
            case '\t':
                return 0;
        }

        int result = -1;
        if (ch1 >= ch2) result = -result;

        return result;
    }

    /// <summary>
    /// The registry key handle is stored in the wrapper's first field, which DeleteKeyValue and
    /// SetKeyStringValue also read.
    /// </summary>
    internal static unsafe HKEY__* KeyHandle(ATL.CRegKey* self) => *(HKEY__**)self;

    internal static unsafe int DeleteKeyValue(ATL.CRegKey* self, char* lpszValue)
        => RegDeleteValueW(*(HKEY__**)self, lpszValue);

    /// <summary>
    /// Returns 13 without writing anything when pszValue is null. The byte count includes the
    /// terminator, so "abc" is stored as (3 + 1) * 2 = 8 bytes.
    /// </summary>
    internal static unsafe int SetKeyStringValue(ATL.CRegKey* self, char* pszValueName, char* pszValue, uint dwType)
    {
        if (pszValue == null) return 13;

        return RegSetValueExW(*(HKEY__**)self, pszValueName, 0u, dwType, (byte*)pszValue, (uint)((lstrlenW(pszValue) + 1) * 2L));
    }

    /// <summary>
    /// Returns the character offset of the name that follows the last '\', '/' or ':'. For
    /// "C:\dir\a.txt" the last backslash is at index 6, so the result is 7. A null or empty path,
    /// or one with no separator, gives 0. A path that ends in a separator gives its full length,
    /// which points at the terminator.
    /// </summary>
    internal static unsafe uint GetFileNameOffset(char* lpszPathName)
    {
        if (lpszPathName == null) return 0u;
        char* fileName = lpszPathName;
        char* current = lpszPathName;
        if (*lpszPathName != 0)
        {
            char* next;
            do
            {
                next = CharNextW(current);
                switch (*current)
                {
                    case '\\':
                    case '/':
                    case ':':
                        // fileName moves past every separator it meets, so after the loop it marks
                        // the text after the last one.
                        fileName = next;
                        break;
                }

                current = next;
            } while (*next != 0);
        }

        // Subtracting char pointers counts characters, not bytes.
        return (uint)(fileName - lpszPathName);
    }

    /// <summary>
    /// Copies a SID into a new malloc buffer that the caller must release with free. The checks run
    /// in this order: a null ppSIDDest gives 0x80004003, and a non-null *ppSIDDest gives
    /// 0x80070057, so an existing buffer is never overwritten. An invalid source SID also gives
    /// 0x80070057, and a failed allocation gives 0x8007000E with *ppSIDDest left null.
    /// </summary>
    internal static unsafe int DuplicateSid(void** ppSIDDest, void* pSIDSrc)
    {
        int result = 0;
        if (ppSIDDest == null) return -2147467261;

        if (*ppSIDDest != null) return -2147024809;

        *ppSIDDest = null;
        if (IsValidSid(pSIDSrc) == 0) return -2147024809;

        var lengthSid = GetLengthSid(pSIDSrc);
        var ptr = (void*)malloc(lengthSid);
        *ppSIDDest = ptr;
        if (ptr == null) return -2147024882;

        // The HRESULT is read from GetLastError before free runs, so the cleanup cannot change the
        // reported error. The buffer is then freed and the output nulled, so the caller never
        // receives a partial copy.
        if (CopySid(lengthSid, ptr, pSIDSrc) == 0)
        {
            result = HResultFromLastError();
            free(*ppSIDDest);
            *ppSIDDest = null;
        }

        return result;
    }

    internal static unsafe void* SecurityDescriptorValue(ATL.CSecurityDescriptor* self) => *(void**)self;

    /// <summary>
    /// Zeroes only the first 32-bit field and returns the object for chaining; DestroyObjectRoot
    /// has nothing to undo.
    /// </summary>
    internal static unsafe ATL.CComObjectRootBase* InitObjectRoot(ATL.CComObjectRootBase* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static unsafe void DestroyObjectRoot(ATL.CComObjectRootBase* self)
    {
    }

    /// <summary>
    /// Returns null, meaning there are no category map entries.
    /// </summary>
    internal static unsafe ATL._ATL_CATMAP_ENTRY* GetCategoryMap()
        => null;

    /// <summary>
    /// Forwards to AtlInternalQueryInterface, which looks iid up in the interface map pEntries for
    /// pThis.
    /// </summary>
    internal static unsafe int InternalQueryInterface(void* pThis, ATL._ATL_INTMAP_ENTRY* pEntries, _GUID* iid, void** ppvObject)
        => AtlInternalQueryInterface(pThis, pEntries, iid, ppvObject);

    /// <summary>
    /// Frees the BSTR in the entry's first field but does not null that field.
    /// </summary>
    internal static unsafe void FreeStringDispId(ATL.CComTypeInfoHolder.stringdispid* self) => SysFreeString(*(char**)self);

    internal static unsafe IUnknown* AsUnknown(IUnknown* self) => self;

    internal static unsafe IDispatch* AsDispatch(IDispatch* self) => self;

    /// <summary>
    /// Takes two pointers and does nothing. The one-argument delete calls elsewhere in this class
    /// resolve to a different overload.
    /// </summary>
    internal static unsafe void delete(void* s, void* t)
    {
    }

    internal static unsafe char* FindSubstring(char* pszBlock, char* pszMatch) => wcsstr(pszBlock, pszMatch);

    /// <summary>
    /// Treats the first 8 bytes as one value. A nonzero value is passed to eky and then zeroed, so
    /// a second call does nothing.
    /// </summary>
    internal static unsafe void FreeBstrData(_bstr_t* self)
    {
        ulong data = *(ulong*)self;
        if (data != 0)
        {
            eky(data);
            *(ulong*)self = 0uL;
        }
    }

    internal static unsafe std._Iterator_base_aux* InitIterator(std._Iterator_base_aux* self)
    {
        *(long*)self = 0L;
        return self;
    }

    /// <summary>
    /// Copies the container's first 8-byte field into the iterator's first field, replacing the
    /// zero that InitIterator wrote.
    /// </summary>
    internal static unsafe void AttachContainer(std._Iterator_base_aux* self, std._Container_base_aux* _Pcont) =>
        *(long*)self = *(long*)_Pcont;

    /// <summary>
    /// This getter and the three after it write nothing to their out parameters and return
    /// 0x80004001.
    /// </summary>
    internal static unsafe int GetLabel(IPTCVFSAgentWrapper* self, char** pbstrLabel) => -2147467263;

    internal static unsafe int GetProcessId(IPTCVFSAgentWrapper* self, uint* pdwPID) => -2147467263;

    internal static unsafe int GetFullIconPath(IPTCVFSAgentWrapper* self, char** pbstrFullIconPath) => -2147467263;

    internal static unsafe int GetTooltip(IPTCVFSAgentWrapper* self, char** pbstrTooltip) => -2147467263;

    /// <summary>
    /// Sets *pErrCode to NOT_IMPLEMENTED and returns 1, leaving both translated-path outputs and
    /// *pFileProperty unset. Since 1 is not negative, a caller that tests only hr &lt; 0 sees
    /// success; the outcome is carried in the error code. Each of the agent-wrapper operations
    /// below follows the same pattern.
    /// </summary>
    internal static unsafe int TranslatePath(IPTCVFSAgentWrapper* self, char* virtualPath, char* virtualTargetPathForRename,
        PTCVFSOperationDetails pOpDetails, char** pTranslatedPath, char** pTranslatedTargetPathForRename, PTCVFSErrorCode* pErrCode, uint* pFileProperty)
    {
        *pErrCode = PTCVFSErrorCode.PTCVFSErrorCode_NOT_IMPLEMENTED;
        return 1;
    }

    internal static unsafe int CheckOperation(IPTCVFSAgentWrapper* self, char* virtualPath, char* virtualTargetPathForRename,
        PTCVFSOperationDetails opDetail, PTCVFSErrorCode* pErrCode)
    {
        *pErrCode = PTCVFSErrorCode.PTCVFSErrorCode_NOT_IMPLEMENTED;
        return 1;
    }

    /// <summary>
    /// *pDirEntries is not written, so a caller must check the error code before reading it.
    /// </summary>
    internal static unsafe int EnumerateDirectory(IPTCVFSAgentWrapper* self, char* pathToEnumerate, PTCVFSOperationDetails opDetail,
        tagSAFEARRAY** pDirEntries, PTCVFSErrorCode* pErrorCode)
    {
        *pErrorCode = PTCVFSErrorCode.PTCVFSErrorCode_NOT_IMPLEMENTED;
        return 1;
    }

    internal static unsafe int StartTransaction(IPTCVFSAgentWrapper* self, PTCVFSCallerContext callerContext, char* bstrTxContext,
        uint ulTxType, PTCVFSErrorCode* pErrorCode)
    {
        *pErrorCode = PTCVFSErrorCode.PTCVFSErrorCode_NOT_IMPLEMENTED;
        return 1;
    }

    internal static unsafe int ValidateTransaction(IPTCVFSAgentWrapper* self, PTCVFSCallerContext callerContext, char* bstrTxContext,
        tagSAFEARRAY** pConflicts, PTCVFSErrorCode* pErrorCode)
    {
        *pErrorCode = PTCVFSErrorCode.PTCVFSErrorCode_NOT_IMPLEMENTED;
        return 1;
    }

    internal static unsafe int CompleteTransaction(IPTCVFSAgentWrapper* self, PTCVFSCallerContext callerContext, char* bstrTxContext,
        tagSAFEARRAY** pConflicts, PTCVFSErrorCode* pErrorCode)
    {
        *pErrorCode = PTCVFSErrorCode.PTCVFSErrorCode_NOT_IMPLEMENTED;
        return 1;
    }

    /// <summary>
    /// No item array is produced, and *pItemInfos keeps whatever value the caller gave it.
    /// </summary>
    internal static unsafe int SearchByCriteria(IPTCVFSAgentWrapper* self, PTCVFSCallerContext callerContext,
        char* bstrSearchCriteria, tagSAFEARRAY** pItemInfos, PTCVFSErrorCode* pErrorCode)
    {
        *pErrorCode = PTCVFSErrorCode.PTCVFSErrorCode_NOT_IMPLEMENTED;
        return 1;
    }

    internal static unsafe int SearchByCriteriaList(IPTCVFSAgentWrapper* self, PTCVFSCallerContext callerContext,
        tagSAFEARRAY* searchCriteria, tagSAFEARRAY** pItemInfos, PTCVFSErrorCode* pErrorCode)
    {
        *pErrorCode = PTCVFSErrorCode.PTCVFSErrorCode_NOT_IMPLEMENTED;
        return 1;
    }

    internal static unsafe int NotifyProcessStart(IPTCVFSAgentWrapper* self, uint dwPID, char* bstrType, char* bstrExecutablePath, char* bstrCommandLine, PTCVFSErrorCode* pErrCode)
    {
        *pErrCode = PTCVFSErrorCode.PTCVFSErrorCode_NOT_IMPLEMENTED;
        return 1;
    }

    internal static unsafe int SearchFolder(IPTCVFSAgentWrapper* self, PTCVFSCallerContext callerContext, char* bstrFolder,
        char* bstrNameFilter, char* bstrContentFilter, uint ulFilterFormats, tagSAFEARRAY** pItemInfos, PTCVFSErrorCode* pErrCode)
    {
        *pErrCode = PTCVFSErrorCode.PTCVFSErrorCode_NOT_IMPLEMENTED;
        return 1;
    }

    /// <summary>
    /// Passes the list to epw and reports true whatever epw did.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseRootsList(VFSROOTSLIST* self)
    {
        epw((std.cx*)self);
        return true;
    }

    internal static unsafe void* TokenInfoValue(CTokenInfo* self) => *(void**)self;

    /// <summary>
    /// Runs emz on the object, then frees its memory only when bit 0 of flags is set. Flags 1 or 3
    /// free it; flags 0 or 2 do not. The pointer is returned either way and must not be used after
    /// a freeing call.
    /// </summary>
    internal static unsafe void* DeleteValidAppInfo(CValidAppInfo* self, uint flags)
    {
        emz(self);
        if ((flags & 1) != 0) delete((void*)self);

        return (void*)self;
    }

    internal static unsafe ATL.fh* InitObjectMapEntry(ATL.fh* self)
    {
        *(long*)self = 0L;
        return self;
    }

    /// <summary>
    /// Returns the address of the first field seen as an IUnknown pointer slot; RootPathMember
    /// returns the value held in that same field.
    /// </summary>
    internal static unsafe IUnknown** RootPathAddress(ATL.hl* self) => (IUnknown**)self;

    internal static unsafe ATL.hm* RootPathMember(ATL.hl* self) => *(ATL.hm**)self;

    internal static unsafe char* StringValue(ATL.ho* self) => *(char**)self;

    /// <summary>
    /// Passes both strings to fcf viewed as ATL.ho and returns self for chaining.
    /// </summary>
    internal static unsafe ATL.ct* StringAssign(ATL.ct* self, ATL.ct* strSrc)
    {
        fcf((ATL.ho*)self, (ATL.ho*)strSrc);
        return self;
    }

    internal static unsafe ATL.ct* StringAssignChar(ATL.ct* self, [MarshalAs(UnmanagedType.U2)] char ch)
    {
        fie((ATL.ho*)self, ch);
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringEquals(ATL.ct* str1, char* psz2)
    {
        // A null psz2 goes to egv with 0x80004005 before ekr is called. An ekr result of 0 counts
        // as equal.
        if (psz2 == null) egv(-2147467259);

        return ekr(*(char**)str1, psz2) == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringNotEquals(ATL.ct* str1, char* psz2)
    {
        if (psz2 == null) egv(-2147467259);

        // Returns true exactly when ekr reports a nonzero difference, the inverse of StringEquals.
        int value;
        if (ekr(*(char**)str1, psz2) == 0) value = 0;
        else value = 1;

        return value != 0;
    }

    internal static unsafe ATL.hq* TypeLibMember(ATL.hp* self) => *(ATL.hq**)self;

    /// <summary>
    /// Zeroes the first 8-byte field so the wrapper starts out holding nothing. Every other
    /// InitComPtr overload below does the same to its own type.
    /// </summary>
    internal static unsafe ATL.hi* InitComPtr(ATL.hi* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe IWbemClassObject* ClassObjectValue(ATL.ia* self) => *(IWbemClassObject**)self;

    internal static unsafe IWbemClassObject** ClassObjectAddress(ATL.ia* self) => (IWbemClassObject**)self;

    internal static unsafe ATL.ib* ClassObjectMember(ATL.ia* self) => *(ATL.ib**)self;

    internal static unsafe std.fr* TreeIteratorValue(std.di* self) 
        => ffm(self);

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TreeIteratorNotEqual(std.di* self, std.di* _Right) 
        => !ffn(self, _Right);

    internal static unsafe std.fr* TreeIteratorValue(std.dh* self) 
        => ffo(self);

    internal static unsafe ATL.hd* InitComPtr(ATL.hd* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe ATL.ij* EnumClassObjectMember(ATL.ii* self) => *(ATL.ij**)self;

    internal static unsafe ATL.he* InitComPtr(ATL.he* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe IWbemServices* ServicesValue(ATL.ik* self) => *(IWbemServices**)self;

    internal static unsafe IWbemServices** ServicesAddress(ATL.ik* self) => (IWbemServices**)self;

    internal static unsafe ATL.il* ServicesMember(ATL.ik* self) => *(ATL.il**)self;

    internal static unsafe ATL.hf* InitComPtr(ATL.hf* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe ATL.io* ApartmentMember(ATL.im* self) => *(ATL.io**)self;

    internal static unsafe ATL.hg* InitComPtr(ATL.hg* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe IWbemObjectSink* ObjectSinkValue(ATL.ip* self) =>
        *(IWbemObjectSink**)self;

    internal static unsafe IWbemObjectSink** ObjectSinkAddress(ATL.ip* self) =>
        (IWbemObjectSink**)self;

    internal static unsafe char* ObjectDescription1()
        => null;

    /// <summary>
    /// Rejects a null out pointer with 0x80004003; otherwise it reports one type info and returns
    /// 0. The same body is repeated for each ATL type further down.
    /// </summary>
    internal static unsafe int GetTypeInfoCount(ATL.ft* self, uint* pctinfo)
    {
        if (pctinfo == null) return -2147467261;

        *pctinfo = 1;
        return 0;
    }

    internal static unsafe ATL.fu* InitComPtr(ATL.fu* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe IRecordInfo* RecordInfoValue(ATL.it* self) => *(IRecordInfo**)self;

    internal static unsafe IRecordInfo** RecordInfoAddress(ATL.it* self) => (IRecordInfo**)self;

    /// <summary>
    /// A null pv is sent to fhg with a null first argument, and any other pv goes to fhh. The other
    /// numbered copies pair their own two functions the same way.
    /// </summary>
    internal static unsafe int ProxyQueryInterface1(void* pv, _GUID* riid, void** ppv)
    {
        int result;
        if (pv == null) result = fhg(null, riid, ppv);
        else result = fhh(pv, riid, ppv);

        return result;
    }

    internal static unsafe char* ObjectDescription2()
        => null;

    internal static unsafe int GetTypeInfoCount(ATL.fv* self, uint* pctinfo)
    {
        if (pctinfo == null) return -2147467261;

        *pctinfo = 1;
        return 0;
    }

    internal static unsafe ATL.fx* InitComPtr(ATL.fx* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe ATL.iv* AgentWrapperMember(ATL.iu* self) => *(ATL.iv**)self;

    internal static unsafe int ProxyQueryInterface2(void* pv, _GUID* riid, void** ppv)
    {
        int result;
        if (pv == null) result = fho(null, riid, ppv);
        else result = fhp(pv, riid, ppv);

        return result;
    }

    internal static unsafe char* ObjectDescription3()
        => null;

    internal static unsafe int GetTypeInfoCount(ATL.fz* self, uint* pctinfo)
    {
        if (pctinfo == null) return -2147467261;

        *pctinfo = 1;
        return 0;
    }

    internal static unsafe int ProxyQueryInterface3(void* pv, _GUID* riid, void** ppv)
    {
        int result;
        if (pv == null) result = fhq(null, riid, ppv);
        else result = fhr(pv, riid, ppv);

        return result;
    }

    internal static unsafe char* ObjectDescription4()
        => null;

    internal static unsafe int GetTypeInfoCount(ATL.gd* self, uint* pctinfo)
    {
        if (pctinfo == null) return -2147467261;

        *pctinfo = 1;
        return 0;
    }

    internal static unsafe int GetTypeInfoCount(ATL.iw* self, uint* pctinfo)
    {
        if (pctinfo == null) return -2147467261;

        *pctinfo = 1;
        return 0;
    }

    internal static unsafe ATL.gf* InitComPtr(ATL.gf* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe ISyraDor* ControllerValue(ATL.iy* self) => *(ISyraDor**)self;

    internal static unsafe int ProxyQueryInterface4(void* pv, _GUID* riid, void** ppv)
    {
        int result;
        if (pv == null) result = fhs(null, riid, ppv);
        else result = fht(pv, riid, ppv);

        return result;
    }

    internal static unsafe char* ObjectDescription5()
        => null;

    internal static unsafe int GetTypeInfoCount(ATL.gj* self, uint* pctinfo)
    {
        if (pctinfo == null) return -2147467261;

        *pctinfo = 1;
        return 0;
    }

    internal static unsafe int GetTypeInfoCount(ATL.iz* self, uint* pctinfo)
    {
        if (pctinfo == null) return -2147467261;

        *pctinfo = 1;
        return 0;
    }

    internal static unsafe int GetTypeInfoCount(ATL.jb* self, uint* pctinfo)
    {
        if (pctinfo == null) return -2147467261;

        *pctinfo = 1;
        return 0;
    }

    internal static unsafe ATL.gl* InitComPtr(ATL.gl* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe ISyraDor2* Controller2Value(ATL.jd* self) => *(ISyraDor2**)self;

    internal static unsafe int ProxyQueryInterface5(void* pv, _GUID* riid, void** ppv)
    {
        int result;
        if (pv == null) result = fhu(null, riid, ppv);
        else result = fhv(pv, riid, ppv);

        return result;
    }

    /// <summary>
    /// Runs fgt on the object viewed as std.dc.dd and returns it unchanged; the std.dr.dt overload
    /// does the same with fgz.
    /// </summary>
    internal static unsafe std.dc.df* CheckIteratorCompat(std.dc.df* self)
    {
        fgt((std.dc.dd*)self);
        return self;
    }

    internal static unsafe char* ObjectDescription6()
        => null;

    internal static unsafe int GetTypeInfoCount(ATL.gs* self, uint* pctinfo)
    {
        if (pctinfo == null) return -2147467261;

        *pctinfo = 1;
        return 0;
    }

    internal static unsafe int ProxyQueryInterface6(void* pv, _GUID* riid, void** ppv)
    {
        int result;
        if (pv == null) result = fhw(null, riid, ppv);
        else result = fhx(pv, riid, ppv);

        return result;
    }

    internal static unsafe char* ObjectDescription7()
        => null;

    internal static unsafe int GetTypeInfoCount(ATL.gt* self, uint* pctinfo)
    {
        if (pctinfo == null) return -2147467261;

        *pctinfo = 1;
        return 0;
    }

    internal static unsafe ATL.gv* InitComPtr(ATL.gv* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe ATL.jj* StatsWrapperMember(ATL.ji* self) => *(ATL.jj**)self;

    internal static unsafe int ProxyQueryInterface7(void* pv, _GUID* riid, void** ppv)
    {
        int result;
        if (pv == null) result = fhy(null, riid, ppv);
        else result = fhz(pv, riid, ppv);

        return result;
    }

    internal static unsafe char* ObjectDescription8()
        => null;

    internal static unsafe int GetTypeInfoCount(ATL.gx* self, uint* pctinfo)
    {
        if (pctinfo == null) return -2147467261;

        *pctinfo = 1;
        return 0;
    }

    internal static unsafe int ProxyQueryInterface8(void* pv, _GUID* riid, void** ppv)
    {
        int result;
        if (pv == null) result = fia(null, riid, ppv);
        else result = fib(pv, riid, ppv);

        return result;
    }

    internal static unsafe char* ObjectDescription9()
        => null;

    internal static unsafe int GetTypeInfoCount(ATL.gz* self, uint* pctinfo)
    {
        if (pctinfo == null) return -2147467261;

        *pctinfo = 1;
        return 0;
    }

    internal static unsafe ATL.ha* InitComPtr(ATL.ha* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe ATL.jl* EnumClassObjectMember2(ATL.jk* self) => *(ATL.jl**)self;

    internal static unsafe int ProxyQueryInterface9(void* pv, _GUID* riid, void** ppv)
    {
        int result;
        if (pv == null) result = fic(null, riid, ppv);
        else result = fid(pv, riid, ppv);

        return result;
    }

    internal static unsafe std.dr.dt* CheckIteratorCompat(std.dr.dt* self)
    {
        fgz((std.dr.ds*)self);
        return self;
    }

    internal static unsafe ATL.hj* InitComPtr(ATL.hj* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe IEnumWbemClassObject** EnumClassObjectAddress(ATL.jn* self) => (IEnumWbemClassObject**)self;

    internal static unsafe ATL.jo* EnumClassObjectMember3(ATL.jn* self) => *(ATL.jo**)self;

    /// <summary>
    /// Passes 0x8007000E to egv, the code the copy wrappers use for errno 12.
    /// </summary>
    internal static void ThrowOutOfMemory()
        => egv(-2147024882);

    /// <summary>
    /// Releases the block the first field points to, but the field is not cleared, so the same
    /// storage must not be released twice. The other FreeStorage overloads behave the same.
    /// </summary>
    internal static unsafe void FreeStorage(std.lm* self)
    {
        delete(*(void**)self);
    }

    /// <summary>
    /// self and count are ignored, and the block is released with delete however many elements it
    /// held.
    /// </summary>
    internal static unsafe void Deallocate(std.jq* self, std.fo* _Ptr, ulong count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void FreeStorage(std.ln* self)
    {
        delete(*(void**)self);
    }

    internal static unsafe void FreeStorage(std.lo* self)
    {
        delete(*(void**)self);
    }

    internal static unsafe void Deallocate(std.lq* self, std.ky._Node* _Ptr, ulong count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void FreeStorage(std.lt* self)
    {
        delete(*(void**)self);
    }

    /// <summary>
    /// Returns self unchanged, with nothing to initialize.
    /// </summary>
    internal static unsafe std.ls* InitAllocator(std.ls* self)
        => self;

    /// <summary>
    /// Passes the less-than test for two ATL.ct strings to fii.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringLess(std.lr* self, ATL.ct* _Left, ATL.ct* _Right)
        => fii(_Left, _Right);

    internal static unsafe void Deallocate(std.kp* self, ATL.ct* _Ptr, ulong count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void FreeStorage(std.lu* self)
    {
        delete(*(void**)self);
    }

    internal static unsafe void FreeStorage(std.lv* self)
    {
        delete(*(void**)self);
    }

    internal static unsafe void FreeStorage(std.lw* self)
    {
        delete(*(void**)self);
    }

    internal static unsafe void FreeStorage(std.lx* self)
    {
        delete(*(void**)self);
    }

    internal static unsafe void FreeStorage(std.ly* self)
    {
        delete(*(void**)self);
    }

    internal static unsafe void FreeStorage(std.lz* self)
    {
        delete(*(void**)self);
    }

    /// <summary>
    /// Orders keys by _wcsicmp without regard to case. "Key" and "KEY" are neither less than the
    /// other, so an ordered container using this treats them as one key.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool KeyLessIgnoreCase(ma* self, char** _key, char** _KeyToFind)
        => _wcsicmp(*_key, *_KeyToFind) < 0;

    internal static unsafe void Deallocate(std.mb* self, std.lg._Node* _Ptr, ulong count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Passes the node to goe with 0 as the second argument.
    /// </summary>
    internal static unsafe void Destroy(std.mb* self, std.lg._Node* _Ptr)
        => goe(_Ptr, 0u);

    internal static unsafe void FreeStorage(std.md* self)
    {
        delete(*(void**)self);
    }

    internal static unsafe std.mc* InitAllocator(std.mc* self)
        => self;

    internal static unsafe void Deallocate(std.me* self, std.lh._Node* _Ptr, ulong count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void Destroy(std.me* self, std.lh._Node* _Ptr)
        => gof(_Ptr, 0u);

    internal static unsafe void FreeStorage(std.mf* self)
    {
        delete(*(void**)self);
    }

    internal static unsafe void Deallocate(std.kj* self, std.fq* _Ptr, ulong count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void FreeStorage(std.mg* self)
    {
        delete(*(void**)self);
    }

    internal static unsafe void Deallocate(std.mh* self, std.li._Node* _Ptr, ulong count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void FreeStorage(std.mk* self)
    {
        delete(*(void**)self);
    }

    internal static unsafe std.mj* InitAllocator(std.mj* self)
        => self;

    /// <summary>
    /// Plain unsigned comparison of the two pointed-to values.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool UIntLess(std.mi* self, uint* _Left, uint* _Right)
        => *_Left < *_Right;

    internal static unsafe void Deallocate(std.ml* self, std.lj._Node* _Ptr, ulong count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Does nothing with the node; for this container only Deallocate acts on it.
    /// </summary>
    internal static unsafe void Destroy(std.ml* self, std.lj._Node* _Ptr)
    {}

    internal static unsafe void FreeStorage(std.mm* self)
    {
        delete(*(void**)self);
    }
}
