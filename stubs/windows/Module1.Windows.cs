// Stand-in for the functions that Windows, the C runtime and ATL supply to the native module,
// called by their Windows or C names. Memory is native memory, handles are GCHandles, the registry
// is kept in memory, and the last error is kept per thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

partial class Module1
{
    [ThreadStatic]
    private static uint lastError;

    private static readonly Dictionary<nint, Dictionary<string, (uint Type, byte[] Data)>> registry = new Dictionary<nint, Dictionary<string, (uint, byte[])>>();

    internal static uint GetLastError() => lastError;

    internal static unsafe void* malloc(ulong size) => NativeMemory.Alloc((nuint)size);

    internal static unsafe void free(void* block) => NativeMemory.Free(block);

    internal static unsafe void delete(void* block) => free(block);

    internal static unsafe int _atexit_m(delegate*<void> function)
    {
        nint address = (nint)function;
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => ((delegate*<void>)address)();
        return 0;
    }

    internal static unsafe char* CharNextW(char* lpsz) => *lpsz == 0 ? lpsz : lpsz + 1;

    internal static char CharUpperW(char ch) => char.ToUpperInvariant(ch);

    internal static unsafe int lstrlenW(char* lpString) => lpString == null ? 0 : MemoryMarshal.CreateReadOnlySpanFromNullTerminated(lpString).Length;

    internal static unsafe char* wcsstr(char* block, char* match)
    {
        int index = MemoryMarshal.CreateReadOnlySpanFromNullTerminated(block).IndexOf(MemoryMarshal.CreateReadOnlySpanFromNullTerminated(match));
        return index < 0 ? null : block + index;
    }

    internal static unsafe int _wcsicmp(char* string1, char* string2)
    {
        for (; ; string1++, string2++)
        {
            int difference = char.ToLowerInvariant(*string1) - char.ToLowerInvariant(*string2);
            if (difference != 0 || *string1 == 0) return difference;
        }
    }

    /// <summary>
    /// EINVAL (22) for a null destination or source, ERANGE (34) when the count exceeds the
    /// destination; on both, a destination that is there is zeroed.
    /// </summary>
    internal static unsafe int memcpy_s(void* dest, ulong destSize, void* src, ulong count)
    {
        if (count == 0) return 0;
        if (dest == null) return 22;
        if (src == null || count > destSize)
        {
            NativeMemory.Clear(dest, (nuint)destSize);
            return src == null ? 22 : 34;
        }
        Buffer.MemoryCopy(src, dest, destSize, count);
        return 0;
    }

    /// <summary>
    /// Buffer.MemoryCopy copes with overlapping blocks, so the checked move is the checked copy.
    /// </summary>
    internal static unsafe int memmove_s(void* dest, ulong destSize, void* src, ulong count) => memcpy_s(dest, destSize, src, count);

    internal static unsafe int wcscpy_s(char* dest, ulong size, char* src) => wcsncpy_s(dest, size, src, (ulong)lstrlenW(src));

    /// <summary>
    /// Copies up to count characters and a terminator. With count ulong.MaxValue (_TRUNCATE) a
    /// source that doesn't fit is cut to size - 1 characters, giving STRUNCATE (80).
    /// </summary>
    internal static unsafe int wcsncpy_s(char* dest, ulong size, char* src, ulong count)
    {
        if (dest == null || size == 0) return 22;
        *dest = '\0';
        if (src == null) return 22;
        ulong length = Math.Min(count, (ulong)lstrlenW(src));
        int result = 0;
        if (length >= size)
        {
            if (count != ulong.MaxValue) return 34;
            length = size - 1;
            result = 80;
        }
        Buffer.MemoryCopy(src, dest, size * 2, length * 2);
        dest[length] = '\0';
        return result;
    }

    /// <summary>
    /// A BSTR: a 4-byte byte count, the bytes and a 2-byte terminator; the pointer is past the
    /// count.
    /// </summary>
    internal static unsafe char* SysAllocStringByteLen(sbyte* psz, uint len)
    {
        byte* block = (byte*)NativeMemory.Alloc((nuint)len + 6);
        *(uint*)block = len;
        if (psz != null) Buffer.MemoryCopy(psz, block + 4, len, len);
        *(char*)(block + 4 + len) = '\0';
        return (char*)(block + 4);
    }

    internal static unsafe uint SysStringByteLen(char* bstr) => bstr == null ? 0 : *(uint*)((byte*)bstr - 4);

    internal static unsafe uint SysStringLen(char* bstr) => SysStringByteLen(bstr) / 2;

    internal static unsafe void SysFreeString(char* bstrString)
    {
        if (bstrString != null) NativeMemory.Free((byte*)bstrString - 4);
    }

    internal static unsafe void VariantInit(tagVARIANT* pvarg) => pvarg->vt = 0;

    internal static unsafe int VariantClear(tagVARIANT* pvarg)
    {
        if (pvarg->vt == 8) SysFreeString(pvarg->bstrVal);
        pvarg->vt = 0;
        return 0;
    }

    internal static unsafe int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
        => new ReadOnlySpan<byte>(rguid1, 16).SequenceEqual(new ReadOnlySpan<byte>(rguid2, 16)) ? 1 : 0;

