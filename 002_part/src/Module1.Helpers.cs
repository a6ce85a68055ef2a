using System;
using System.Runtime.InteropServices;

partial class Module1
{
    /// <summary>
    /// The module's global ATL module. The module's start fills it in; at exit, eid terminates it.
    /// </summary>
    internal static readonly unsafe ATL.CAtlModule* _AtlModule = (ATL.CAtlModule*)NativeMemory.AllocZeroed((nuint)sizeof(ATL.CAtlModule));

    /// <summary>
    /// First position of the character, the terminator included; null when it is absent.
    /// </summary>
    internal static unsafe char* hlv(char* _Str, char _Ch)
    {
        for (; ; _Str++)
        {
            if (*_Str == _Ch) return _Str;
            if (*_Str == 0) return null;
        }
    }

    /// <summary>
    /// Last position of the character, the terminator included; null when it is absent.
    /// </summary>
    internal static unsafe char* hlw(char* _Str, char _Ch)
    {
        char* found = null;
        for (; ; _Str++)
        {
            if (*_Str == _Ch) found = _Str;
            if (*_Str == 0) return found;
        }
    }

    /// <summary>
    /// Ordinal compare: negative, 0 or positive.
    /// </summary>
    internal static unsafe int ekr(char* psz1, char* psz2)
        => MemoryMarshal.CreateReadOnlySpanFromNullTerminated(psz1).SequenceCompareTo(MemoryMarshal.CreateReadOnlySpanFromNullTerminated(psz2));

    /// <summary>
    /// Throws the exception that the HRESULT stands for, with that HRESULT.
    /// </summary>
    internal static void egv(int hr) => Marshal.ThrowExceptionForHR(hr);

    /// <summary>
    /// Replaces the held BSTR with a copy of length characters of src (null for a null src).
    /// </summary>
    internal static unsafe int ehu(ATL.CComBSTR* self, char* src, int length)
    {
        char* copy = null;
        if (src != null)
        {
            copy = SysAllocStringByteLen((sbyte*)src, (uint)length * 2);
            if (copy == null) return -2147024882;
        }
        SysFreeString(self->m_str);
        self->m_str = copy;
        return 0;
    }

    /// <summary>
    /// Drops one reference to a _bstr_t's shared block; the last one frees the BSTR and the block.
    /// </summary>
    internal static unsafe void eky(ulong data)
    {
        _bstr_t.Data_t* block = (_bstr_t.Data_t*)data;
        if (--block->m_RefCount == 0)
        {
            SysFreeString(block->m_wstr);
            delete(block);
        }
    }

    /// <summary>
    /// The CString takes a copy of the other's text, freeing its own.
    /// </summary>
    internal static unsafe void fcf(ATL.ho* self, ATL.ho* strSrc)
    {
        int length = lstrlenW(strSrc->m_pszData);
        char* copy = (char*)malloc((ulong)(length + 1) * 2);
        if (copy == null) ThrowOutOfMemory();
        WideMemCopy(copy, (ulong)length + 1, strSrc->m_pszData, (ulong)length);
        copy[length] = '\0';
        free(self->m_pszData);
        self->m_pszData = copy;
    }

    internal static unsafe void fie(ATL.ho* self, char ch)
    {
        char* text = stackalloc char[] { ch, '\0' };
        ATL.ho single = new ATL.ho { m_pszData = text };
        fcf(self, &single);
    }

    internal static unsafe bool fii(ATL.ct* _Left, ATL.ct* _Right) => ekr(_Left->m_pszData, _Right->m_pszData) < 0;

    internal static unsafe std.fr* ffm(std.di* self) => &self->_Ptr->_Myval;

    internal static unsafe std.fr* ffo(std.dh* self) => &self->_Ptr->_Myval;

    internal static unsafe bool ffn(std.di* self, std.di* _Right) => self->_Ptr == _Right->_Ptr;

    /// <summary>
    /// Sets up an iterator's base part: no node, no container.
    /// </summary>
    internal static unsafe void fgt(std.dc.dd* self)
    {
        self->_Ptr = null;
        self->_Mycont = null;
    }

    internal static unsafe void fgz(std.dr.ds* self)
    {
        self->_Ptr = null;
        self->_Mycont = null;
    }

    /// <summary>
    /// Destroys the value in the map node, freeing the string it owns; bit 0 of flags also frees
    /// the node.
    /// </summary>
    internal static unsafe void goe(std.lg._Node* _Ptr, uint flags)
    {
        free(_Ptr->_Myval.m_pszData);
        if ((flags & 1) != 0) delete((void*)_Ptr);
    }

    internal static unsafe void gof(std.lh._Node* _Ptr, uint flags)
    {
        free(_Ptr->_Myval);
        if ((flags & 1) != 0) delete((void*)_Ptr);
    }

