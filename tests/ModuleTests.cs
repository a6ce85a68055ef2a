/*
 * Unit tests for the exported helpers of Module1, grouped by area: wide-string search and
 * comparison, checked memory copies, Win32 error and file calls, BSTR and VARIANT wrappers, string
 * classes, registry and module registration, SID copying, COM interface lookup, stub callbacks,
 * and container nodes. Each test builds its inputs in stack or unmanaged memory through raw
 * pointers and checks both the returned codes and the side effects on the passed structures.
 * Failures show up either as returned HRESULTs or as exceptions whose HResult matches the
 * constants below.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using SyraDor;
using Xunit;

public unsafe class ModuleTests
{
    /// <summary>
    /// Standard COM failure codes, compared both against return values and against the HResult of
    /// thrown exceptions.
    /// </summary>
    private const int E_POINTER = -2147467261, E_NOINTERFACE = -2147467262, E_NOTIMPL = -2147467263, E_INVALIDARG = -2147024809, E_FAIL = -2147467259;

    /// <summary>
    /// Counts calls to the fake AddRef slot. It is static because UnmanagedCallersOnly methods must
    /// be static, so the lookup test resets it to 0 before the calls it counts.
    /// </summary>
    private static int addRefs;

    /// <summary>
    /// Marshal.StringToHGlobalUni copies the string into unmanaged memory as null-terminated
    /// UTF-16, which gives Module1's char* routines a terminator to stop at.
    /// </summary>
    private static char* Text(string text) => (char*)Marshal.StringToHGlobalUni(text);

    [Fact]
    public void WideStringsAreSearchedAndCompared()
    {
        // The indices are C0 :1 \2 d3 i4 r5 \6 f7 ... t14, with the terminator at 15. So wcschr
        // finds the first backslash at +2, wcsrchr finds the last at +6, and searching for '\0'
        // lands on the terminator from either end.
        char* path = Text(@"C:\dir\file.txt");
        Assert.True(Module1.wcschr(path, '\\') == path + 2);
        Assert.True(Module1.wcsrchr(path, '\\') == path + 6);
        Assert.True(Module1.wcschr(path, '\0') == path + 15 && Module1.wcsrchr(path, '\0') == path + 15);
        Assert.True(Module1.wcschr(path, 'z') == null && Module1.wcsrchr(path, 'z') == null);

        // FindOneOf returns the position just after the matched delimiter: '=' sits at index 3, so
        // the result points to "val". A null string or an empty delimiter set gives null.
        Assert.Equal("val", new string(Module1.FindOneOf(Text("key=val"), Text("="))));
        Assert.True(Module1.FindOneOf(null, Text("=")) == null);
        Assert.True(Module1.FindOneOf(Text("key=val"), Text("")) == null);

        // CompareWords ignores case and compares only the leading word, so "run x" matches "RUN".
        // It returns exactly -1, 0 or 1: the shorter "Run" sorts before "Runner".
        Assert.Equal(0, Module1.CompareWords(Text("run x"), Text("RUN")));
        Assert.Equal(-1, Module1.CompareWords(Text("Run"), Text("Runner")));
        Assert.Equal(1, Module1.CompareWords(Text("Runner"), Text("Run")));

        // Last backslash at 6 gives offset 7. With a trailing backslash the offset equals the
        // string length (7), which points at the terminator.
        Assert.Equal(7u, Module1.GetFileNameOffset(path));
        Assert.Equal(7u, Module1.GetFileNameOffset(Text(@"C:\dir\")));
        Assert.True(Module1.FindSubstring(path, Text("file")) == path + 7);
        Assert.True(Module1.FindSubstring(path, Text("nope")) == null);
        // _tccmp only needs to give the right sign here, so the test checks for a positive result
        // rather than a fixed value.
        Assert.True(Module1._tccmp(Text("b"), Text("a")) > 0);

        // The first argument stands for a comparer instance, and the tests pass null for it. "abc"
        // < "ABD" only holds when case is ignored, since 'c' < 'D' is false by code point.
        char* lower = Text("abc"), upper = Text("ABD");
        Assert.True(Module1.KeyLessIgnoreCase(null, &lower, &upper));
        Assert.False(Module1.KeyLessIgnoreCase(null, &upper, &lower));
        // 0xFFFFFFFF would read as -1 in a signed comparison, so 1 < all checks that UIntLess
        // compares unsigned values.
        uint one = 1, all = 0xFFFFFFFF;
        Assert.True(Module1.UIntLess(null, &one, &all));
        Assert.False(Module1.UIntLess(null, &all, &one));
    }

    [Fact]
    public void CheckedCopiesCopyAndRejectTooSmallADestination()
    {
        // The arguments are destination, destination capacity, source and count, and the copy
        // requires count <= capacity.
        byte* bytes = stackalloc byte[] { 1, 2, 3, 4, 5 };
        byte* copy = stackalloc byte[4];
        Module1.MemCopy(copy, 4, bytes, 4);
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, new ReadOnlySpan<byte>(copy, 4).ToArray());
        // The copy shifts the buffer right by one onto itself. Overlap-aware copying gives
        // 1,1,2,3,4, whereas a naive forward byte loop would smear it into 1,1,1,1,1.
        Module1.MemMove(bytes + 1, 4, bytes, 4);
        Assert.Equal(new byte[] { 1, 1, 2, 3, 4 }, new ReadOnlySpan<byte>(bytes, 5).ToArray());

        char* wide = stackalloc char[8];
        // The count is in chars, and 4 includes the terminator of "abc", so new string(wide) stops
        // after three characters. "hello" needs 6 chars and fits in 8.
        Module1.WideMemCopy(wide, 8, Text("abc"), 4);
        Assert.Equal("abc", new string(wide));
        Module1.WideStrCopy(wide, 8, Text("hello"));
        Assert.Equal("hello", new string(wide));

        // A capacity of 2 bytes for a 4-byte copy, 3 chars for a 6-char string, and a null source
        // all raise an exception carrying E_INVALIDARG.
        Assert.Equal(E_INVALIDARG, Assert.ThrowsAny<Exception>(() => Module1.MemCopy(copy, 2, bytes, 4)).HResult);
        Assert.Equal(E_INVALIDARG, Assert.ThrowsAny<Exception>(() => Module1.WideStrCopy(wide, 3, Text("hello"))).HResult);
        Assert.Equal(E_INVALIDARG, Assert.ThrowsAny<Exception>(() => Module1.WideStrCopy(wide, 8, null)).HResult);
        // When the destination is too small, WideStrNCopy returns a nonzero code (80) but still
        // leaves a truncated, terminated "he" in 3 chars. A count of 2 copies just "he" and
        // returns 0.
        Assert.Equal(80, Module1.WideStrNCopy(wide, 3, Text("hello"), ulong.MaxValue));
        Assert.Equal("he", new string(wide));
        Assert.Equal(0, Module1.WideStrNCopy(wide, 8, Text("hello"), 2));
        Assert.Equal("he", new string(wide));
    }

    [Fact]
    public void Win32ErrorsMessagesAndFiles()
    {
        // Zero stays zero. A nonzero code gets the failure bit 0x80000000 and facility 7 in bits
        // 16 and up, so 2 becomes 0x80070002.
        Assert.Equal(0, Module1.HResultFromWin32(0));
        Assert.Equal(unchecked((int)0x80070002), Module1.HResultFromWin32(2));

        // A fresh GUID-named folder keeps runs from colliding and guarantees that missing.txt does
        // not exist.
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        // DeleteFile reports failure as 0 and leaves a last error, which HResultFromLastError maps
        // exactly as HResultFromWin32(2) does.
        Assert.Equal(0, Module1.DeleteFile(Text(Path.Combine(folder, "missing.txt"))));
        Assert.Equal(unchecked((int)0x80070002), Module1.HResultFromLastError());
        // Creating an existing directory fails with 0 and last error 183. The folder is deleted
        // before a path with a trailing separator is checked to create it anew.
        Assert.Equal(1, Module1.CreateDirectory(Text(folder), null));
        Assert.Equal(0, Module1.CreateDirectory(Text(folder), null));
        Assert.Equal(183u, Module1.GetLastError());
        Directory.Delete(folder);
        Assert.Equal(1, Module1.CreateDirectory(Text(folder + Path.DirectorySeparatorChar), null));
        Directory.Delete(folder);

        char* buffer = stackalloc char[256];
        // The returned length excludes the terminator, as the lstrlenW comparison shows. A 1-char
        // buffer yields 0 and sets last error 122.
        uint length = Module1.FormatMessage(0x1000, null, 2, 0, buffer, 256, null);
        Assert.True(length > 0 && length == (uint)Module1.lstrlenW(buffer));
        Assert.Equal(0u, Module1.FormatMessage(0x1000, null, 2, 0, buffer, 1, null));
        Assert.Equal(122u, Module1.GetLastError());
    }

    [Fact]
    public void BstrVariantAndSharedBstrData()
    {
        // The wrappers must be set up with InitBstr before any other call. BstrAssign returns the
        // wrapper it was given, so calls chain, and the second assignment replaces "hello".
        ATL.CComBSTR bstr, empty;
        Module1.InitBstr(&bstr);
        Module1.InitBstr(&empty);
        Module1.BstrAssign(Module1.BstrAssign(&bstr, Text("hello")), Text("hello!"));
        // Length counts characters, and the byte length is twice that: 6 chars give 12 bytes.
        Assert.Equal(6u, Module1.BstrLength(&bstr));
        Assert.Equal(12u, Module1.BstrByteLength(&bstr));
        // BstrCopy gives a separate allocation with the same text. An empty wrapper copies to
        // null.
        char* copy = Module1.BstrCopy(&bstr);
        Assert.True(copy != Module1.BstrValue(&bstr));
        Assert.Equal("hello!", new string(copy));
        Assert.True(Module1.BstrCopy(&empty) == null);

        // BstrDetach hands the string out and clears the wrapper. The detached text stays readable
        // and is reused below as variant content.
        char* detached = Module1.BstrDetach(&bstr);
        Assert.True(Module1.BstrValue(&bstr) == null);
        Assert.Equal("hello!", new string(detached));
        Module1.BstrAssign(&bstr, Text("x"));
        Module1.BstrEmpty(&bstr);
        Assert.True(*Module1.BstrAddress(&bstr) == null);

        // InitVariant sets the type to 0. After the test stores the detached string with type code
        // 8, ClearVariant returns the type to 0.
        ATL.CComVariant variant;
        Module1.InitVariant(&variant);
        Assert.Equal(0, variant.m_variant.vt);
        variant.m_variant.vt = 8;
        variant.m_variant.bstrVal = detached;
        Module1.ClearVariant(&variant);
        Assert.Equal(0, variant.m_variant.vt);

        // Two _bstr_t values share one block with a count of 2. Each FreeBstrData call zeroes the
        // caller's m_Data; the first drops the count to 1, and the repeated call on an already
        // zeroed handle must not fail.
        var block = (_bstr_t.Data_t*)Module1.malloc((ulong)sizeof(_bstr_t.Data_t));
        *block = new _bstr_t.Data_t { m_wstr = copy, m_RefCount = 2 };
        _bstr_t first = new _bstr_t { m_Data = (ulong)block }, second = first;
        Module1.FreeBstrData(&first);
        Assert.Equal(0ul, first.m_Data);
        Assert.Equal(1u, block->m_RefCount);
        Module1.FreeBstrData(&second);
        Module1.FreeBstrData(&second);
        Assert.Equal(0ul, second.m_Data);
    }

    [Fact]
    public void CStringsAssignAndCompare()
    {
        // StringAssign gives the destination its own buffer (the pointers differ) and returns the
        // destination. Assigning a string to itself keeps "beta".
        ATL.ct text = default, letter = default, source = new ATL.ct { m_pszData = Text("beta") };
        ATL.ct* pText = Module1.StringAssign(&text, &source);
        Assert.True(text.m_pszData != source.m_pszData);
        Assert.Equal("beta", new string(Module1.StringValue((ATL.ho*)pText)));
        Module1.StringAssign(&text, &text);
        Assert.Equal("beta", new string(text.m_pszData));
        Module1.StringAssignChar(&letter, 'a');
        Assert.Equal("a", new string(letter.m_pszData));

        // Equality is exact and length-sensitive ("bet" and "betas" differ). A null right operand
        // throws with E_FAIL instead of returning a result.
        Assert.True(Module1.StringEquals(&text, Text("beta")));
        Assert.False(Module1.StringEquals(&text, Text("bet")));
        Assert.False(Module1.StringNotEquals(&text, Text("beta")));
        Assert.True(Module1.StringNotEquals(&text, Text("betas")));
        // StringLess orders "a" before "beta". Its first argument, like the other comparers, is
        // passed as null.
        Assert.True(Module1.StringLess(null, &letter, &text));
        Assert.False(Module1.StringLess(null, &text, &letter));
        Assert.Equal(E_FAIL, Assert.ThrowsAny<Exception>(() => Module1.StringEquals(pText, null)).HResult);
        Assert.Equal(E_FAIL, Assert.ThrowsAny<Exception>(() => Module1.StringNotEquals(pText, null)).HResult);
    }

    [Fact]
    public void HandlesCloseOnceAndCriticalSectionsComeAndGo()
    {
        // The GCHandle only supplies a non-null handle value. CloseHandleSafely nulls m_h, so the
        // second call finds nothing to close and must not fail.
        ATL.CHandle handle = new ATL.CHandle { m_h = (void*)GCHandle.ToIntPtr(GCHandle.Alloc(new object())) };
        Module1.CloseHandleSafely(&handle);
        Assert.True(handle.m_h == null);
        Module1.CloseHandleSafely(&handle);

        ATL.CComAutoCriticalSection section;
        // Initialization returns 0 and sets a nonzero LockObject. DeleteAutoCriticalSection resets
        // it to 0.
        Assert.Equal(0, Module1.InitCriticalSection((ATL.CComCriticalSection*)&section));
        Assert.NotEqual(0, section.m_sec.LockObject);
        Module1.DeleteAutoCriticalSection(&section);
        Assert.Equal(0, section.m_sec.LockObject);
    }

    [Fact]
    public void RegistryValuesAndModuleRegistrationAndTermination()
    {
        // The key handle is just a placeholder value. Deleting "NAME" after setting "Name"
        // succeeds, so value names match without regard to case, and the repeat delete returns 2.
        ATL.CRegKey key = new ATL.CRegKey { m_hKey = (HKEY__*)0x1234 };
        Assert.Equal(0, Module1.SetKeyStringValue(&key, Text("Name"), Text("abc"), 1));
        Assert.Equal(0, Module1.DeleteKeyValue(&key, Text("NAME")));
        Assert.Equal(2, Module1.DeleteKeyValue(&key, Text("Name")));
        // A null value string is rejected with 13, and nothing is written.
        Assert.Equal(13, Module1.SetKeyStringValue(&key, Text("Name"), null, 1));

        // The replacement map ends with an all-default entry, which terminates the list.
        ATL.CAtlModule module = new ATL.CAtlModule { cbSize = (uint)sizeof(ATL.CAtlModule) };
        ATL._ATL_REGMAP_ENTRY* map = stackalloc ATL._ATL_REGMAP_ENTRY[2];
        map[0] = new ATL._ATL_REGMAP_ENTRY { szKey = Text("MODULE"), szData = Text("module1.dll") };
        map[1] = default;
        // Register (flag 1) succeeds. Given that deleting a missing value returns 2, the 0 on
        // deleting "module" shows that registration stored that value under this root.
        Assert.Equal(0, Module1.UpdateRegistryFromResource(&module, 101, 1, map));
        ATL.CRegKey classesRoot = new ATL.CRegKey { m_hKey = (HKEY__*)0x80000000 };
        Assert.Equal(0, Module1.DeleteKeyValue(&classesRoot, Text("module")));
        // After a second registration, the first unregister (flag 0) succeeds. The repeat finds
        // nothing and returns the missing-value code as an HRESULT.
        Assert.Equal(0, Module1.UpdateRegistryFromResource(&module, 101, 1, map));
        Assert.Equal(0, Module1.UpdateRegistryFromResource(&module, 101, 0, map));
        Assert.Equal(unchecked((int)0x80070002), Module1.UpdateRegistryFromResource(&module, 101, 0, map));

        // TerminateModule expects the section to be initialized. It zeroes cbSize and LockObject,
        // so calling it again is harmless.
        Module1.InitializeCriticalSection(&module.m_csStaticDataInitAndTypeInfo);
        Module1.TerminateModule(&module);
        Assert.Equal(0u, module.cbSize);
        Assert.Equal(0, module.m_csStaticDataInitAndTypeInfo.LockObject);
        Module1.TerminateModule(&module);
    }

    [Fact]
    public void SidsAreDuplicatedOnlyIntoAnEmptyDestination()
    {
        // DuplicateSid copies all 16 bytes into a fresh allocation, which the caller later frees
        // with Module1.free.
        byte* sid = stackalloc byte[] { 1, 2, 0, 0, 0, 0, 0, 5, 21, 0, 0, 0, 7, 0, 0, 0 };
        void* copy = null;
        Assert.Equal(0, Module1.DuplicateSid(&copy, sid));
        Assert.Equal(new ReadOnlySpan<byte>(sid, 16).ToArray(), new ReadOnlySpan<byte>(copy, 16).ToArray());
        // An output pointer that is already set is refused with E_INVALIDARG rather than
        // overwritten.
        Assert.Equal(E_INVALIDARG, Module1.DuplicateSid(&copy, sid));
        Module1.free(copy);
        copy = null;
        // Changing the first byte makes the input invalid: the call fails and leaves the
        // destination null. A null output pointer returns E_POINTER.
        sid[0] = 2;
        Assert.Equal(E_INVALIDARG, Module1.DuplicateSid(&copy, sid));
        Assert.True(copy == null);
        Assert.Equal(E_POINTER, Module1.DuplicateSid(null, sid));
    }

    [UnmanagedCallersOnly]
    private static int QueryInterface(void* self, _GUID* riid, void** ppv)
    {
        *ppv = self;
        // 42 is a marker, letting the proxy checks prove the call went through this slot
        // unchanged.
        return 42;
    }

    [UnmanagedCallersOnly]
    private static uint AddRef(void* self) => (uint)++addRefs;

    [Fact]
    public void ComObjectsAnswerQueryInterfaceThroughTheirMaps()
    {
        Guid first = Guid.NewGuid(), second = Guid.NewGuid(), other = Guid.NewGuid(), same = first;
        // This is the IUnknown interface identifier, which InternalQueryInterface answers from the
        // first map entry.
        Guid unknown = new Guid("00000000-0000-0000-C000-000000000046");
        Assert.Equal(1, Module1.GuidsEqual((_GUID*)&first, (_GUID*)&same));
        Assert.Equal(0, Module1.GuidsEqual((_GUID*)&first, (_GUID*)&second));

        // The fake object holds two interface pointers that share one vtable: QueryInterface in
        // slot 0 and AddRef in slot 1.
        void** vtable = stackalloc void*[] { (delegate* unmanaged<void*, _GUID*, void**, int>)&QueryInterface, (delegate* unmanaged<void*, uint>)&AddRef };
        void** obj = stackalloc void*[] { vtable, vtable };
        ATL._ATL_INTMAP_ENTRY* map = stackalloc ATL._ATL_INTMAP_ENTRY[3];
        map[0] = new ATL._ATL_INTMAP_ENTRY { piid = (_GUID*)&first, dw = 0, pFunc = (void*)1 };
        // dw is a byte offset into the object. With 8-byte pointers, an offset of 8 resolves to
        // obj + 1. The default third entry ends the map.
        map[1] = new ATL._ATL_INTMAP_ENTRY { piid = (_GUID*)&second, dw = 8, pFunc = (void*)1 };
        map[2] = default;
        void* found;
        addRefs = 0;
        // Each successful lookup hands out obj or obj + 1 and calls AddRef once, hence the count
        // of 2. An unmatched IID returns E_NOINTERFACE and clears the output.
        Assert.Equal(0, Module1.InternalQueryInterface(obj, map, (_GUID*)&unknown, &found));
        Assert.True(found == obj);
        Assert.Equal(0, Module1.InternalQueryInterface(obj, map, (_GUID*)&second, &found));
        Assert.True(found == obj + 1);
        Assert.Equal(E_NOINTERFACE, Module1.InternalQueryInterface(obj, map, (_GUID*)&other, &found));
        Assert.True(found == null);
        Assert.Equal(2, addRefs);
        Assert.Equal(E_POINTER, Module1.InternalQueryInterface(obj, map, (_GUID*)&first, null));

        // Every proxy clears the output and returns E_POINTER for a null object. Otherwise it
        // forwards to the object's own QueryInterface and returns that result unchanged.
        var proxies = new delegate*<void*, _GUID*, void**, int>[]
        {
            &Module1.ProxyQueryInterface1, &Module1.ProxyQueryInterface2, &Module1.ProxyQueryInterface3,
            &Module1.ProxyQueryInterface4, &Module1.ProxyQueryInterface5, &Module1.ProxyQueryInterface6,
            &Module1.ProxyQueryInterface7, &Module1.ProxyQueryInterface8, &Module1.ProxyQueryInterface9,
        };
        foreach (var proxy in proxies)
        {
            found = obj;
            Assert.Equal(E_POINTER, proxy(null, (_GUID*)&first, &found));
            Assert.True(found == null);
            Assert.Equal(42, proxy(obj, (_GUID*)&first, &found));
            Assert.True(found == obj);
        }

        uint count = 0;
        // A null count pointer gives E_POINTER. Otherwise the count is set to 1, even with a null
        // object.
        Assert.Equal(E_POINTER, Module1.GetTypeInfoCount((ATL.ft*)null, null));
        Assert.Equal(0, Module1.GetTypeInfoCount((ATL.ft*)null, &count));
        Assert.Equal(1u, count);
    }

    [Fact]
    public void TheAgentWrapperAnswersNotImplemented()
    {
        char* text;
        uint number;
        // These getters return E_NOTIMPL without touching their object, which is null here.
        Assert.Equal(E_NOTIMPL, Module1.GetLabel(null, &text));
        Assert.Equal(E_NOTIMPL, Module1.GetProcessId(null, &number));
        Assert.Equal(E_NOTIMPL, Module1.GetFullIconPath(null, &text));
        Assert.Equal(E_NOTIMPL, Module1.GetTooltip(null, &text));

        // Each VFS callback gets its own error slot. Every one returns 1 and writes
        // NOT_IMPLEMENTED to its slot.
        var codes = new PTCVFSErrorCode[10];
        fixed (PTCVFSErrorCode* c = codes)
        {
            var results = new[]
            {
                Module1.TranslatePath(null, null, null, default, null, null, c, null),
                Module1.CheckOperation(null, null, null, default, c + 1),
                Module1.EnumerateDirectory(null, null, default, null, c + 2),
                Module1.StartTransaction(null, default, null, 0, c + 3),
                Module1.ValidateTransaction(null, default, null, null, c + 4),
                Module1.CompleteTransaction(null, default, null, null, c + 5),
                Module1.SearchByCriteria(null, default, null, null, c + 6),
                Module1.SearchByCriteriaList(null, default, null, null, c + 7),
                Module1.NotifyProcessStart(null, 0, null, null, null, c + 8),
                Module1.SearchFolder(null, default, null, null, null, 0, null, c + 9),
            };
            Assert.All(results, result => Assert.Equal(1, result));
        }
        Assert.All(codes, code => Assert.Equal(PTCVFSErrorCode.PTCVFSErrorCode_NOT_IMPLEMENTED, code));
    }

    [Fact]
    public void ContainersIteratorsAndTheirMemory()
    {
        // Iterator dereference yields the address of the node's _Myval, and inequality compares
        // only the node pointers. Deallocate with count 1 frees the malloc'd node.
        std.fq* treeNode = (std.fq*)Module1.malloc(8);
        std.di iterator = new std.di { _Ptr = treeNode }, same = iterator, next = new std.di { _Ptr = treeNode + 1 };
        std.dh constIterator = new std.dh { _Ptr = treeNode };
        Assert.True(Module1.TreeIteratorValue(&iterator) == &treeNode->_Myval);
        Assert.True(Module1.TreeIteratorValue(&constIterator) == &treeNode->_Myval);
        Assert.False(Module1.TreeIteratorNotEqual(&iterator, &same));
        Assert.True(Module1.TreeIteratorNotEqual(&iterator, &next));
        Module1.Deallocate((std.kj*)null, treeNode, 1);

        // CheckIteratorCompat returns its argument and clears both the node and container
        // pointers.
        std.dc.df checkedIterator = new std.dc.df { _Base = new std.dc.dd { _Ptr = treeNode, _Mycont = treeNode } };
        Assert.True(Module1.CheckIteratorCompat(&checkedIterator) == &checkedIterator);
        Assert.True(checkedIterator._Base._Ptr == null && checkedIterator._Base._Mycont == null);

        // Builds a circular list: the head links both ways to two nodes, and _Mysize is 2.
        var head = (std.cx._Node*)Module1.malloc((ulong)sizeof(std.cx._Node));
        var first = (std.cx._Node*)Module1.malloc((ulong)sizeof(std.cx._Node));
        var second = (std.cx._Node*)Module1.malloc((ulong)sizeof(std.cx._Node));
        *head = new std.cx._Node { _Next = first, _Prev = second };
        *first = new std.cx._Node { _Next = second, _Prev = head };
        *second = new std.cx._Node { _Next = head, _Prev = first };
        VFSROOTSLIST roots = new VFSROOTSLIST { m_roots = new std.cx { _Myhead = head, _Mysize = 2 } };
        // Release returns true, sets the size to 0 and relinks the head to itself, which is the
        // empty-list form.
        Assert.True(Module1.ReleaseRootsList(&roots));
        Assert.Equal(0ul, roots.m_roots._Mysize);
        Assert.True(head->_Next == head && head->_Prev == head);

        var info = (CValidAppInfo*)Module1.malloc((ulong)sizeof(CValidAppInfo));
        Module1.BstrAssign(Module1.InitBstr(&info->m_bstrName), Text("editor"));
        Module1.BstrAssign(Module1.InitBstr(&info->m_bstrExecutablePath), Text("editor.exe"));
        // DeleteValidAppInfo returns its argument. After flag 0 the test reinitializes both
        // strings in the same block, so the block is still usable; the second pass, with an empty
        // path, uses flag 1.
        Assert.True(Module1.DeleteValidAppInfo(info, 0) == info);
        Module1.BstrAssign(Module1.InitBstr(&info->m_bstrName), Text("editor"));
        Module1.InitBstr(&info->m_bstrExecutablePath);
        Assert.True(Module1.DeleteValidAppInfo(info, 1) == info);

        // The node is zeroed first so the string member starts out empty before it is assigned.
        // Destroy handles the stored value, and Deallocate then frees the node itself.
        var mapNode = (std.lg._Node*)Module1.malloc((ulong)sizeof(std.lg._Node));
        *mapNode = default;
        Module1.StringAssignChar(&mapNode->_Myval, 'k');
        Module1.Destroy((std.mb*)null, mapNode);
        Module1.Deallocate((std.mb*)null, mapNode, 1);
        var textNode = (std.lh._Node*)Module1.malloc((ulong)sizeof(std.lh._Node));
        textNode->_Myval = (char*)Module1.malloc(4);
        Module1.Destroy((std.me*)null, textNode);
        Module1.Deallocate((std.me*)null, textNode, 1);

        // FreeStorage receives storage whose _Myfirst is a malloc'd block.
        std.lm storage = new std.lm { _Myfirst = Module1.malloc(16) };
        Module1.FreeStorage(&storage);
    }
}
