// Stand-in for the types that Windows, ATL and the C++ standard library supply to the native
// module. Each has only the fields that Module1 or a stand-in reads or writes through it, in that
// order; a type that is only pointed at is an empty struct. Names are those the module uses.
using System.Runtime.InteropServices;
using SyraDor;

public unsafe struct _GUID
{
    public uint Data1;
    public ushort Data2;
    public ushort Data3;
    public fixed byte Data4[8];
}

public struct HKEY__
{
}

/// <summary>
/// 24 bytes, as on 64-bit Windows: the variant type first, the value at offset 8.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 24)]
public unsafe struct tagVARIANT
{
    [FieldOffset(0)]
    public ushort vt;
    [FieldOffset(8)]
    public char* bstrVal;
}

public struct tagSAFEARRAY
{
}

/// <summary>
/// 40 bytes, as on 64-bit Windows; here it holds the GCHandle of the lock object.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 40)]
public struct _RTL_CRITICAL_SECTION
{
    public nint LockObject;
}

public struct _SECURITY_ATTRIBUTES
{
}

/// <summary>
/// A _bstr_t holds the address of a block shared between copies: the BSTR and a reference count.
/// </summary>
public struct _bstr_t
{
    public ulong m_Data;

    public unsafe struct Data_t
    {
        public char* m_wstr;
        public uint m_RefCount;
    }
}

public struct IUnknown
{
}

public struct IDispatch
{
}

public struct IWbemClassObject
{
}

public struct IWbemServices
{
}

public struct IWbemObjectSink
{
}

public struct IEnumWbemClassObject
{
}

public struct IRecordInfo
{
}

namespace ATL
{
    public struct CAtlModule
    {
        public uint cbSize;
        public _RTL_CRITICAL_SECTION m_csStaticDataInitAndTypeInfo;
    }

    public struct CComCriticalSection
    {
        public _RTL_CRITICAL_SECTION m_sec;
    }

    public struct CComAutoCriticalSection
    {
        public _RTL_CRITICAL_SECTION m_sec;
    }

    public unsafe struct CComBSTR
    {
        public char* m_str;
    }

    public struct CComObjectRootBase
    {
        public int m_dwRef;
    }

    public struct CComTypeInfoHolder
    {
        public unsafe struct stringdispid
        {
            public char* bstr;
        }
    }

    public struct CComVariant
    {
        public tagVARIANT m_variant;
    }

    public unsafe struct CHandle
    {
        public void* m_h;
    }

    public unsafe struct CRegKey
    {
        public HKEY__* m_hKey;
    }

    public unsafe struct CSecurityDescriptor
    {
        public void* m_pSD;
    }

    public struct _ATL_CATMAP_ENTRY
    {
    }

    public unsafe struct _ATL_INTMAP_ENTRY
    {
        public _GUID* piid;
        public ulong dw;
        public void* pFunc;
    }

    public unsafe struct _ATL_REGMAP_ENTRY
    {
        public char* szKey;
        public char* szData;
    }

    /// <summary>
    /// CString (ct) and its base (ho): one owned, terminated text.
    /// </summary>
    public unsafe struct ct
    {
        public char* m_pszData;
    }

    public unsafe struct ho
    {
        public char* m_pszData;
    }

    // COM pointers: the interface pointer is their one field.
    public struct fh { public long p; }
    public struct hi { public long p; }
    public struct hd { public long p; }
    public struct he { public long p; }
    public struct hf { public long p; }
    public struct hg { public long p; }
    public struct fu { public long p; }
    public struct fx { public long p; }
    public struct gf { public long p; }
    public struct gl { public long p; }
    public struct gv { public long p; }
    public struct ha { public long p; }
    public struct hj { public long p; }
    public unsafe struct hl { public IUnknown* p; }
    public unsafe struct hp { public hq* p; }
    public unsafe struct ia { public IWbemClassObject* p; }
    public unsafe struct ii { public ij* p; }
    public unsafe struct ik { public IWbemServices* p; }
    public unsafe struct im { public io* p; }
    public unsafe struct ip { public IWbemObjectSink* p; }
    public unsafe struct it { public IRecordInfo* p; }
    public unsafe struct iu { public iv* p; }
    public unsafe struct iy { public ISyraDor* p; }
    public unsafe struct jd { public ISyraDor2* p; }
    public unsafe struct ji { public jj* p; }
    public unsafe struct jk { public jl* p; }
    public unsafe struct jn { public IEnumWbemClassObject* p; }