    /// <summary>
    /// QueryInterface on a null object: no interface, E_POINTER.
    /// </summary>
    internal static unsafe int fhg(void* pv, _GUID* riid, void** ppv)
    {
        *ppv = null;
        return -2147467261;
    }

    internal static unsafe int fho(void* pv, _GUID* riid, void** ppv) => fhg(pv, riid, ppv);

    internal static unsafe int fhq(void* pv, _GUID* riid, void** ppv) => fhg(pv, riid, ppv);

    internal static unsafe int fhs(void* pv, _GUID* riid, void** ppv) => fhg(pv, riid, ppv);

    internal static unsafe int fhu(void* pv, _GUID* riid, void** ppv) => fhg(pv, riid, ppv);

    internal static unsafe int fhw(void* pv, _GUID* riid, void** ppv) => fhg(pv, riid, ppv);

    internal static unsafe int fhy(void* pv, _GUID* riid, void** ppv) => fhg(pv, riid, ppv);

    internal static unsafe int fia(void* pv, _GUID* riid, void** ppv) => fhg(pv, riid, ppv);

    internal static unsafe int fic(void* pv, _GUID* riid, void** ppv) => fhg(pv, riid, ppv);

    /// <summary>
    /// QueryInterface on a live object: its own, through vtable slot 0.
    /// </summary>
    internal static unsafe int fhh(void* pv, _GUID* riid, void** ppv)
        => ((delegate* unmanaged<void*, _GUID*, void**, int>)(*(void***)pv)[0])(pv, riid, ppv);

    internal static unsafe int fhp(void* pv, _GUID* riid, void** ppv) => fhh(pv, riid, ppv);

    internal static unsafe int fhr(void* pv, _GUID* riid, void** ppv) => fhh(pv, riid, ppv);

    internal static unsafe int fht(void* pv, _GUID* riid, void** ppv) => fhh(pv, riid, ppv);

    internal static unsafe int fhv(void* pv, _GUID* riid, void** ppv) => fhh(pv, riid, ppv);

    internal static unsafe int fhx(void* pv, _GUID* riid, void** ppv) => fhh(pv, riid, ppv);

    internal static unsafe int fhz(void* pv, _GUID* riid, void** ppv) => fhh(pv, riid, ppv);

    internal static unsafe int fib(void* pv, _GUID* riid, void** ppv) => fhh(pv, riid, ppv);

    internal static unsafe int fid(void* pv, _GUID* riid, void** ppv) => fhh(pv, riid, ppv);

    /// <summary>
    /// Empties the list: every node but the sentinel head is freed, and the size is 0.
    /// </summary>
    internal static unsafe void epw(std.cx* self)
    {
        std.cx._Node* head = self->_Myhead;
        for (std.cx._Node* node = head->_Next; node != head;)
        {
            std.cx._Node* next = node->_Next;
            delete((void*)node);
            node = next;
        }
        head->_Next = head;
        head->_Prev = head;
        self->_Mysize = 0;
    }

    /// <summary>
    /// CValidAppInfo's destructor: frees the BSTRs it holds.
    /// </summary>
    internal static unsafe void emz(CValidAppInfo* self)
    {
        BstrFree(&self->m_bstrExecutablePath);
        BstrFree(&self->m_bstrName);
    }

    internal static unsafe void eid() => eif(_AtlModule);

    /// <summary>
    /// Terminates the ATL module once: deletes its critical section and clears cbSize.
    /// </summary>
    internal static unsafe void eif(ATL.CAtlModule* self)
    {
        if (self->cbSize == 0) return;
        DeleteCriticalSection(&self->m_csStaticDataInitAndTypeInfo);
        self->cbSize = 0;
    }

    /// <summary>
    /// A plain stand-in for the registrar, which needs the module's registry script: each map
    /// entry is set as a string value under HKEY_CLASSES_ROOT, or deleted when unregistering.
    /// </summary>
    internal static unsafe int eim(ATL.CAtlModule* self, ushort resId, int bRegister, ATL._ATL_REGMAP_ENTRY* pMapEntries)
    {
        ATL.CRegKey classesRoot = new ATL.CRegKey { m_hKey = (HKEY__*)0x80000000 };
        for (ATL._ATL_REGMAP_ENTRY* entry = pMapEntries; entry != null && entry->szKey != null; entry++)
        {
            int error = bRegister != 0 ? SetKeyStringValue(&classesRoot, entry->szKey, entry->szData, 1) : DeleteKeyValue(&classesRoot, entry->szKey);
            if (error != 0) return HResultFromWin32((uint)error);
        }
        return 0;
    }
}