    internal static unsafe int CreateDirectoryW(char* lpPathName, _SECURITY_ATTRIBUTES* lpSecurityAttributes)
    {
        string path = new string(lpPathName);
        if (Path.Exists(path)) return Fail(183);
        if (!Directory.Exists(Path.GetDirectoryName(Path.TrimEndingDirectorySeparator(Path.GetFullPath(path))))) return Fail(3);
        Directory.CreateDirectory(path);
        return 1;
    }

    internal static unsafe int DeleteFileW(char* lpFileName)
    {
        string path = new string(lpFileName);
        if (!File.Exists(path)) return Fail(2);
        File.Delete(path);
        return 1;
    }

    /// <summary>
    /// Only FORMAT_MESSAGE_FROM_SYSTEM (0x1000): the system's text for the code, terminated, and
    /// its length.
    /// </summary>
    internal static unsafe uint FormatMessageW(uint dwFlags, void* lpSource, uint dwMessageId, uint dwLanguageId, char* lpBuffer, uint nSize, sbyte** Arguments)
    {
        if ((dwFlags & 0x1000) == 0) return (uint)Fail(87);
        string text = Marshal.GetPInvokeErrorMessage((int)dwMessageId);
        if ((uint)text.Length >= nSize) return (uint)Fail(122);
        text.AsSpan().CopyTo(new Span<char>(lpBuffer, (int)nSize));
        lpBuffer[text.Length] = '\0';
        return (uint)text.Length;
    }

    internal static unsafe void InitializeCriticalSection(_RTL_CRITICAL_SECTION* lpCriticalSection)
        => lpCriticalSection->LockObject = GCHandle.ToIntPtr(GCHandle.Alloc(new object()));

    internal static unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* lpCriticalSection)
    {
        GCHandle.FromIntPtr(lpCriticalSection->LockObject).Free();
        lpCriticalSection->LockObject = 0;
    }

    internal static unsafe int CloseHandle(void* hObject)
    {
        if (hObject == null) return Fail(6);
        GCHandle.FromIntPtr((nint)hObject).Free();
        return 1;
    }

    internal static unsafe int RegSetValueExW(HKEY__* hKey, char* lpValueName, uint Reserved, uint dwType, byte* lpData, uint cbData)
    {
        if (hKey == null) return 6;
        lock (registry)
        {
            if (!registry.TryGetValue((nint)hKey, out var values))
                registry.Add((nint)hKey, values = new Dictionary<string, (uint, byte[])>(StringComparer.OrdinalIgnoreCase));
            values[new string(lpValueName)] = (dwType, new ReadOnlySpan<byte>(lpData, (int)cbData).ToArray());
        }
        return 0;
    }

    internal static unsafe int RegDeleteValueW(HKEY__* hKey, char* lpValueName)
    {
        if (hKey == null) return 6;
        lock (registry)
        {
            return registry.TryGetValue((nint)hKey, out var values) && values.Remove(new string(lpValueName)) ? 0 : 2;
        }
    }

    /// <summary>
    /// A SID: revision 1, a sub-authority count of at most 15, then 8 + 4 × count bytes in all.
    /// </summary>
    internal static unsafe int IsValidSid(void* pSid) => pSid != null && ((byte*)pSid)[0] == 1 && ((byte*)pSid)[1] <= 15 ? 1 : 0;

    internal static unsafe uint GetLengthSid(void* pSid) => 8u + 4u * ((byte*)pSid)[1];

    internal static unsafe int CopySid(uint nDestinationSidLength, void* pDestinationSid, void* pSourceSid)
    {
        uint length = GetLengthSid(pSourceSid);
        if (nDestinationSidLength < length) return Fail(122);
        Buffer.MemoryCopy(pSourceSid, pDestinationSid, nDestinationSidLength, length);
        return 1;
    }

    /// <summary>
    /// Walks the interface map to its null entry. IID_IUnknown takes the first entry; a simple
    /// entry (pFunc 1) answers with the object at offset dw, AddRef'd through vtable slot 1.
    /// </summary>
    internal static unsafe int AtlInternalQueryInterface(void* pThis, ATL._ATL_INTMAP_ENTRY* pEntries, _GUID* iid, void** ppvObject)
    {
        if (ppvObject == null) return -2147467261;
        *ppvObject = null;
        Guid unknown = new Guid("00000000-0000-0000-C000-000000000046");
        bool first = IsEqualGUID(iid, (_GUID*)&unknown) != 0;
        for (ATL._ATL_INTMAP_ENTRY* entry = pEntries; entry->piid != null; entry++, first = false)
        {
            if ((first || IsEqualGUID(entry->piid, iid) != 0) && entry->pFunc == (void*)1)
            {
                void* pInterface = (byte*)pThis + entry->dw;
                ((delegate* unmanaged<void*, uint>)(*(void***)pInterface)[1])(pInterface);
                *ppvObject = pInterface;
                return 0;
            }
        }
        return -2147467262;
    }

    private static int Fail(uint error)
    {
        lastError = error;
        return 0;
    }
}