    // Only pointed at.
    public struct hm { }
    public struct hq { }
    public struct ib { }
    public struct ij { }
    public struct il { }
    public struct io { }
    public struct iv { }
    public struct jj { }
    public struct jl { }
    public struct jo { }
    public struct ft { }
    public struct fv { }
    public struct fz { }
    public struct gd { }
    public struct gj { }
    public struct gs { }
    public struct gt { }
    public struct gx { }
    public struct gz { }
    public struct iw { }
    public struct iz { }
    public struct jb { }
}

namespace std
{
    public struct _Container_base_aux
    {
        public long _Myproxy;
    }

    public struct _Iterator_base_aux
    {
        public long _Mycont;
    }

    /// <summary>
    /// A list: its sentinel head node and its size.
    /// </summary>
    public unsafe struct cx
    {
        public _Node* _Myhead;
        public ulong _Mysize;

        public struct _Node
        {
            public _Node* _Next;
            public _Node* _Prev;
        }
    }

    /// <summary>
    /// Containers whose iterators start from a base part: the node and the container.
    /// </summary>
    public struct dc
    {
        public unsafe struct dd
        {
            public void* _Ptr;
            public void* _Mycont;
        }

        public struct df
        {
            public dd _Base;
        }
    }

    public struct dr
    {
        public unsafe struct ds
        {
            public void* _Ptr;
            public void* _Mycont;
        }

        public struct dt
        {
            public ds _Base;
        }
    }

    /// <summary>
    /// Tree iterators (dh const, di not) point at a tree node (fq), which holds its value (fr).
    /// </summary>
    public unsafe struct dh { public fq* _Ptr; }
    public unsafe struct di { public fq* _Ptr; }
    public struct fq { public fr _Myval; }
    public struct fr { }
    public struct fo { }

    /// <summary>
    /// Map nodes whose values own a string: a CString (lg) or a plain text (lh).
    /// </summary>
    public struct lg
    {
        public struct _Node
        {
            public ATL.ct _Myval;
        }
    }

    public struct lh
    {
        public unsafe struct _Node
        {
            public char* _Myval;
        }
    }

    public struct ky { public struct _Node { } }
    public struct li { public struct _Node { } }
    public struct lj { public struct _Node { } }

    // Storage: the first field is the block that FreeStorage frees.
    public unsafe struct lm { public void* _Myfirst; }
    public unsafe struct ln { public void* _Myfirst; }
    public unsafe struct lo { public void* _Myfirst; }
    public unsafe struct lt { public void* _Myfirst; }
    public unsafe struct lu { public void* _Myfirst; }
    public unsafe struct lv { public void* _Myfirst; }
    public unsafe struct lw { public void* _Myfirst; }
    public unsafe struct lx { public void* _Myfirst; }
    public unsafe struct ly { public void* _Myfirst; }
    public unsafe struct lz { public void* _Myfirst; }
    public unsafe struct md { public void* _Myfirst; }
    public unsafe struct mf { public void* _Myfirst; }
    public unsafe struct mg { public void* _Myfirst; }
    public unsafe struct mk { public void* _Myfirst; }
    public unsafe struct mm { public void* _Myfirst; }

    // Allocators and comparers: only pointed at.
    public struct jq { }
    public struct kj { }
    public struct kp { }
    public struct lq { }
    public struct lr { }
    public struct ls { }
    public struct mb { }
    public struct mc { }
    public struct me { }
    public struct mh { }
    public struct mi { }
    public struct mj { }
    public struct ml { }
}
