// The native types that Module1.cs names: value types sized as the module's pointer arithmetic uses them
// on the 32-bit layout; a type the module only points at has no members.
using System.Runtime.InteropServices;

namespace ATL
{
    internal struct CAtlComModule { }
    internal struct IAtlStringMgr { }
    /// <summary>
    /// One 32-bit word. CStringKeyedNode keeps one at +16, and the confirmation dialog and its
    /// tests place them four bytes apart.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct CStringT { }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct CSimpleStringT { }
    [StructLayout(LayoutKind.Sequential, Size = 132)]
    internal struct CW2AEX { }
}

namespace RSTagLib
{
    internal struct CPictureTag { }
    internal struct CTags { }
    internal struct ITagsReader { }
}

namespace SearchMusic
{
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct CDownloadDataHelper { }
}

namespace a
{
    [StructLayout(LayoutKind.Sequential, Size = 2)]
    internal struct cy { }
}

namespace boost
{
    namespace detail
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        internal struct ib { }
        [StructLayout(LayoutKind.Sequential, Size = 24)]
        internal struct ic { }
        internal struct ih { }
        internal struct ii { }
        internal struct ka { }
        internal struct kb { }
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        internal struct kk { }
        internal struct kl { }
        internal struct lj { }
        internal struct ls { }
        internal struct lt { }
        internal struct lu { }
        internal struct lv { }
        [StructLayout(LayoutKind.Sequential, Size = 16)]
        internal struct mo { }
        internal struct mp { }
        [StructLayout(LayoutKind.Sequential, Size = 4)]
        internal struct shared_count { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct QualityFormatPointer { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct gg { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct TrackResultPointer { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct DownloadJobPointer { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct hx { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct hy { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct SearchResultPointer { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ia { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ip { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct iq { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct it { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct iv { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ix { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct SearchInfoPointer { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ko { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct lp { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct lq { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct lr { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct md { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct me { }
}

namespace f
{
    internal struct __clr_placement_new_t { }
}

namespace i
{
    namespace __l2
    {
        internal struct hu { }
    }
}

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct _Fac_node { }
    internal struct _Facet_base { }
    internal struct _Is_slash_oper { }
    internal struct _Lockit { }
    internal struct _Ref_count_base { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct wstring_view { }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct WideStringIterator { }
    internal struct av { }
    /// <summary>
    /// Holds the head node pointer at 0 and the element count at 4. CopyParameterTree copies the
    /// count and swaps both words.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ParameterTree { }
    internal struct ctype { }
    /// <summary>
    /// The characters sit at 0 while the capacity at +20 is below 8; otherwise that word is a heap
    /// pointer. The size is at +16. Assigning 9 characters to an empty string sets capacity 9 | 7 =
    /// 15 and takes 16 chars, which ReleaseString later frees as (15 + 1) * 2 = 32 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct wstring { }
    [StructLayout(LayoutKind.Sequential, Size = 104)]
    internal struct wostringstream { }
    internal struct bn { }
    internal struct bo { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ParameterMap { }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct ErrorEntryVector { }
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct ErrorEntry { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct bs { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct bt { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct bu { }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct ByteVector { }
    internal struct ByteAllocator { }
    internal struct ca { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct WideStringKeyedMap { }
    /// <summary>
    /// Past a wstreambuf's 56 bytes, the word at +60 holds the flag whose lowest bit
    /// DestroyStringStream tests and clears around freeing the write area.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    internal struct wstringbuf { }
    internal struct ErrorEntryAllocator { }
    internal struct wostream { }
    /// <summary>
    /// The ios part, which InsertCharacters reaches through the stream's base table and reads
    /// width, flags, fill and state from.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct wios { }
    [StructLayout(LayoutKind.Sequential, Size = 56)]
    internal struct wstreambuf { }
    /// <summary>
    /// Holds the links at 0 (left), 4 (parent) and 8 (right), the colour at 12, the head flag at
    /// 13, and wstrings at 16 and 40. Since 40 + 24 = 64, this is the size FreeNode frees.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    internal struct ParameterNode { }
    /// <summary>
    /// Has the same two words as ParameterTree. DestroyTree reads the head at 0 and passes the root
    /// from the head's +4 to EraseSubtree.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ParameterTreeValue { }
    /// <summary>
    /// Holds the head at 0, which DestroyTree frees as a 44-byte node after erasing from its +4
    /// root.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct WideStringKeyedTreeValue { }
    internal struct WideStringKeyedNodeAllocator { }
    internal struct ParameterNodeAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 48)]
    internal struct cq { }
    internal struct cr
    {
        internal struct _Bxty { }
    }
    internal struct WideCharAllocator { }
    internal struct cu { }
    internal struct cv
    {
        internal struct _Bxty { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 2)]
    internal struct cw { }
    internal struct streampos { }
    /// <summary>
    /// Holds one wstring at +16, ending at 40, which FreeNode releases. The head's +4 holds the
    /// root, as in ParameterNode.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 44)]
    internal struct WideStringKeyedNode { }
    internal struct df { }
    internal struct dh { }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct dj { }
    internal struct dl { }
    internal struct dq { }
    internal struct dr { }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct ErrorEntryBuffer { }
    [StructLayout(LayoutKind.Sequential, Size = 140)]
    internal struct SuccessSignalHolder { }
    [StructLayout(LayoutKind.Sequential, Size = 148)]
    internal struct ErrorSignalHolder { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ParameterTreeGuard { }
    internal struct fm { }
    internal struct fp { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct gi { }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct QualityFormatVector { }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct go { }
    internal struct gq { }
    internal struct QualityFormatAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct gt { }
    internal struct hg { }
    internal struct hk { }
    internal struct ho { }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct hp { }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct QualityFormatBuffer { }
    internal struct ig { }
    internal struct ios_base { }
    internal struct iu { }
    internal struct iw { }
    internal struct SearchResultList { }
    internal struct jd { }
    internal struct jh { }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct jj { }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct jl { }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct jn { }
    internal struct jp { }
    internal struct jq { }
    internal struct jr { }
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct js { }
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct jt { }
    internal struct ju { }
    internal struct jv { }
    internal struct jw { }
    internal struct jx { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct kw { }
    /// <summary>
    /// Holds a CStringT at +16, which FreeNode destroys before freeing all 28 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    internal struct CStringKeyedNode { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct CStringKeyedTreeValue { }
    internal struct CStringKeyedNodeAllocator { }
    internal struct ld { }
    internal struct CStringKeyedTree { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct CStringKeyedMap { }
    internal struct locale
    {
        internal struct _Locimp { }
        internal struct facet { }
        internal struct id { }
    }
    internal struct mg { }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct mk { }
    internal struct mm { }
}

internal struct AFX_MAINTAIN_STATE2 { }

internal struct AFX_MODULE_STATE { }

// The base map's getter, then the entries.
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct AFX_MSGMAP { }

internal struct CAlternativeQualityFormat { }

// The stand-in's memory archive: its block at 0, the bytes held at +4, the read position at +8; the mode at +24.
[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct CArchive { }

internal struct CButton { }

[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct CCriticalSection { }

internal struct CDataExchange { }

internal struct CDialog { }

internal struct CDialogWithExceptionHandler { }

// Past the controls (+176 to +688): the two static controls' texts, then the tracks (two CStrings
// each, artist and title) from first to last.
[StructLayout(LayoutKind.Explicit, Size = 704)]
internal unsafe struct CDownloadConfirmationDlg
{
    /// <summary>
    /// After InitConfirmationDialog this text shows in the control whose CWnd starts at +176.
    /// </summary>
    [FieldOffset(688)] internal ATL.CStringT firstText;
    /// <summary>
    /// Shown in the control whose CWnd starts at +304.
    /// </summary>
    [FieldOffset(692)] internal ATL.CStringT secondText;
    /// <summary>
    /// Points at the first of the track strings, two per track (artist, then title), so track n's
    /// title is firstTrack[2n + 1].
    /// </summary>
    [FieldOffset(696)] internal ATL.CStringT* firstTrack;
    /// <summary>
    /// Points one past the last string. Two tracks give firstTrack + 4, which the list shows as two
    /// rows.
    /// </summary>
    [FieldOffset(700)] internal ATL.CStringT* lastTrack;
}

internal struct CDownloadPreparator { }

[StructLayout(LayoutKind.Explicit, Size = 28)]
internal struct CDownloadingTrackResult
{
    /// <summary>
    /// Two 8-byte counts sit at +8 and +16; the first 8 bytes hold no named field.
    /// </summary>
    [FieldOffset(8)] internal long received;
    [FieldOffset(16)] internal long total;
    /// <summary>
    /// This 4-byte CString ends the 28-byte struct.
    /// </summary>
    [FieldOffset(24)] internal ATL.CStringT status;
}

internal struct CListCtrl { }

internal struct CMediaFileExtensionCorrector { }

internal struct CNativeSearchOperation { }

internal struct CObject { }

internal struct CPlex { }

internal struct CPrimaryAlternativeQualityFormat { }

internal struct CRuntimeClass { }

[StructLayout(LayoutKind.Explicit, Size = 8)]
internal struct CSearchDownloadJob
{
    [FieldOffset(4)] internal bool started;
}

internal struct CSearchInfo { }

internal struct CSearchMusicNativeFacade { }

// The CCriticalSection it locks at 0, nonzero at +4 while it holds the lock (read by SingleLockUnlock).
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CSingleLock { }

internal struct CStatic { }

internal struct CStringArray { }

internal struct CStringList { }

internal struct CSyncObject { }

internal struct CTrackResult { }

internal struct CWnd { }

[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct EHExceptionRecord { }

internal struct HINSTANCE__ { }

internal struct HWND__ { }

internal struct IAudioCore { }

internal struct INativeToManagedConverter { }

internal struct ITormeraManager { }

internal struct ITrackResult { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PostDllMain { }

internal struct PostRawDllMain { }

internal struct RSConfig { }

[StructLayout(LayoutKind.Sequential, Size = 132)]
internal struct UDEErrorSignal { }

[StructLayout(LayoutKind.Sequential, Size = 108)]
internal struct UDESignal { }

internal struct UDESignalFactory { }

internal struct UDESignalFunctionalityFactory { }

[StructLayout(LayoutKind.Sequential, Size = 124)]
internal struct UDESuccessSignal { }

/// <summary>
/// Two 32-bit pointers, to the exception record and to the context, as in the Win32 struct.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct _EXCEPTION_POINTERS { }

/// <summary>
/// The Win32 GUID layout: a 4-byte field, two 2-byte fields and an 8-byte field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _GUID { }

/// <summary>
/// The size of a Win32 critical section on 32-bit Windows.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct _RTL_CRITICAL_SECTION { }

internal struct __std_exception_data { }

internal struct __std_type_info_data { }

internal struct _s__ThrowInfo { }

/// <summary>
/// One 32-bit word, as are the other handle structs below it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ItemStateHandle { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct TagsCollectionHandle { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct MessageHandle { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ObjectHandle { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct DuplicatesInfoHandle { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct LinkDataHandle { }

internal struct type_info { }

[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct DownloadDataList
{
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct CNode { }
}
