/*
 * Bridges managed code to native libraries and to native objects laid out with 4-byte pointers,
 * which helpers read and write through fixed byte offsets. After the import declarations come path
 * parsing, tree and list node handling, element allocation that routes blocks of 4096 bytes or
 * more through AllocateAligned, shared-count release, wide-to-multibyte conversion, and GCHandle
 * slots that must be allocated before they are read, set or freed. The rest runs module lifetime:
 * exit-callback lists with encoded begin and end pointers grown under a reference-counted Monitor
 * lock, startup progress flags, once-per-domain unload cleanup, and a crash filter.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using BelsaTra.BaseServices.DebugUtils;
using BelsaTra.BaseServices.log4NetNativeWrapper;
using BelsaTra.BaseServicesNet;
using MediaManager.Tagging;
using TormeraItems;
using ManagedInterfaces;
using TormeraComponents.MM;

internal unsafe partial class Module1
{
    /// <summary>
    /// End of the app-domain exit-callback list, stored in EncodePointer form.
    /// _initatexit_app_domain sets it equal to the begin pointer, so an empty list decodes to begin
    /// == end. FixedAddressValueType keeps this static at one address, so a native pointer taken to
    /// it stays valid.
    /// </summary>
    [FixedAddressValueType] internal static unsafe void** __onexitend_app_domain;
    /// <summary>
    /// Raw GCHandle value for the Monitor lock object, kept as a pointer; null means no lock
    /// exists. GetLockHandle rebuilds the GCHandle from it, and SetLockObject clears it before
    /// storing a new object.
    /// </summary>
    [FixedAddressValueType] internal static unsafe void* lockHandle;
    /// <summary>
    /// Outstanding references to the lock. AddLockReference restarts it at 0 when it has to create
    /// the lock and then adds one. ReleaseLockReference frees the lock handle when the count falls
    /// back to 0.
    /// </summary>
    [FixedAddressValueType] internal static int lockReferenceCount;
    /// <summary>
    /// Capacity of the app-domain exit list, counted in 4-byte entries rather than bytes.
    /// _initatexit_app_domain sets it to 32 to match its 128-byte block, and _atexit_helper raises
    /// it whenever it grows a list.
    /// </summary>
    [FixedAddressValueType] internal static uint __exit_list_size_app_domain;
    /// <summary>
    /// Start of the app-domain exit-callback block, encoded with EncodePointer. It must be decoded
    /// before use and re-encoded after the block moves, as _atexit_helper does with the begin and
    /// end slots it is given.
    /// </summary>
    [FixedAddressValueType] internal static unsafe void** __onexitbegin_app_domain;
    /// <summary>
    /// Startup progress marker; ResetVtablesProgress, like the other Reset methods for their
    /// markers, puts it back to Progress.NotStarted.
    /// </summary>
    [FixedAddressValueType] internal static CrtImplementationDetails.Progress vtablesProgress;
    /// <summary>
    /// Set to 1 through Interlocked.Exchange in OnDomainUnload, so only the first unload
    /// notification runs the domain's exit callbacks. ResetUninitialized returns it to 0.
    /// </summary>
    [FixedAddressValueType] internal static int uninitialized;
    [FixedAddressValueType] internal static CrtImplementationDetails.Progress nativeProgress;
    /// <summary>
    /// Nonzero once per-domain startup is done. OnDomainUnload does nothing while it is 0, so a
    /// domain that never got that far runs no unload callbacks.
    /// </summary>
    [FixedAddressValueType] internal static int perAppDomainInitialized;
    [FixedAddressValueType] internal static CrtImplementationDetails.Progress perProcessProgress;
    /// <summary>
    /// Cleared by ResetInitializedFlag.
    /// </summary>
    [FixedAddressValueType] internal static bool initializedFlag;
    [FixedAddressValueType] internal static CrtImplementationDetails.Progress perAppDomainProgress;

    /// <summary>
    /// Reverses EncodePointer. Exit-list begin and end pointers are stored encoded, so
    /// _atexit_helper decodes both before computing the used size and re-encodes them after each
    /// append.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    public static extern unsafe void* DecodePointer(void* _Ptr);

    /// <summary>
    /// Turns a pointer into its encoded form for storage. The encoded value is meaningful only
    /// after DecodePointer in the same process, which is why the exit-list statics are never
    /// dereferenced directly.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* EncodePointer(void* _Ptr);

    /// <summary>
    /// CallingConvention.ThisCall passes the first pointer parameter as the native object the call
    /// acts on. The same holds for every ThisCall import below, so that first argument must point
    /// at a live object of the named type.
    /// </summary>
    [DllImport("msvcp140.dll", EntryPoint = "GetLocaleIdIndex", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint GetLocaleIdIndex(std.locale.id* id);

    /// <summary>
    /// The U2 return marshaling hands back the native 16-bit character unchanged as a C# char.
    /// </summary>
    [DllImport("msvcp140.dll", EntryPoint = "WidenCharacter", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U2)]
    internal static extern unsafe char WidenCharacter(std.ctype* facet, sbyte value);

    /// <summary>
    /// Declared Cdecl, unlike the ThisCall stream imports around it, so the facet slot and the
    /// locale are both ordinary arguments rather than an object plus an argument.
    /// </summary>
    [DllImport("msvcp140.dll", EntryPoint = "GetCtypeFacet", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint GetCtypeFacet(std.locale.facet** facet, std.locale* locale);

    /// <summary>
    /// U1 marshals the return value as a single byte, so any nonzero byte value reads as true.
    /// </summary>
    [DllImport("msvcp140.dll", EntryPoint = "IsStreamGood", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsStreamGood(std.ios_base* stream);

    [DllImport("msvcp140.dll", EntryPoint = "GetStreamFlags", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetStreamFlags(std.ios_base* stream);

    [DllImport("msvcp140.dll", EntryPoint = "GetStreamWidth", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long GetStreamWidth(std.ios_base* stream);

    /// <summary>
    /// Both the width parameter and the return are 64-bit, so the long values pass to and from
    /// native code without truncation.
    /// </summary>
    [DllImport("msvcp140.dll", EntryPoint = "SetStreamWidth", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long SetStreamWidth(std.ios_base* stream, long width);

    [DllImport("msvcp140.dll", EntryPoint = "GetStreamLocale", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.locale* GetStreamLocale(std.ios_base* stream, std.locale* result);

    [DllImport("msvcp140.dll", EntryPoint = "WriteUnsigned", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.wostream* WriteUnsigned(std.wostream* stream, uint value);

    [DllImport("msvcp140.dll", EntryPoint = "DestroyOutputStreamBase", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyOutputStreamBase(std.wostream* stream);

    [DllImport("msvcp140.dll", EntryPoint = "DestroyIos", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyIos(std.wios* ios);

    [DllImport("msvcp140.dll", EntryPoint = "DestroyStreamBuffer", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyStreamBuffer(std.wstreambuf* buffer);

    /// <summary>
    /// The bool parameter is marshaled as one byte (U1), matching a native one-byte bool instead of
    /// the four-byte Win32 BOOL that default bool marshaling would send.
    /// </summary>
    [DllImport("msvcp140.dll", EntryPoint = "ConstructOutputStream", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.wostream* ConstructOutputStream(std.wostream* stream, std.wstreambuf* buffer, [MarshalAs(UnmanagedType.U1)] bool isStandard, int state);

    [DllImport("msvcp140.dll", EntryPoint = "ConstructIos", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.wios* ConstructIos(std.wios* ios);

    [DllImport("msvcp140.dll", EntryPoint = "GetFillCharacter", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U2)]
    internal static extern unsafe char GetFillCharacter(std.wios* ios);

    [DllImport("msvcp140.dll", EntryPoint = "GetStreamBuffer", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.wstreambuf* GetStreamBuffer(std.wios* ios);

    /// <summary>
    /// Its bool flag is likewise marshaled as a single byte, and the int state is passed through
    /// bit for bit.
    /// </summary>
    [DllImport("msvcp140.dll", EntryPoint = "SetStreamState", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetStreamState(std.wios* ios, int state, [MarshalAs(UnmanagedType.U1)] bool reraise);

    [DllImport("msvcp140.dll", EntryPoint = "GetBufferStart", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetBufferStart(std.wstreambuf* buffer);

    /// <summary>
    /// Takes the three read pointers in begin, next, end order, the same order in which
    /// GetReadBase, GetReadNext and GetReadEnd report them.
    /// </summary>
    [DllImport("msvcp140.dll", EntryPoint = "SetReadPointers", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetReadPointers(std.wstreambuf* buffer, char* begin, char* next, char* end);

    [DllImport("msvcp140.dll", EntryPoint = "GetReadEnd", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetReadEnd(std.wstreambuf* buffer);

    [DllImport("msvcp140.dll", EntryPoint = "SetWritePointers", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetWritePointers(std.wstreambuf* buffer, char* begin, char* next, char* end);

    /// <summary>
    /// PutBackCharacter calls this with -1 to step the read position back one character, and only
    /// after it has checked that the position is above the read base.
    /// </summary>
    [DllImport("msvcp140.dll", EntryPoint = "AdvanceReadPointer", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void AdvanceReadPointer(std.wstreambuf* buffer, int count);

    [DllImport("msvcp140.dll", EntryPoint = "GetWriteBase", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetWriteBase(std.wstreambuf* buffer);

    [DllImport("msvcp140.dll", EntryPoint = "GetWriteNext", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetWriteNext(std.wstreambuf* buffer);

    /// <summary>
    /// PutBackCharacter reads this before moving the position, to check it, and again afterwards to
    /// write the put-back character at the new position.
    /// </summary>
    [DllImport("msvcp140.dll", EntryPoint = "GetReadNext", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetReadNext(std.wstreambuf* buffer);

    [DllImport("msvcp140.dll", EntryPoint = "GetReadBase", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetReadBase(std.wstreambuf* buffer);

    [DllImport("msvcp140.dll", EntryPoint = "FlushOutputStream", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.wostream* FlushOutputStream(std.wostream* stream);

    [DllImport("msvcp140.dll", EntryPoint = "ReleaseOutputStreamLock", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseOutputStreamLock(std.wostream* stream);

    [DllImport("msvcp140.dll", EntryPoint = "GetTiedStream", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.wostream* GetTiedStream(std.wios* ios);

    [DllImport("msvcp140.dll", EntryPoint = "SetWriteRange", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetWriteRange(std.wstreambuf* buffer, char* begin, char* end);

    [DllImport("msvcp140.dll", EntryPoint = "ConstructStreamBuffer", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.wstreambuf* ConstructStreamBuffer(std.wstreambuf* buffer);

    [DllImport("msvcp140.dll", EntryPoint = "GetWriteEnd", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetWriteEnd(std.wstreambuf* buffer);

    /// <summary>
    /// Unlike the char-returning imports, this result arrives as a plain 16-bit ushort without U2
    /// marshaling.
    /// </summary>
    [DllImport("msvcp140.dll", EntryPoint = "PutCharacter", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ushort PutCharacter(std.wstreambuf* buffer, [MarshalAs(UnmanagedType.U2)] char value);

    [DllImport("msvcp140.dll", EntryPoint = "SetFillCharacter", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U2)]
    internal static extern unsafe char SetFillCharacter(std.wios* ios, [MarshalAs(UnmanagedType.U2)] char value);

    [DllImport("msvcp140.dll", EntryPoint = "WriteCharacters", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long WriteCharacters(std.wstreambuf* buffer, char* text, long count);

    /// <summary>
    /// Cdecl and parameterless; the U1 return again reads a single byte.
    /// </summary>
    [DllImport("msvcp140.dll", EntryPoint = "IsUncaughtExceptionActive", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool IsUncaughtExceptionActive();

    [DllImport("msvcp140.dll", EntryPoint = "ResetStreams", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void ResetStreams();

    /// <summary>
    /// The Win32 imports use StdCall, the convention that KERNEL32, USER32 and VERSION exports
    /// follow.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "GetModuleHandleExW", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetModuleHandleExW(uint flags, char* moduleName, HINSTANCE__** module);

    [DllImport("KERNEL32.dll", EntryPoint = "GetModuleFileNameW", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint GetModuleFileNameW(HINSTANCE__* module, char* fileName, uint size);

    [DllImport("VERSION.dll", EntryPoint = "VerQueryValueW", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int VerQueryValueW(void* block, char* subBlock, void** buffer, uint* length);

    [DllImport("VERSION.dll", EntryPoint = "GetFileVersionInfoW", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetFileVersionInfoW(char* fileName, uint handle, uint length, void* data);

    [DllImport("VERSION.dll", EntryPoint = "GetFileVersionInfoSizeW", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint GetFileVersionInfoSizeW(char* fileName, uint* handle);

    [DllImport("VCRUNTIME140.dll", EntryPoint = "__CxxUnregisterExceptionObject", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __CxxUnregisterExceptionObject(void* state, int rethrow);

    [DllImport("VCRUNTIME140.dll", EntryPoint = "__CxxQueryExceptionSize", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();

    [DllImport("VCRUNTIME140.dll", EntryPoint = "__CxxDetectRethrow", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxDetectRethrow(void* exception);

    [DllImport("VCRUNTIME140.dll", EntryPoint = "__CxxRegisterExceptionObject", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxRegisterExceptionObject(void* exception, void* storage);

    [DllImport("VCRUNTIME140.dll", EntryPoint = "__CxxExceptionFilter", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxExceptionFilter(void* exception, void* type, int adjectives, void* buildObject);

    [DllImport("msvcp140.dll", EntryPoint = "ConstructStreamPosition", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.streampos* ConstructStreamPosition(std.streampos* position, long offset);

    /// <summary>
    /// AllocateHeapBuffer uses this for a zero-filled heap block of nLength one-byte elements when
    /// a conversion outgrows the inline buffer.
    /// </summary>
    [DllImport("ucrtbase.dll", EntryPoint = "calloc", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* calloc(uint count, uint size);

    [DllImport("msvcp140.dll", EntryPoint = "GetGlobalLocale", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.locale._Locimp* GetGlobalLocale();

    [DllImport("msvcp140.dll", EntryPoint = "ReleaseLockit", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseLockit(std._Lockit* lockit);

    [DllImport("msvcp140.dll", EntryPoint = "AcquireLockit", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std._Lockit* AcquireLockit(std._Lockit* lockit, int kind);

    /// <summary>
    /// The count is a 32-bit uint, matching the 4-byte size type of this pointer layout.
    /// </summary>
    [DllImport("VCRUNTIME140.dll", EntryPoint = "memmove", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* memmove(void* destination, void* source, uint count);

    [DllImport("msvcp140.dll", EntryPoint = "ThrowLengthError", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ThrowLengthError(sbyte* message);

    [DllImport("ucrtbase.dll", EntryPoint = "new", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* @new(uint size);

    /// <summary>
    /// Called by AllocateAligned when new returns null, and by AdjustAlignedPointer when the saved
    /// raw address does not sit 4 to 35 bytes below the aligned pointer.
    /// </summary>
    [DllImport("ucrtbase.dll", EntryPoint = "_invalid_parameter_noinfo_noreturn", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo_noreturn();

    [DllImport("VCRUNTIME140.dll", EntryPoint = "_CxxThrowException", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _CxxThrowException(void* exception, _s__ThrowInfo* throwInfo);

    /// <summary>
    /// Unlike the imports around it, this names no DLL: MethodImplOptions.Unmanaged marks the body
    /// as native code, and PreserveSig keeps the signature exactly as declared. The same applies to
    /// each later extern that has no DllImport attribute.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DeleteSized(void* pointer, uint size);

    [DllImport("VCRUNTIME140.dll", EntryPoint = "__std_exception_destroy", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_destroy(__std_exception_data* data);

    /// <summary>
    /// Sized delete: callers pass the byte size of the block, 8 for RegisterFacet's list node and 4
    /// for a converter in DisposeConverter and DeleteConverter.
    /// </summary>
    [DllImport("ucrtbase.dll", EntryPoint = "delete", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* pointer, uint size);

    [DllImport("VCRUNTIME140.dll", EntryPoint = "__std_exception_copy", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_copy(__std_exception_data* source, __std_exception_data* destination);

    [DllImport("msvcp140.dll", EntryPoint = "_Xtime_get_ticks", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern long _Xtime_get_ticks();

    [DllImport("mfc140u.dll", EntryPoint = "IsStringEmpty", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsStringEmpty(ATL.CSimpleStringT* text);

    [DllImport("mfc140u.dll", EntryPoint = "GetStringManager", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.IAtlStringMgr* GetStringManager(ATL.CStringT* text);

    [DllImport("mfc140u.dll", EntryPoint = "ConstructString", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CStringT* ConstructString(ATL.CStringT* text, ATL.IAtlStringMgr* manager);

    [DllImport("mfc140u.dll", EntryPoint = "CopyCharactersOverlapped", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void CopyCharactersOverlapped(ATL.CSimpleStringT* text, char* destination, int destinationLength, char* source, int sourceLength);

    [DllImport("mfc140u.dll", EntryPoint = "ConstructDialog", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int ConstructDialog(CDialog* dialog, char* templateName, CWnd* parent);

    [DllImport("mfc140u.dll", EntryPoint = "DialogOnOk", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DialogOnOk(CDialog* dialog);

    [DllImport("USER32.dll", EntryPoint = "MessageBoxW", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int MessageBoxW(HWND__* window, char* text, char* caption, uint type);

    [DllImport("mfc140u.dll", EntryPoint = "SetListItemText", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int SetListItemText(CListCtrl* list, int item, int subItem, char* text);

    [DllImport("mfc140u.dll", EntryPoint = "InsertListItem", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int InsertListItem(CListCtrl* list, uint mask, int item, char* text, uint state, uint stateMask, int image, int parameter);

    [DllImport("mfc140u.dll", EntryPoint = "ConstructString", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CStringT* ConstructString(ATL.CStringT* text, sbyte* source);

    [DllImport("mfc140u.dll", EntryPoint = "ConstructString", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CStringT* ConstructString(ATL.CStringT* text, ATL.CStringT* source);

    [DllImport("mfc140u.dll", EntryPoint = "InsertListColumn", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int InsertListColumn(CListCtrl* list, int column, char* heading, int format, int width, int subItem);

    /// <summary>
    /// ConfirmDownloadDialog sends message 240 through this and compares the int reply with 1.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "SendMessageW", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int SendMessageW(HWND__* window, uint message, uint wParam, int lParam);

    /// <summary>
    /// The config accessors and LowerBoundMatches read native string text through this pointer; new
    /// string(char*) stops at the first zero character.
    /// </summary>
    [DllImport("mfc140u.dll", EntryPoint = "GetStringBuffer", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetStringBuffer(ATL.CSimpleStringT* text);

    [DllImport("mfc140u.dll", EntryPoint = "SetWindowText", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetWindowText(CWnd* window, char* text);

    [DllImport("mfc140u.dll", EntryPoint = "LoadStringResource", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int LoadStringResource(ATL.CStringT* text, uint id);

    [DllImport("mfc140u.dll", EntryPoint = "DialogOnInit", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int DialogOnInit(CDialog* dialog);

    /// <summary>
    /// Called from ExchangeConfirmationDialogData with four control IDs. It is StdCall, not
    /// ThisCall, so the exchange object is an ordinary first argument.
    /// </summary>
    [DllImport("mfc140u.dll", EntryPoint = "DDX_Control", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DDX_Control(CDataExchange* exchange, int id, CWnd* control);

    [DllImport("mfc140u.dll", EntryPoint = "DestroyDialog", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyDialog(CDialog* dialog);

    [DllImport("mfc140u.dll", EntryPoint = "DestroyButton", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyButton(CButton* button);

    [DllImport("mfc140u.dll", EntryPoint = "DestroyListControl", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyListControl(CListCtrl* list);

    [DllImport("mfc140u.dll", EntryPoint = "ConstructWindow", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CWnd* ConstructWindow(CWnd* window);

    [DllImport("mfc140u.dll", EntryPoint = "DestroyWindowObject", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyWindowObject(CWnd* window);

    [DllImport("mfc140u.dll", EntryPoint = "DestroyStaticControl", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyStaticControl(CStatic* control);

    /// <summary>
    /// Unsized overload for the same delete entry point; the other overload also passes the block
    /// size.
    /// </summary>
    [DllImport("ucrtbase.dll", EntryPoint = "delete", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* pointer);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CDialogWithExceptionHandler* ConstructExceptionHandlerDialog(CDialogWithExceptionHandler* dialog, uint templateId, CWnd* parent);

    /// <summary>
    /// GetDialogRuntimeClass returns this result unchanged.
    /// </summary>
    [DllImport("BaseServices.dll", EntryPoint = "GetExceptionHandlerDialogClass", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CRuntimeClass* GetExceptionHandlerDialogClass();

    [DllImport("mfc140u.dll", EntryPoint = "DestroyString", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyString(ATL.CStringT* text);

    [DllImport("mfc140u.dll", EntryPoint = "ConstructString", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CStringT* ConstructString(ATL.CStringT* text);

    [DllImport("mfc140u.dll", EntryPoint = "GetStringLength", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetStringLength(ATL.CSimpleStringT* text);

    [DllImport("mfc140u.dll", EntryPoint = "AssignCString", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CStringT* AssignCString(ATL.CStringT* text, ATL.CStringT* source);

    [DllImport("mfc140u.dll", EntryPoint = "AssignCString", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CStringT* AssignCString(ATL.CStringT* text, char* source);

    [DllImport("mfc140u.dll", EntryPoint = "ConstructString", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CStringT* ConstructString(ATL.CStringT* text, char* source);

    [DllImport("mfc140u.dll", EntryPoint = "ConstructSimpleString", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CSimpleStringT* ConstructSimpleString(ATL.CSimpleStringT* text, ATL.IAtlStringMgr* manager);

    [DllImport("mfc140u.dll", EntryPoint = "AfxGetStringManager", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.IAtlStringMgr* AfxGetStringManager();

    [DllImport("mfc140u.dll", EntryPoint = "DestroySimpleString", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroySimpleString(ATL.CSimpleStringT* text);

    [DllImport("mfc140u.dll", EntryPoint = "FindInString", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FindInString(ATL.CStringT* text, char* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool StringsEqual(ATL.CStringT* left, ATL.CStringT* right);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool StringsEqualPrefix(ATL.CStringT* left, ATL.CStringT* right, int length);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetFileExtension(ATL.CStringT* path, char* extension);

    [DllImport("mfc140u.dll", EntryPoint = "TrimString", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CStringT* TrimString(ATL.CStringT* text);

    [DllImport("VCRUNTIME140.dll", EntryPoint = "__std_type_info_compare", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __std_type_info_compare(__std_type_info_data* left, __std_type_info_data* right);

    [DllImport("ucrtbase.dll", EntryPoint = "_wtof", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double _wtof(char* text);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CStringT* BuildDownloadFileName(CDownloadPreparator* preparator, ATL.CStringT* result, ITrackResult* track);

    /// <summary>
    /// Both flags are marshaled as single bytes. The result is written into the caller-supplied
    /// result slot, whose address is also returned.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe boost.DownloadJobPointer* PrepareDownload(CDownloadPreparator* preparator, boost.DownloadJobPointer* result, ITrackResult* track, [MarshalAs(UnmanagedType.U1)] bool firstFlag, [MarshalAs(UnmanagedType.U1)] bool secondFlag, boost.hx* options, std.hg* listener);

    [DllImport("VCRUNTIME140.dll", EntryPoint = "__RTDynamicCast", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* __RTDynamicCast(void* pointer, int offset, void* sourceType, void* targetType, int isReference);

    [DllImport("mfc140u.dll", EntryPoint = "WindowFromHandle", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CWnd* WindowFromHandle(HWND__* handle);

    [DllImport("mfc140u.dll", EntryPoint = "DestroyModuleStateGuard", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyModuleStateGuard(AFX_MAINTAIN_STATE2* guard);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe AFX_MODULE_STATE* AfxGetStaticModuleState();

    [DllImport("mfc140u.dll", EntryPoint = "ConstructModuleStateGuard", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe AFX_MAINTAIN_STATE2* ConstructModuleStateGuard(AFX_MAINTAIN_STATE2* guard, AFX_MODULE_STATE* state);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyPreparator(CDownloadPreparator* preparator);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void CancelPreparation(CDownloadPreparator* preparator);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CDownloadPreparator* ConstructPreparator(CDownloadPreparator* preparator, boost.hy* owner);

    [DllImport("mfc140u.dll", EntryPoint = "GetStringPointer", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetStringPointer(ATL.CSimpleStringT* text);

    [DllImport("KERNEL32.dll", EntryPoint = "Sleep", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint milliseconds);

    [DllImport("mfc140u.dll", EntryPoint = "SingleLockUnlock", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int SingleLockUnlock(CSingleLock* lockObject);

    [DllImport("mfc140u.dll", EntryPoint = "ConstructSingleLock", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CSingleLock* ConstructSingleLock(CSingleLock* lockObject, CSyncObject* syncObject, int initialLock);

    [DllImport("mfc140u.dll", EntryPoint = "ConstructSyncObject", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CSyncObject* ConstructSyncObject(CSyncObject* syncObject, char* name);

    [DllImport("mfc140u.dll", EntryPoint = "DestroySyncObject", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroySyncObject(CSyncObject* syncObject);

    [DllImport("KERNEL32.dll", EntryPoint = "DeleteCriticalSection", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* section);

    /// <summary>
    /// InitCriticalSection calls this with a spin count of 0 and turns a zero result into an error
    /// code built from GetLastError.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "InitializeCriticalSectionAndSpinCount", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int InitializeCriticalSectionAndSpinCount(_RTL_CRITICAL_SECTION* section, uint spinCount);

    /// <summary>
    /// Read right after the failing call, because later Win32 calls can overwrite the stored value;
    /// ThrowLastError and InitCriticalSection both read it first.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "GetLastError", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern uint GetLastError();

    /// <summary>
    /// ThrowHResult uses this for its one special code and AfxThrowOleException for every other
    /// value.
    /// </summary>
    [DllImport("mfc140u.dll", EntryPoint = "AfxThrowMemoryException", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void AfxThrowMemoryException();

    [DllImport("mfc140u.dll", EntryPoint = "AfxThrowOleException", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void AfxThrowOleException(int hr);

    [DllImport("mfc140u.dll", EntryPoint = "CompareString", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CompareString(ATL.CStringT* text, char* other);

    [DllImport("mfc140u.dll", EntryPoint = "ConstructString", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CStringT* ConstructString(ATL.CStringT* text, sbyte* source, ATL.IAtlStringMgr* manager);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CSearchInfo* ConstructSearchInfo(CSearchInfo* info, ATL.CStringT* query);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SplitString(ATL.CStringT* text, ATL.CStringT* separator, CStringArray* parts);

    [DllImport("mfc140u.dll", EntryPoint = "DestroyStringArray", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyStringArray(CStringArray* array);

    [DllImport("mfc140u.dll", EntryPoint = "ConstructStringArray", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CStringArray* ConstructStringArray(CStringArray* array);

    [DllImport("ucrtbase.dll", EntryPoint = "_wtoi", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int _wtoi(char* text);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroySearchOperation(CNativeSearchOperation* operation);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void CancelSearchOperation(CNativeSearchOperation* operation);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe IRunningOperation.EOperationState GetSearchState(CNativeSearchOperation* operation, ATL.CStringT* message);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void GetSearchResults(CNativeSearchOperation* operation, std.SearchResultList* results);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool StartSearch(CNativeSearchOperation* operation, CSearchMusicNativeFacade* facade, ATL.CStringT* query, uint* count);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CNativeSearchOperation* ConstructSearchOperation(CNativeSearchOperation* operation, boost.SearchInfoPointer* info);

    [DllImport("mfc140u.dll", EntryPoint = "AfxThrowInvalidArgException", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void AfxThrowInvalidArgException();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool FindSearchResult(CSearchMusicNativeFacade* facade, ATL.CStringT* query, boost.SearchResultPointer* result);

    [DllImport("BaseServices.dll", EntryPoint = "RaiseErrorSignal", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void RaiseErrorSignal(UDEErrorSignal* signal);

    [DllImport("BaseServices.dll", EntryPoint = "ReportEvent", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReportEvent(uint eventId, ATL.CStringT* source, [MarshalAs(UnmanagedType.U1)] bool sourceFlag, ATL.CStringT* details, [MarshalAs(UnmanagedType.U1)] bool detailsFlag, ATL.CStringT* firstExtra, ATL.CStringT* secondExtra);

    [DllImport("mfc140u.dll", EntryPoint = "AssignCString", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CStringT* AssignCString(ATL.CStringT* text, sbyte* source);

    [DllImport("KERNEL32.dll", EntryPoint = "DeleteFileW", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int DeleteFileW(char* fileName);

    [DllImport("mfc140u.dll", EntryPoint = "EmptyString", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void EmptyString(ATL.CSimpleStringT* text);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SplitTrackName(ATL.CStringT* text, ATL.CStringT* artist, ATL.CStringT* title, bool* success);

    [DllImport("ucrtbase.dll", EntryPoint = "_wcsdup", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* _wcsdup(char* text);

    [DllImport("BaseServices.dll", EntryPoint = "DestroyScopedTrace", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyScopedTrace(ScopedTrace* trace);

    [DllImport("BaseServices.dll", EntryPoint = "ConstructScopedTrace", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ScopedTrace* ConstructScopedTrace(ScopedTrace* trace, ATL.CStringT* name);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LoadConfiguration(RSConfig* config);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SaveConfiguration(RSConfig* config, [MarshalAs(UnmanagedType.U1)] bool force);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ApplyConfiguration(RSConfig* config);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyConfiguration(RSConfig* config);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseAudioCore(IAudioCore* core);

    [DllImport("ucrtbase.dll", EntryPoint = "free", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void free(void* pointer);

    /// <summary>
    /// Returns the number of bytes actually read. SerializeDownloadData treats any count other than
    /// the one requested as a failed read.
    /// </summary>
    [DllImport("mfc140u.dll", EntryPoint = "ReadArchive", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint ReadArchive(CArchive* archive, void* buffer, uint count);

    /// <summary>
    /// SerializeDownloadData raises it with cause 3 and a null file name after a short read.
    /// </summary>
    [DllImport("mfc140u.dll", EntryPoint = "AfxThrowArchiveException", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void AfxThrowArchiveException(int cause, char* fileName);

    [DllImport("mfc140u.dll", EntryPoint = "WriteArchive", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void WriteArchive(CArchive* archive, void* buffer, uint count);

    [DllImport("mfc140u.dll", EntryPoint = "CreatePlex", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CPlex* CreatePlex(CPlex** head, uint maximum, uint elementSize);

    /// <summary>
    /// RemoveAllDownloadData frees the whole block chain with one call after the element helpers
    /// have been destroyed.
    /// </summary>
    [DllImport("mfc140u.dll", EntryPoint = "FreePlexChain", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreePlexChain(CPlex* plex);

    /// <summary>
    /// AllocateHeapBuffer resizes an existing heap buffer through this and keeps the old pointer
    /// when the result is null.
    /// </summary>
    [DllImport("ucrtbase.dll", EntryPoint = "_recalloc", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _recalloc(void* pointer, uint count, uint size);

    [DllImport("mfc140u.dll", EntryPoint = "ReadArchiveCount", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint ReadArchiveCount(CArchive* archive);

    [DllImport("mfc140u.dll", EntryPoint = "WriteArchiveCount", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void WriteArchiveCount(CArchive* archive, uint count);

    /// <summary>
    /// ConvertWideToMultiByte calls it up to three times: with a guessed buffer size, then with a
    /// null output and zero size to learn the required size, then again with that size.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "WideCharToMultiByte", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int WideCharToMultiByte(uint codePage, uint flags, char* wideText, int wideLength, sbyte* multiByteText, int multiByteLength, sbyte* defaultCharacter, int* usedDefaultCharacter);

    [DllImport("mfc140u.dll", EntryPoint = "DestroyStringList", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyStringList(CStringList* list);

    [DllImport("mfc140u.dll", EntryPoint = "ConstructStringList", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CStringList* ConstructStringList(CStringList* list, int blockSize);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool GetNextTrackResult(CSearchMusicNativeFacade* facade, boost.TrackResultPointer* result);

    [DllImport("RSTagLib.dll", EntryPoint = "GetTrackNumberTag", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool GetTrackNumberTag(RSTagLib.CTags* tags, int* value);

    [DllImport("RSTagLib.dll", EntryPoint = "GetArtistTag", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool GetArtistTag(RSTagLib.CTags* tags, ATL.CStringT* value);

    [DllImport("RSTagLib.dll", EntryPoint = "GetTitleTag", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool GetTitleTag(RSTagLib.CTags* tags, ATL.CStringT* value);

    [DllImport("RSTagLib.dll", EntryPoint = "GetAlbumTag", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool GetAlbumTag(RSTagLib.CTags* tags, ATL.CStringT* value);

    [DllImport("RSTagLib.dll", EntryPoint = "GetGenreTag", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool GetGenreTag(RSTagLib.CTags* tags, ATL.CStringT* value);

    [DllImport("RSTagLib.dll", EntryPoint = "GetPictureMimeType", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CStringT* GetPictureMimeType(RSTagLib.CPictureTag* picture, ATL.CStringT* result);

    [DllImport("RSTagLib.dll", EntryPoint = "GetPictureTag", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool GetPictureTag(RSTagLib.CTags* tags, int index, RSTagLib.CPictureTag* picture);

    [DllImport("RSTagLib.dll", EntryPoint = "DestroyPictureTag", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyPictureTag(RSTagLib.CPictureTag* picture);

    [DllImport("RSTagLib.dll", EntryPoint = "ConstructPictureTag", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe RSTagLib.CPictureTag* ConstructPictureTag(RSTagLib.CPictureTag* picture, [MarshalAs(UnmanagedType.U1)] bool ownsData);

    [DllImport("RSTagLib.dll", EntryPoint = "GetPictureCount", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetPictureCount(RSTagLib.CTags* tags);

    [DllImport("RSTagLib.dll", EntryPoint = "CreateTagsReader", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe RSTagLib.ITagsReader* CreateTagsReader(ATL.CStringT* fileName);

    [DllImport("RSTagLib.dll", EntryPoint = "DestroyTags", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyTags(RSTagLib.CTags* tags);

    [DllImport("RSTagLib.dll", EntryPoint = "ConstructTags", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe RSTagLib.CTags* ConstructTags(RSTagLib.CTags* tags);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetTrackSelected(CTrackResult* track, [MarshalAs(UnmanagedType.U1)] bool value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CSearchMusicNativeFacade* ConstructSearchFacade(CSearchMusicNativeFacade* facade, ITormeraManager* manager);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroySearchFacade(CSearchMusicNativeFacade* facade);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyTrackResult(CTrackResult* track);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CTrackResult* ConstructTrackResult(CTrackResult* track);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ResetTrackResult(CTrackResult* track);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetTrackArtist(CTrackResult* track, ATL.CStringT* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetTrackTitle(CTrackResult* track, ATL.CStringT* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetTrackAlbum(CTrackResult* track, ATL.CStringT* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetTrackGenre(CTrackResult* track, ATL.CStringT* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetTrackUrl(CTrackResult* track, ATL.CStringT* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetTrackSource(CTrackResult* track, ATL.CStringT* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetTrackFormat(CTrackResult* track, ATL.CStringT* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetTrackFileName(CTrackResult* track, ATL.CStringT* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetTrackDuration(CTrackResult* track, int value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetTrackBitrate(CTrackResult* track, int value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetTrackId(CTrackResult* track, ATL.CStringT* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetTrackAvailable(CTrackResult* track, [MarshalAs(UnmanagedType.U1)] bool value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetTrackYear(CTrackResult* track, ATL.CStringT* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetTrackComment(CTrackResult* track, ATL.CStringT* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CTrackResult* ConstructTrackResult(CTrackResult* track, ATL.CStringT* url, uint id, [MarshalAs(UnmanagedType.U1)] bool available);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CAtlComModule* ConstructComModule(ATL.CAtlComModule* module);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyComModule(ATL.CAtlComModule* module);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void TerminateComModule(ATL.CAtlComModule* module);

    [DllImport("KERNEL32.dll", EntryPoint = "OutputDebugStringW", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void OutputDebugStringW(char* text);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CStringT* GetCommonAppDataDir(ATL.CStringT* result);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetAppDir();

    [DllImport("BaseServices.dll", EntryPoint = "DestroyLog", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyLog(Log* log);

    [DllImport("BaseServices.dll", EntryPoint = "ConstructLog", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Log* ConstructLog(Log* log, ATL.CStringT* name);

    /// <summary>
    /// ConstructPostDllMain stores this result as the flag that decides whether InternalDllMain is
    /// called at all.
    /// </summary>
    [DllImport("mfc140u.dll", EntryPoint = "AfxIsModuleDll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int AfxIsModuleDll();

    /// <summary>
    /// Called with reason 1 by ConstructPostDllMain and with reason 0 by DestroyPostDllMain, each
    /// time with a null reserved pointer.
    /// </summary>
    [DllImport("mfc140u.dll", EntryPoint = "InternalDllMain", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int InternalDllMain(HINSTANCE__* instance, uint reason, void* reserved);

    [DllImport("mfc140u.dll", EntryPoint = "AfxGetInstanceHandleHelper", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HINSTANCE__* AfxGetInstanceHandleHelper();

    /// <summary>
    /// Called with a null instance: reason 1 from ConstructPostRawDllMain and AttachRawDllMain, and
    /// reason 0 from DetachRawDllMain at exit.
    /// </summary>
    [DllImport("mfc140u.dll", EntryPoint = "RawDllMain", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int RawDllMain(HINSTANCE__* instance, uint reason, void* reserved);

    [DllImport("VCRUNTIME140.dll", EntryPoint = "__FrameUnwindFilter", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* pointers);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_wait(uint timeout);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_notify();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_unlock();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_lock();

    /// <summary>
    /// TerminateOnCppException writes through the slot returned here, and through the one from
    /// __current_exception, to publish the exception record and its context before calling
    /// terminate.
    /// </summary>
    [DllImport("VCRUNTIME140.dll", EntryPoint = "__current_exception_context", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void** __current_exception_context();

    [DllImport("ucrtbase.dll", EntryPoint = "terminate", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();

    [DllImport("VCRUNTIME140.dll", EntryPoint = "__current_exception", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void** __current_exception();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();

    /// <summary>
    /// RunExitCallbacks calls this only when nativeStartedByModule is set, and then marks native
    /// startup as uninitialized again.
    /// </summary>
    [DllImport("ucrtbase.dll", EntryPoint = "_cexit", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    [DllImport("ucrtbase.dll", EntryPoint = "abort", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void abort();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

    /// <summary>
    /// FilterCrashException passes the exception code and pointers here, does not inspect the
    /// result, and then ends the process.
    /// </summary>
    [DllImport("CrashRpt1403.dll", EntryPoint = "crExceptionFilter", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int crExceptionFilter(uint code, _EXCEPTION_POINTERS* pointers);

    [DllImport("CrashRpt1403.dll", EntryPoint = "crGetLastErrorMsgW", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int crGetLastErrorMsgW(char* buffer, uint size);

    /// <summary>
    /// FilterCrashException ends its own process through this with exit code 1, using the handle
    /// from GetCurrentProcess.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "TerminateProcess", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int TerminateProcess(void* process, uint exitCode);

    [DllImport("KERNEL32.dll", EntryPoint = "GetCurrentProcess", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* GetCurrentProcess();

    /// <summary>
    /// Tests for a drive prefix by reading the first two UTF-16 characters as one little-endian
    /// 32-bit value. The mask clears bit 5 (value 32) of the first character, so both letter cases
    /// compare alike. The unsigned subtraction wraps anything below the constant to a huge value,
    /// so one compare against 26 accepts 26 consecutive first characters while the second must
    /// equal the constant's high half.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasDriveLetterPrefix(char* _First, char* _Last)
    {
        // With fewer than two characters there is no prefix, and the 32-bit load below would read
        // past _Last.
        if (_Last - _First < 2)
        {
            return false;
        }

        // On this little-endian layout the first character lands in the low 16 bits and the second
        // in the high 16 bits.
        uint value = LoadUnaligned(_First);
        return (value & 4294967263U) - 3801153U < 26U;
    }

    /// <summary>
    /// Returns the end of the root-name part of [_First, _Last), or _First when there is none. The
    /// end is two characters past a drive prefix, three past a slash followed by '?' or '.' and a
    /// slash, or a '?' '?' slash pattern. For a path starting with exactly two slashes it is the
    /// first slash after the server name. FindFilenameStart calls this first, so slashes inside a
    /// root name are never taken for separators.
    /// </summary>
    internal static unsafe char* FindRootNameEnd(char* _First, char* _Last)
    {
        long length = _Last - _First;
        // A range of 0 or 1 characters has no room for any root name. The indexing below reaches
        // _First[4] only after the longer length checks.
        if (length < 2)
        {
            return _First;
        }

        if (HasDriveLetterPrefix(_First, _Last))
        {
            return _First + 2;
        }

        // Neither a drive prefix nor a leading separator: the path is relative and has no root
        // name.
        if (_First[0] != '\\' && _First[0] != '/')
        {
            return _First;
        }

        // The fourth character must be a separator followed by a non-separator, or be the last
        // one. For example "\\?\C:\x" (length 8) has '\' at index 3 and 'C' at index 4 and passes,
        // while "\\?\\x" fails on index 4.
        if (length >= 4 && (_First[3] == '\\' || _First[3] == '/') &&
            (length == 4 || _First[4] != '\\' && _First[4] != '/'))
        {
            // Accepts either slash form in the second position followed by '?' or '.', or the
            // two-question-mark form; returning _First + 3 leaves the separator at index 3 outside
            // the root name.
            bool secondIsSlash = _First[1] == '\\' || _First[1] == '/';
            if (secondIsSlash && (_First[2] == '?' || _First[2] == '.') || _First[1] == '?' && _First[2] == '?')
            {
                return _First + 3;
            }
        }

        // Exactly two leading separators followed by a non-separator start a server-style name;
        // the search for its end begins at index 3, because index 2 is already known not to be a
        // slash.
        if (length >= 3 && (_First[1] == '\\' || _First[1] == '/') && _First[2] != '\\' && _First[2] != '/')
        {
            // For "\\srv\share" the first slash at or after index 3 is at index 5, so the root
            // name is "\\srv" and "\share" follows.
            return FindFirstSlash(_First + 3, _Last, _Is_slash);
        }

        // Reached for a single leading separator, three or more separators, or exactly two with
        // nothing after them: none of these has a root name.
        return _First;
    }

    /// <summary>
    /// Returns the start of the last path component. For "C:\dir\file" that is "file"; for "C:\" it
    /// is _Last, an empty filename; for "C:file" it is _First + 2. The backwards walk never crosses
    /// the root name or the separators after it, so a root-only path yields an empty filename.
    /// </summary>
    internal static unsafe char* FindFilenameStart(char* _First, char* _Last)
    {
        char* relativeStart = SkipSlashes(FindRootNameEnd(_First, _Last), _Last, _Is_slash);
        while (relativeStart != _Last)
        {
            // _Last[-1] is the character just before the current end; the loop stops when that
            // character is a separator, leaving _Last at the filename start.
            char previous = _Last[-1];
            if (previous == '\\' || previous == '/')
            {
                break;
            }

            _Last = _Last - 1;
        }

        return _Last;
    }

    /// <summary>
    /// The byte at offset 104 serves as the signal's active flag. ResetSignalActive clears the same
    /// byte, so both methods must keep the same offset.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSignalActive(UDESignal* self)
    {
        return *((byte*)self + 104) != 0;
    }

    /// <summary>
    /// Both teardown calls act on the part at offset 80: the string-stream part goes first and the
    /// wios base last, the usual order of tearing down the derived part before its base.
    /// </summary>
    internal static unsafe void DestroyOutputStream(std.wostringstream* self)
    {
        DestroyStringStream((std.wostringstream*)((byte*)self + 80));
        DestroyIos((std.wios*)((byte*)self + 80));
    }

    /// <summary>
    /// Stores the value as a 32-bit field at offset 20. The uint is written bit for bit through an
    /// int pointer, so values above int.MaxValue keep their bit pattern.
    /// </summary>
    internal static unsafe void SetAreaDetail(UDESignal* self, uint _area_detail)
    {
        *(int*)((byte*)self + 20) = (int)_area_detail;
    }

    /// <summary>
    /// Clears the flag byte at offset 104 that IsSignalActive reads.
    /// </summary>
    internal static unsafe void ResetSignalActive(UDESignal* self)
    {
        *(sbyte*)((byte*)self + 104) = 0;
    }

    /// <summary>
    /// Passes the same address on to FreeList under the other pointer type; no offset is applied.
    /// </summary>
    internal static unsafe void DestroyContainer(std.bn* self)
    {
        FreeList((std.ca*)self);
    }

    /// <summary>
    /// The map address serves as both the tree value and the node allocator, so DestroyTree
    /// receives the same pointer twice.
    /// </summary>
    internal static unsafe void DestroyContainer(std.ParameterMap* self)
    {
        DestroyTree((std.ParameterTreeValue*)self, (std.ParameterNodeAllocator*)self);
    }

    internal static unsafe void DestroySuccessSignal(UDESuccessSignal* self)
    {
        // The parameter tree at offset 8 is destroyed before the base signal at offset 16.
        std.ParameterMap* parameters = (std.ParameterMap*)((byte*)self + 8);
        DestroyTree((std.ParameterTreeValue*)parameters, (std.ParameterNodeAllocator*)parameters);
        DestroySignal((UDESignal*)((byte*)self + 16));
    }

    /// <summary>
    /// Empties the parameter tree at offset 8 but leaves the signal itself intact.
    /// ClearParameterTree keeps the head node, so the tree can be filled again at once.
    /// </summary>
    internal static unsafe void ClearParameters(UDESuccessSignal* self)
    {
        ClearParameterTree((std.ParameterTree*)((byte*)self + 8));
    }

    /// <summary>
    /// Destroys the error-entry vector at offset 8 before the base signal at offset 24, the same
    /// member-first order DestroySuccessSignal uses.
    /// </summary>
    internal static unsafe void DestroyErrorSignal(UDEErrorSignal* self)
    {
        DestroyErrorEntries((std.ErrorEntryVector*)((byte*)self + 8));
        DestroySignal((UDESignal*)((byte*)self + 24));
    }

    /// <summary>
    /// Forwards unchanged to RecordErrorMessage.
    /// </summary>
    internal static unsafe void SetErrorMessage(UDEErrorSignal* self, std.wstring* msg, std.ParameterMap* @params)
    {
        RecordErrorMessage(self, msg, @params);
    }

    /// <summary>
    /// Removes every entry from the vector at offset 8; ClearErrorEntries keeps the allocated
    /// storage for reuse.
    /// </summary>
    internal static unsafe void ClearErrors(UDEErrorSignal* self)
    {
        ClearErrorEntries((std.ErrorEntryVector*)((byte*)self + 8));
    }

    /// <summary>
    /// Compares the vector's first and last pointers, at offsets 8 and 12 of the signal, as 32-bit
    /// values; they are equal exactly when no entry is stored.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasErrorEntries(UDEErrorSignal* self)
    {
        byte* entries = (byte*)self + 8;
        return *(int*)entries != *(int*)(entries + 4);
    }

    /// <summary>
    /// Appends one entry, choosing the path by capacity. While the last pointer at offset 4 differs
    /// from the capacity end at offset 8 there is room, and the entry is built in place. Otherwise
    /// the reallocating path gets the current last pointer as its insert position.
    /// </summary>
    internal static unsafe std.ErrorEntry* AppendErrorEntry(std.ErrorEntryVector* self, std.wstring* message, std.ParameterMap* parameters)
    {
        std.ErrorEntry** last = (std.ErrorEntry**)((byte*)self + 4);
        if (*last != *(std.ErrorEntry**)((byte*)self + 8))
        {
            return AppendErrorEntryWithCapacity(self, message, parameters);
        }

        return AppendErrorEntryReallocating(self, *last, message, parameters);
    }

    /// <summary>
    /// Tears down the factory by passing the same address on as the base factory type.
    /// </summary>
    internal static unsafe void DestroyFunctionalityFactory(UDESignalFunctionalityFactory* self)
    {
        DestroySignalFactory((UDESignalFactory*)self);
    }

    internal static unsafe void DestroyContainer(std.ByteVector* self)
    {
        FreeVector(self);
    }

    /// <summary>
    /// The control-block pointer is the 32-bit word at offset 4. A zero word means the pointer is
    /// empty, so there is no count to release.
    /// </summary>
    internal static unsafe void ReleaseSharedReference(std.bu* self)
    {
        if (*(int*)((byte*)self + 4) != 0)
        {
            ReleaseStdCount(*(int*)((byte*)self + 4));
        }
    }

    /// <summary>
    /// Same release rule as the overload above: a nonzero word at offset 4 is handed to
    /// ReleaseStdCount.
    /// </summary>
    internal static unsafe void ReleaseSharedReference(std.bt* self)
    {
        if (*(int*)((byte*)self + 4) != 0)
        {
            ReleaseStdCount(*(int*)((byte*)self + 4));
        }
    }

    /// <summary>
    /// Same release rule again, for this third pointer type.
    /// </summary>
    internal static unsafe void ReleaseSharedReference(std.bs* self)
    {
        if (*(int*)((byte*)self + 4) != 0)
        {
            ReleaseStdCount(*(int*)((byte*)self + 4));
        }
    }

    internal static unsafe void DestroyContainer(std.ca* self)
    {
        FreeList(self);
    }

    internal static unsafe void DestroyContainer(std.WideStringKeyedMap* self)
    {
        DestroyTree((std.WideStringKeyedTreeValue*)self, (std.WideStringKeyedNodeAllocator*)self);
    }

    /// <summary>
    /// Steps the read position back one character so it can be read again. It requires a non-null
    /// position above the read base, and then one of: _Meta is 65535, _Meta equals the character
    /// just before the position, or bit value 2 of the int at offset 60 is clear. For example, with
    /// "ab" and the position at 'b', putting back 'a' matches and returns 'a'; putting back 'x'
    /// while that bit is set changes nothing and returns 65535.
    /// </summary>
    internal static unsafe ushort PutBackCharacter(std.wstringbuf* self, ushort _Meta)
    {
        char* next = GetReadNext((std.wstreambuf*)self);
        if (next != null && (nuint)next > (nuint)GetReadBase((std.wstreambuf*)self))
        {
            // The last test allows overwriting the previous character only while bit value 2 at
            // offset 60 is clear; a matching character or 65535 needs no overwrite.
            if (_Meta == 65535 || (char)_Meta == next[-1] || (*(int*)((byte*)self + 60) & 2) == 0)
            {
                AdvanceReadPointer((std.wstreambuf*)self, -1);
                // A put-back of 65535 only moves the position back; any other value is also
                // written into the character now at the position.
                if (_Meta != 65535)
                {
                    *(ushort*)GetReadNext((std.wstreambuf*)self) = _Meta;
                }

                // On success 65535 is reported as 0, so the failure value 65535 is returned only
                // when nothing was put back.
                return _Meta != 65535 ? _Meta : (ushort)0;
            }
        }

        return 65535;
    }

    /// <summary>
    /// Destroys each 32-byte entry from first up to last, then sets last back to first. The storage
    /// and its capacity end are kept, so later appends can reuse them.
    /// </summary>
    internal static unsafe void ClearErrorEntries(std.ErrorEntryVector* self)
    {
        std.ErrorEntry** first = (std.ErrorEntry**)self;
        std.ErrorEntry** last = (std.ErrorEntry**)((byte*)self + 4);
        std.ErrorEntry* end = *last;
        for (std.ErrorEntry* entry = *first; entry != end; entry = (std.ErrorEntry*)((byte*)entry + 32))
        {
            DestroyErrorEntry(entry, 0U);
        }

        *last = *first;
    }

    /// <summary>
    /// Frees every node reachable from the root, read from the head's offset-4 link, and restores
    /// the empty state. The head's links at offsets 0, 4 and 8 all point back at the head, and the
    /// size at offset 4 of the tree becomes 0.
    /// </summary>
    internal static unsafe void ClearParameterTree(std.ParameterTree* self)
    {
        std.ParameterTreeValue* tree = (std.ParameterTreeValue*)self;
        std.ParameterNode* head = *(std.ParameterNode**)tree;
        std.ParameterNode* node = *(std.ParameterNode**)((byte*)head + 4);
        // Same walk as EraseSubtree: recurse through the offset-8 link, then step along the
        // offset-0 link. A nonzero byte at offset 13 marks the head node and ends the loop.
        while (*(sbyte*)((byte*)node + 13) == 0)
        {
            EraseSubtree(tree, (std.ParameterNodeAllocator*)self, *(std.ParameterNode**)((byte*)node + 8));
            std.ParameterNode* erased = node;
            node = *(std.ParameterNode**)node;
            // The node is freed only after its offset-0 link has been read, since that link is the
            // next node to visit.
            FreeNode((std.ParameterNodeAllocator*)self, erased);
        }

        *(std.ParameterNode**)((byte*)head + 4) = head;
        *(std.ParameterNode**)head = head;
        *(std.ParameterNode**)((byte*)head + 8) = head;
        *(int*)((byte*)tree + 4) = 0;
    }

    internal static unsafe void DestroyContainer(std.bo* self)
    {
        FreeVector(self);
    }

    /// <summary>
    /// Computes the end of the string data into result. A capacity of 8 or more (offset 20) means
    /// the first word holds a heap pointer; below that the characters sit inline at self. The size
    /// at offset 16 is then added, so a 3-character inline string yields self plus 6 bytes.
    /// </summary>
    internal static unsafe std.WideStringIterator* GetStringEnd(std.wstring* self, std.WideStringIterator* result)
    {
        char* data = (char*)self;
        if (8U <= *(uint*)((byte*)self + 20))
        {
            data = *(char**)self;
        }

        *(char**)result = data + *(int*)((byte*)self + 16);
        return result;
    }

    /// <summary>
    /// Destroys each 32-byte entry in [_First, _Last) without changing the vector's own pointers;
    /// the caller must adjust those.
    /// </summary>
    internal static unsafe void DestroyRange(std.ErrorEntryVector* self, std.ErrorEntry* _First, std.ErrorEntry* _Last)
    {
        for (std.ErrorEntry* entry = _First; entry != _Last; entry = (std.ErrorEntry*)((byte*)entry + 32))
        {
            DestroyErrorEntry(entry, 0U);
        }
    }

    /// <summary>
    /// The allocator shares its address with the tree, so the tree pointer is returned as the
    /// allocator.
    /// </summary>
    internal static unsafe std.ParameterNodeAllocator* GetParameterAllocator(std.ParameterTree* self)
    {
        return (std.ParameterNodeAllocator*)self;
    }

    /// <summary>
    /// Picks _Right's data pointer by the same capacity-8 rule as GetStringEnd and copies exactly
    /// size characters from it into self.
    /// </summary>
    internal static unsafe void AssignString(std.wstring* self, std.wstring* _Right, std.av __unnamed001)
    {
        uint size = *(uint*)((byte*)_Right + 16);
        char* data = (char*)_Right;
        if (8U <= *(uint*)((byte*)_Right + 20))
        {
            data = *(char**)_Right;
        }

        AssignCharacters(self, data, size);
    }

    /// <summary>
    /// Maps the mode bits onto a second flag set: bit 1 clear adds 4, bit 2 clear adds 2, bit 8
    /// adds 8 and bit 4 adds 16. For example mode 3 gives 0, mode 8 gives 4 | 2 | 8 = 14, and mode
    /// 5 gives 2 | 16 = 18.
    /// </summary>
    internal static int TranslateOpenMode(int _Mode)
    {
        int flags = 0;
        if ((_Mode & 1) == 0)
        {
            flags = flags | 4;
        }

        if ((_Mode & 2) == 0)
        {
            flags = flags | 2;
        }

        if ((_Mode & 8) != 0)
        {
            flags = flags | 8;
        }

        if ((_Mode & 4) != 0)
        {
            flags = flags | 16;
        }

        return flags;
    }

    /// <summary>
    /// Allocates storage for _Count 48-byte elements. Blocks of 4096 bytes or more go through
    /// AllocateAligned, smaller ones straight to new, and a count of 0 returns null without
    /// allocating.
    /// </summary>
    internal static unsafe std.cq* AllocateElements(std.cu* self, uint _Count)
    {
        // 89478485 is the largest count whose byte size fits in 32 bits (89478485 × 48 =
        // 4294967280), so the multiplication below cannot wrap.
        if (_Count > 89478485U)
        {
            ThrowCountTooLarge();
        }

        uint bytes = _Count * 48U;
        void* memory;
        // At 4096 bytes and above the block gets the 32-byte alignment and saved raw address that
        // AllocateAligned provides, so it must later be released through the matching adjustment.
        if (bytes >= 4096U)
        {
            memory = AllocateAligned(bytes);
        }
        else if (bytes != 0U)
        {
            memory = @new(bytes);
        }
        else
        {
            memory = null;
        }

        return (std.cq*)memory;
    }

    /// <summary>
    /// Returns the first backslash or forward slash in the range, or _Last when there is none; both
    /// separator characters are tested directly.
    /// </summary>
    internal static unsafe char* FindFirstSlash(char* _First, char* _Last, std._Is_slash_oper _Pred)
    {
        char* current = _First;
        while (current != _Last)
        {
            if (*current == '\\' || *current == '/')
            {
                break;
            }

            current = current + 1;
        }

        return current;
    }

    /// <summary>
    /// Returns the first character in the range that is not a separator, or _Last when the range
    /// holds only separators.
    /// </summary>
    internal static unsafe char* SkipSlashes(char* _First, char* _Last, std._Is_slash_oper _Pred)
    {
        char* current = _First;
        while (current != _Last)
        {
            if (*current != '\\' && *current != '/')
            {
                break;
            }

            current = current + 1;
        }

        return current;
    }

    /// <summary>
    /// Writes exactly size characters from the string's inline or heap data, chosen by the
    /// capacity-8 rule, so embedded zero characters are written too.
    /// </summary>
    internal static unsafe std.wostream* WriteStringToStream(std.wostream* _Ostr, std.wstring* _Str)
    {
        uint size = *(uint*)((byte*)_Str + 16);
        char* data = (char*)_Str;
        if (8U <= *(uint*)((byte*)_Str + 20))
        {
            data = *(char**)_Str;
        }

        return InsertCharacters(_Ostr, data, size);
    }

    /// <summary>
    /// Stores the character in the first 16 bits of self and returns self for chaining.
    /// </summary>
    internal static unsafe std.cw* AssignCharacter(std.cw* self, [MarshalAs(UnmanagedType.U2)] char _Ch)
    {
        *(char*)self = _Ch;
        return self;
    }

    /// <summary>
    /// Frees a subtree without rebalancing. Recursion follows the offset-8 link and the loop
    /// follows the offset-0 link, so the recursion depth depends only on chains of offset-8 links.
    /// A nonzero byte at offset 13 marks the head sentinel that ends both.
    /// </summary>
    internal static unsafe void EraseSubtree(std.ParameterTreeValue* self, std.ParameterNodeAllocator* _Al, std.ParameterNode* _Rootnode)
    {
        while (*(sbyte*)((byte*)_Rootnode + 13) == 0)
        {
            EraseSubtree(self, _Al, *(std.ParameterNode**)((byte*)_Rootnode + 8));
            std.ParameterNode* erased = _Rootnode;
            _Rootnode = *(std.ParameterNode**)_Rootnode;
            // The node is freed only after its offset-0 link has been read, so the walk never
            // touches freed memory.
            FreeNode(_Al, erased);
        }
    }

    /// <summary>
    /// Builds the sentinel head for an empty tree in a 44-byte node. All three links point at the
    /// node itself and bytes 12 and 13 are set to 1; the nonzero byte 13 is what the erase loops
    /// stop on.
    /// </summary>
    internal static unsafe std.WideStringKeyedNode* CreateHeadNode(std.WideStringKeyedNodeAllocator* _Al)
    {
        std.WideStringKeyedNode* head = AllocateElements(_Al, 1U);
        *(std.WideStringKeyedNode**)head = head;
        *(std.WideStringKeyedNode**)((byte*)head + 4) = head;
        *(std.WideStringKeyedNode**)((byte*)head + 8) = head;
        *((sbyte*)head + 12) = 1;
        *((sbyte*)head + 13) = 1;
        return head;
    }

    /// <summary>
    /// Same sentinel construction for the 64-byte parameter node; ClearParameterTree restores the
    /// same self-linked state when it empties a tree.
    /// </summary>
    internal static unsafe std.ParameterNode* CreateHeadNode(std.ParameterNodeAllocator* _Al)
    {
        std.ParameterNode* head = AllocateElements(_Al, 1U);
        *(std.ParameterNode**)head = head;
        *(std.ParameterNode**)((byte*)head + 4) = head;
        *(std.ParameterNode**)((byte*)head + 8) = head;
        *((sbyte*)head + 12) = 1;
        *((sbyte*)head + 13) = 1;
        return head;
    }

    /// <summary>
    /// A zero first word means nothing was allocated, so FreeVector is called only for a nonzero
    /// word.
    /// </summary>
    internal static unsafe void DestroyContainer(std.dj* self)
    {
        if (*(int*)self != 0)
        {
            FreeVector(*(int*)self);
        }
    }

    /// <summary>
    /// Links the pending node held at offset 4 of self in front of _Insert_before: the new node's
    /// offset-0 link gets the following node and its offset-4 link the preceding one. The pending
    /// slot is then cleared, so the node now belongs to the list. The neighbours are updated only
    /// after the new node points at both.
    /// </summary>
    internal static unsafe std.cq* InsertNode(std.dl* self, std.cq* _Insert_before)
    {
        std.cq* previous = *(std.cq**)((byte*)_Insert_before + 4);
        std.cq* node = *(std.cq**)((byte*)self + 4);
        *(std.cq**)node = _Insert_before;
        *(std.cq**)((byte*)node + 4) = previous;
        *(std.cq**)((byte*)self + 4) = null;
        *(std.cq**)((byte*)_Insert_before + 4) = node;
        *(std.cq**)previous = node;
        return node;
    }

    /// <summary>
    /// Allocates storage for 44-byte nodes. 97612893 × 44 = 4294967292 is the largest product below
    /// 2^32, so the limit keeps the multiplication from wrapping.
    /// </summary>
    internal static unsafe std.WideStringKeyedNode* AllocateElements(std.WideStringKeyedNodeAllocator* self, uint _Count)
    {
        if (_Count > 97612893U)
        {
            ThrowCountTooLarge();
        }

        uint bytes = _Count * 44U;
        void* memory;
        if (bytes >= 4096U)
        {
            memory = AllocateAligned(bytes);
        }
        else if (bytes != 0U)
        {
            memory = @new(bytes);
        }
        else
        {
            memory = null;
        }

        return (std.WideStringKeyedNode*)memory;
    }

    /// <summary>
    /// Allocates storage for 32-byte entries. 134217727 × 32 = 4294967264, the largest such product
    /// that still fits in 32 bits.
    /// </summary>
    internal static unsafe std.ErrorEntry* AllocateElements(std.ErrorEntryAllocator* self, uint _Count)
    {
        if (_Count > 134217727U)
        {
            ThrowCountTooLarge();
        }

        uint bytes = _Count * 32U;
        void* memory;
        if (bytes >= 4096U)
        {
            memory = AllocateAligned(bytes);
        }
        else if (bytes != 0U)
        {
            memory = @new(bytes);
        }
        else
        {
            memory = null;
        }

        return (std.ErrorEntry*)memory;
    }

    /// <summary>
    /// Copies _Right's tree into self and returns self, so assignments can chain.
    /// </summary>
    internal static unsafe std.ParameterMap* AssignParameters(std.ParameterMap* self, std.ParameterMap* _Right)
    {
        CopyParameterTree((std.ParameterTree*)self, (std.ParameterTree*)_Right);
        return self;
    }

    /// <summary>
    /// Allocates storage for 64-byte parameter nodes. 67108863 × 64 = 4294967232 keeps the byte
    /// count within 32 bits.
    /// </summary>
    internal static unsafe std.ParameterNode* AllocateElements(std.ParameterNodeAllocator* self, uint _Count)
    {
        if (_Count > 67108863U)
        {
            ThrowCountTooLarge();
        }

        uint bytes = _Count * 64U;
        void* memory;
        if (bytes >= 4096U)
        {
            memory = AllocateAligned(bytes);
        }
        else if (bytes != 0U)
        {
            memory = @new(bytes);
        }
        else
        {
            memory = null;
        }

        return (std.ParameterNode*)memory;
    }

    internal static unsafe void DestroyContainer(std.dq* self)
    {
        FreeVector((std.df*)self);
    }

    internal static unsafe void DestroyContainer(std.dr* self)
    {
        FreeVector((std.dh*)self);
    }

    /// <summary>
    /// Points first and last at the new block and end at block plus _Newcapacity, leaving an empty
    /// vector with room for that many bytes. The size thresholds match AllocateElements. The
    /// previous pointers are overwritten here without being freed.
    /// </summary>
    internal static unsafe void AllocateByteBuffer(std.ByteVector* self, uint _Newcapacity)
    {
        void* memory;
        if (_Newcapacity >= 4096U)
        {
            memory = AllocateAligned(_Newcapacity);
        }
        else if (_Newcapacity != 0U)
        {
            memory = @new(_Newcapacity);
        }
        else
        {
            memory = null;
        }

        sbyte* buffer = (sbyte*)memory;
        *(sbyte**)self = buffer;
        *(sbyte**)((byte*)self + 4) = buffer;
        *(sbyte**)((byte*)self + 8) = buffer + _Newcapacity;
    }

    /// <summary>
    /// Exchanges only the head pointer at offset 0 and the size at offset 4. The nodes stay where
    /// they are, so the swap costs the same for trees of any size.
    /// </summary>
    internal static unsafe void SwapParameterTrees(std.ParameterTree* self, std.ParameterTree* _Right)
    {
        std.ParameterTreeValue* left = (std.ParameterTreeValue*)self;
        std.ParameterTreeValue* right = (std.ParameterTreeValue*)_Right;
        std.ParameterNode* head = *(std.ParameterNode**)left;
        *(std.ParameterNode**)left = *(std.ParameterNode**)right;
        *(std.ParameterNode**)right = head;
        uint* rightSize = (uint*)((byte*)right + 4);
        uint* leftSize = (uint*)((byte*)left + 4);
        uint size = *leftSize;
        *leftSize = *rightSize;
        *rightSize = size;
    }

    /// <summary>
    /// Copies the data word and the length word from _Source and returns self; the characters
    /// themselves are not copied.
    /// </summary>
    internal static unsafe std.wstring_view* CopyStringView(std.wstring_view* self, std.wstring_view* _Source)
    {
        uint size = *(uint*)((byte*)_Source + 4);
        int data = *(int*)_Source;
        *(int*)self = data;
        *(int*)((byte*)self + 4) = (int)size;
        return self;
    }

    /// <summary>
    /// Stores _Source and counts 2-byte units up to the first zero. For "ab" followed by a zero the
    /// scan ends 4 bytes past the start, and 4 &gt;&gt; 1 gives length 2. _Source must be
    /// zero-terminated.
    /// </summary>
    internal static unsafe std.wstring_view* InitStringView(std.wstring_view* self, a.cy* _Source)
    {
        *(a.cy**)self = _Source;
        a.cy* end = _Source;
        while (*(short*)end != 0)
        {
            end = (a.cy*)((byte*)end + 2);
        }

        uint length = (uint)(((byte*)end - (byte*)_Source) >> 1);
        *(int*)((byte*)self + 4) = (int)length;
        return self;
    }

    /// <summary>
    /// Same offset-8 recursion and offset-0 loop as the parameter-tree version, for
    /// wide-string-keyed nodes.
    /// </summary>
    internal static unsafe void EraseSubtree(std.WideStringKeyedTreeValue* self, std.WideStringKeyedNodeAllocator* _Al, std.WideStringKeyedNode* _Rootnode)
    {
        while (*(sbyte*)((byte*)_Rootnode + 13) == 0)
        {
            EraseSubtree(self, _Al, *(std.WideStringKeyedNode**)((byte*)_Rootnode + 8));
            std.WideStringKeyedNode* erased = _Rootnode;
            _Rootnode = *(std.WideStringKeyedNode**)_Rootnode;
            FreeNode(_Al, erased);
        }
    }

    /// <summary>
    /// Zero-fills _Count bytes starting at _First and returns the position just past them.
    /// </summary>
    internal static unsafe sbyte* ConstructBytes(sbyte* _First, uint _Count, std.ByteAllocator* _Al)
    {
        ZeroBytes(_First, _First + _Count);
        return _First + _Count;
    }

    /// <summary>
    /// Destroys every 32-byte entry between the buffer's first and last pointers; the buffer's own
    /// pointers are left as they are.
    /// </summary>
    internal static unsafe void DestroyBuffer(std.ErrorEntryBuffer* self)
    {
        std.ErrorEntry* end = *(std.ErrorEntry**)((byte*)self + 4);
        for (std.ErrorEntry* entry = *(std.ErrorEntry**)self; entry != end; entry = (std.ErrorEntry*)((byte*)entry + 32))
        {
            DestroyErrorEntry(entry, 0U);
        }
    }

    /// <summary>
    /// The success signal sits 16 bytes into the holder; only that object is torn down.
    /// </summary>
    internal static unsafe void DestroySignalHolder(std.SuccessSignalHolder* self)
    {
        DestroySuccessSignal((UDESuccessSignal*)((byte*)self + 16));
    }

    /// <summary>
    /// The error signal likewise sits 16 bytes into its holder.
    /// </summary>
    internal static unsafe void DestroySignalHolder(std.ErrorSignalHolder* self)
    {
        DestroyErrorSignal((UDEErrorSignal*)((byte*)self + 16));
    }

    /// <summary>
    /// Copies the entry into the slot at the current end, the word at offset 4, and only then
    /// advances end by one 32-byte element, so a copy that throws leaves end unchanged.
    /// </summary>
    internal static unsafe void EmplaceErrorEntry(std.ErrorEntryBuffer* self, std.ErrorEntry* entry)
    {
        ConstructErrorEntryCopy(*(int*)((byte*)self + 4), entry);
        *(int*)((byte*)self + 4) = *(int*)((byte*)self + 4) + 32;
    }

    /// <summary>
    /// True only when CompareStrings reports _Left sorting strictly before _Right.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringLess(std.wstring* _Left, std.wstring* _Right)
    {
        return CompareStrings(_Left, _Right) < 0;
    }

    /// <summary>
    /// Resolves each string's data pointer by the capacity-8 rule and compares with explicit sizes.
    /// Strings with embedded zero characters therefore compare over their full lengths.
    /// </summary>
    internal static unsafe int CompareStrings(std.wstring* self, std.wstring* _Right)
    {
        uint rightSize = *(uint*)((byte*)_Right + 16);
        char* rightData = (char*)_Right;
        if (8U <= *(uint*)((byte*)_Right + 20))
        {
            rightData = *(char**)_Right;
        }

        uint leftSize = *(uint*)((byte*)self + 16);
        char* leftData = (char*)self;
        if (8U <= *(uint*)((byte*)self + 20))
        {
            leftData = *(char**)self;
        }

        return CompareCharacters(leftData, leftSize, rightData, rightSize);
    }

    /// <summary>
    /// The tree pointer is at offset 4 and the allocator pointer at offset 0. A zero tree pointer
    /// means there is nothing left to destroy.
    /// </summary>
    internal static unsafe void DestroyTreeGuard(std.ParameterTreeGuard* self)
    {
        if (*(int*)((byte*)self + 4) != 0)
        {
            DestroyTree(*(std.ParameterTreeValue**)((byte*)self + 4), *(std.ParameterNodeAllocator**)self);
        }
    }

    /// <summary>
    /// Same erase pattern as EraseSubtree: recurse along offset-8 links, loop along offset-0 links,
    /// and stop at a node whose byte 13 is nonzero.
    /// </summary>
    internal static unsafe void EraseNodes(std.ParameterTreeValue* self, std.ParameterNodeAllocator* _Al, std.ParameterNode* _Rootnode)
    {
        while (*(sbyte*)((byte*)_Rootnode + 13) == 0)
        {
            EraseNodes(self, _Al, *(std.ParameterNode**)((byte*)_Rootnode + 8));
            std.ParameterNode* erased = _Rootnode;
            _Rootnode = *(std.ParameterNode**)_Rootnode;
            FreeNode(_Al, erased);
        }
    }

    /// <summary>
    /// The base count object needs no teardown.
    /// </summary>
    internal static unsafe void DestroyTrivial(std._Ref_count_base* self)
    {
    }

    /// <summary>
    /// Allocates storage for 2-byte characters. 2147483647 × 2 = 4294967294 is the last count that
    /// fits in 32 bits.
    /// </summary>
    internal static unsafe char* AllocateElements(std.WideCharAllocator* self, uint _Count)
    {
        if (_Count > 2147483647U)
        {
            ThrowCountTooLarge();
        }

        uint bytes = _Count * 2U;
        void* memory;
        if (bytes >= 4096U)
        {
            memory = AllocateAligned(bytes);
        }
        else if (bytes != 0U)
        {
            memory = @new(bytes);
        }
        else
        {
            memory = null;
        }

        return (char*)memory;
    }

    internal static unsafe void DestroyTrivial(std.cr._Bxty* self)
    {
    }

    internal static unsafe void DestroyTrivial(std.fp* self)
    {
    }

    /// <summary>
    /// Over-allocates by 35 bytes, rounds up to a 32-byte boundary and saves the raw address in the
    /// 4 bytes just below the aligned pointer. For a raw block at 0x1004: 0x1004 + 35 = 0x1027,
    /// which masks to 0x1020; the raw value is stored at 0x101C. The gap between raw and aligned is
    /// always 4 to 35 bytes, so the saved word fits.
    /// </summary>
    internal static unsafe void* AllocateAligned(uint _Bytes)
    {
        uint size = _Bytes + 35U;
        // If adding 35 wraps around 32 bits, the sum is no longer larger than _Bytes, and the
        // request is rejected rather than allocating a tiny block.
        if (size <= _Bytes)
        {
            ThrowCountTooLarge();
        }

        uint raw = (uint)@new(size);
        // A null block from new is handed to _invalid_parameter_noinfo_noreturn instead of being
        // returned to the caller.
        if (raw == 0U)
        {
            _invalid_parameter_noinfo_noreturn();
        }

        // Masking with 4294967264 clears the low five bits, rounding down to a multiple of 32
        // within the padded block.
        void* aligned = (void*)(raw + 35U & 4294967264U);
        *(int*)((byte*)aligned - 4) = (int)raw;
        return aligned;
    }

    /// <summary>
    /// Reverses AllocateAligned for a block about to be freed. It adds the 35 padding bytes back to
    /// the size and replaces *_Ptr with the raw address saved just below it, so both values
    /// describe the block that new returned.
    /// </summary>
    internal static unsafe void AdjustAlignedPointer(void** _Ptr, uint* _Bytes)
    {
        *_Bytes = *_Bytes + 35U;
        uint* aligned = *(uint**)_Ptr;
        uint raw = *(uint*)((byte*)aligned - 4);
        // The gap must lie between 4 and 35 bytes, the only range AllocateAligned produces; any
        // other gap means the saved word is not a valid raw address.
        uint offset = (uint)*(int*)_Ptr - raw;
        if (offset < 4U || offset > 35U)
        {
            _invalid_parameter_noinfo_noreturn();
        }

        *(int*)_Ptr = (int)raw;
    }

    internal static unsafe void DestroyTrivial(std.cv._Bxty* self)
    {
    }

    internal static unsafe void DestroyTrivial(std.fm* self)
    {
    }

    /// <summary>
    /// Forwards the runtime-class pointer from GetExceptionHandlerDialogClass unchanged.
    /// </summary>
    internal static unsafe CRuntimeClass* GetDialogRuntimeClass()
    {
        return GetExceptionHandlerDialogClass();
    }

    /// <summary>
    /// Returns the map from GetThisMessageMap no matter which dialog instance is passed.
    /// </summary>
    internal static unsafe AFX_MSGMAP* GetConfirmationDialogMessageMap(CDownloadConfirmationDlg* self)
    {
        return GetThisMessageMap();
    }

    /// <summary>
    /// Tears down the handler dialog as a plain dialog, at the same address.
    /// </summary>
    internal static unsafe void DestroyExceptionHandlerDialog(CDialogWithExceptionHandler* self)
    {
        DestroyDialog((CDialog*)self);
    }

    /// <summary>
    /// The shared count sits at offset 4, after the 4-byte object pointer; a zero count pointer
    /// means the shared pointer is empty.
    /// </summary>
    internal static unsafe void ReleaseSharedPointer(boost.gg* self)
    {
        boost.detail.shared_count* count = (boost.detail.shared_count*)((byte*)self + 4);
        if (*(int*)count != 0)
        {
            ReleaseBoostCount(*(int*)count);
        }
    }

    /// <summary>
    /// Binds four dialog control IDs to the control objects embedded in the dialog at offsets 304,
    /// 176, 432 and 560. ConfirmDownloadDialog later reads the window handle 32 bytes into the
    /// control at 560.
    /// </summary>
    internal static unsafe void ExchangeConfirmationDialogData(CDownloadConfirmationDlg* self, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1039, (CWnd*)((byte*)self + 304));
        DDX_Control(pDX, 1040, (CWnd*)((byte*)self + 176));
        DDX_Control(pDX, 1038, (CWnd*)((byte*)self + 432));
        DDX_Control(pDX, 1041, (CWnd*)((byte*)self + 560));
    }

    /// <summary>
    /// Runs the base dialog initialization first, then fills the texts, the column headers and the
    /// rows in that order, and returns 1.
    /// </summary>
    internal static unsafe int InitConfirmationDialog(CDownloadConfirmationDlg* self)
    {
        DialogOnInit((CDialog*)self);
        ShowConfirmationTexts(self);
        InsertConfirmationColumns(self);
        InsertConfirmationRows(self);
        return 1;
    }

    /// <summary>
    /// Reads the window handle stored 32 bytes into the control at offset 560 and sends it message
    /// 240. SetAskBeforeDownload receives true unless the reply is 1. The base OK handling runs
    /// last, after the setting has been stored.
    /// </summary>
    internal static unsafe void ConfirmDownloadDialog(CDownloadConfirmationDlg* self)
    {
        HWND__* checkBox = *(HWND__**)((byte*)self + 560 + 32);
        SetAskBeforeDownload(SendMessageW(checkBox, 240U, 0U, 0) != 1);
        DialogOnOk((CDialog*)self);
    }

    /// <summary>
    /// Frees the list at self through FreeList.
    /// </summary>
    internal static unsafe void DestroyContainer(std.gi* self)
    {
        FreeList(self);
    }

    /// <summary>
    /// Allocates storage for 16-byte elements. 268435455 × 16 = 4294967280 keeps the byte count
    /// within 32 bits.
    /// </summary>
    internal static unsafe std.go* AllocateElements(std.gq* self, uint _Count)
    {
        if (_Count > 268435455U)
        {
            ThrowCountTooLarge();
        }

        uint bytes = _Count * 16U;
        void* memory;
        if (bytes >= 4096U)
        {
            memory = AllocateAligned(bytes);
        }
        else if (bytes != 0U)
        {
            memory = @new(bytes);
        }
        else
        {
            memory = null;
        }

        return (std.go*)memory;
    }

    /// <summary>
    /// Same splice as the other InsertNode overloads: the pending node at offset 4 of self goes
    /// before _Insert_before, and the pending slot is cleared.
    /// </summary>
    internal static unsafe std.go* InsertNode(std.gt* self, std.go* _Insert_before)
    {
        std.go* previous = *(std.go**)((byte*)_Insert_before + 4);
        std.go* node = *(std.go**)((byte*)self + 4);
        *(std.go**)node = _Insert_before;
        *(std.go**)((byte*)node + 4) = previous;
        *(std.go**)((byte*)self + 4) = null;
        *(std.go**)((byte*)_Insert_before + 4) = node;
        *(std.go**)previous = node;
        return node;
    }

    /// <summary>
    /// Here the count pointer is the object itself, at offset 0, unlike the ReleaseSharedPointer
    /// overloads, which read it at offset 4.
    /// </summary>
    internal static unsafe void ReleaseSharedCount(boost.detail.shared_count* self)
    {
        if (*(int*)self != 0)
        {
            ReleaseBoostCount(*(int*)self);
        }
    }

    /// <summary>
    /// Drops this pointer's share through the count word at offset 4 when that word is nonzero.
    /// </summary>
    internal static unsafe void ReleaseSharedPointer(boost.DownloadJobPointer* self)
    {
        boost.detail.shared_count* count = (boost.detail.shared_count*)((byte*)self + 4);
        if (*(int*)count != 0)
        {
            ReleaseBoostCount(*(int*)count);
        }
    }

    internal static unsafe void ReleaseSharedPointer(boost.TrackResultPointer* self)
    {
        boost.detail.shared_count* count = (boost.detail.shared_count*)((byte*)self + 4);
        if (*(int*)count != 0)
        {
            ReleaseBoostCount(*(int*)count);
        }
    }

    /// <summary>
    /// Fills the percent and the status text only when the download size is known; otherwise the
    /// percent is -1. tooltipText is not written on either path, so it keeps whatever the caller
    /// passed in.
    /// </summary>
    internal static unsafe void GetDownloadProgress(CDownloadingTrackResult* self, ATL.CStringT* statusText, ATL.CStringT* tooltipText,
        int* iProgressPercent)
    {
        if (HasKnownSize(self))
        {
            GetPercentAndStatus(self, iProgressPercent, statusText);
        }
        else
        {
            *iProgressPercent = -1;
        }
    }

    /// <summary>
    /// Divides in float, scales by 100 and truncates toward zero: 512 of 2048 bytes gives 25, and
    /// 2047 of 2048 gives 99 rather than 100.
    /// </summary>
    internal static unsafe int CalculatePercent(CDownloadingTrackResult* self, long received, long total)
    {
        float ratio = (float)received / (float)total;
        return (int)(ratio * 100d);
    }

    /// <summary>
    /// Reports Finished once IsDownloadComplete is true and Running in every other case; no other
    /// state comes back from here.
    /// </summary>
    internal static unsafe IPostProcessingQueue.CJob.eStates GetDownloadState(CDownloadingTrackResult* self)
    {
        return IsDownloadComplete(self) ? IPostProcessingQueue.CJob.eStates.Finished : IPostProcessingQueue.CJob.eStates.Running;
    }

    internal static unsafe void delete(void* pointer, void* place, f.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// Always reports -1 as the percent and leaves both texts as the caller supplied them.
    /// </summary>
    internal static unsafe void GetCorrectorProgress(CMediaFileExtensionCorrector* self, ATL.CStringT* statusText, ATL.CStringT* tooltipText,
        int* iProgressPercent)
    {
        *iProgressPercent = -1;
    }

    internal static unsafe void DestroyExtensionCorrector(CMediaFileExtensionCorrector* self)
    {
    }

    internal static unsafe void ReleaseSharedPointer(boost.QualityFormatPointer* self)
    {
        boost.detail.shared_count* count = (boost.detail.shared_count*)((byte*)self + 4);
        if (*(int*)count != 0)
        {
            ReleaseBoostCount(*(int*)count);
        }
    }

    internal static unsafe void ReleaseSharedPointer(boost.hx* self)
    {
        boost.detail.shared_count* count = (boost.detail.shared_count*)((byte*)self + 4);
        if (*(int*)count != 0)
        {
            ReleaseBoostCount(*(int*)count);
        }
    }

    internal static unsafe void ReleaseSharedPointer(boost.hy* self)
    {
        boost.detail.shared_count* count = (boost.detail.shared_count*)((byte*)self + 4);
        if (*(int*)count != 0)
        {
            ReleaseBoostCount(*(int*)count);
        }
    }

    internal static unsafe void ReleaseSharedPointer(boost.SearchResultPointer* self)
    {
        boost.detail.shared_count* count = (boost.detail.shared_count*)((byte*)self + 4);
        if (*(int*)count != 0)
        {
            ReleaseBoostCount(*(int*)count);
        }
    }

    internal static unsafe void ReleaseSharedPointer(boost.ia* self)
    {
        boost.detail.shared_count* count = (boost.detail.shared_count*)((byte*)self + 4);
        if (*(int*)count != 0)
        {
            ReleaseBoostCount(*(int*)count);
        }
    }

    /// <summary>
    /// Same append pattern as AppendErrorEntry: while the last pointer at offset 4 differs from the
    /// capacity end at offset 8 the element is built in place; otherwise the reallocating path
    /// takes over with the current last pointer.
    /// </summary>
    internal static unsafe boost.QualityFormatPointer* AppendQualityFormat(std.QualityFormatVector* self, boost.QualityFormatPointer* format)
    {
        boost.QualityFormatPointer** last = (boost.QualityFormatPointer**)((byte*)self + 4);
        if (*last != *(boost.QualityFormatPointer**)((byte*)self + 8))
        {
            return AppendQualityFormatWithCapacity(self, format);
        }

        return AppendQualityFormatReallocating(self, *last, format);
    }

    internal static unsafe void DestroyContainer(std.QualityFormatVector* self)
    {
        DestroyQualityFormats(self);
    }

    /// <summary>
    /// Walks the 8-byte pointer elements in [_First, _Last) and releases each nonzero count word at
    /// offset 4 of the element; the vector's own pointers are not changed.
    /// </summary>
    internal static unsafe void DestroyRange(std.QualityFormatVector* self, boost.QualityFormatPointer* _First, boost.QualityFormatPointer* _Last)
    {
        for (boost.QualityFormatPointer* format = _First; format != _Last; format = (boost.QualityFormatPointer*)((byte*)format + 8))
        {
            boost.detail.shared_count* count = (boost.detail.shared_count*)((byte*)format + 4);
            if (*(int*)count != 0)
            {
                ReleaseBoostCount(*(int*)count);
            }
        }
    }

    /// <summary>
    /// Allocates storage for 8-byte pointer elements. 536870911 × 8 = 4294967288 is the largest
    /// product that fits in 32 bits.
    /// </summary>
    internal static unsafe boost.QualityFormatPointer* AllocateElements(std.QualityFormatAllocator* self, uint _Count)
    {
        if (_Count > 536870911U)
        {
            ThrowCountTooLarge();
        }

        uint bytes = _Count * 8U;
        void* memory;
        if (bytes >= 4096U)
        {
            memory = AllocateAligned(bytes);
        }
        else if (bytes != 0U)
        {
            memory = @new(bytes);
        }
        else
        {
            memory = null;
        }

        return (boost.QualityFormatPointer*)memory;
    }

    /// <summary>
    /// Releases each element's share between the buffer's first and last pointers, using the same
    /// zero check as DestroyRange.
    /// </summary>
    internal static unsafe void DestroyBuffer(std.QualityFormatBuffer* self)
    {
        boost.QualityFormatPointer* end = *(boost.QualityFormatPointer**)((byte*)self + 4);
        for (boost.QualityFormatPointer* format = *(boost.QualityFormatPointer**)self; format != end; format = (boost.QualityFormatPointer*)((byte*)format + 8))
        {
            boost.detail.shared_count* count = (boost.detail.shared_count*)((byte*)format + 4);
            if (*(int*)count != 0)
            {
                ReleaseBoostCount(*(int*)count);
            }
        }
    }

    /// <summary>
    /// The stored object starts 4 bytes in, after a leading word.
    /// </summary>
    internal static unsafe void* GetStorage(std.ig* self)
    {
        return (byte*)self + 4;
    }

    /// <summary>
    /// Accepts every argument.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AcceptArgument(i.__l2.hu* _Arg)
    {
        return true;
    }

    /// <summary>
    /// The stored object starts 16 bytes into this control block.
    /// </summary>
    internal static unsafe void* GetStorage(boost.detail.ih* self)
    {
        return (byte*)self + 16;
    }

    /// <summary>
    /// Passes the storage at offset 16 to DestroyStoredObject, which checks its own flag byte
    /// before doing anything.
    /// </summary>
    internal static unsafe void DestroyStorage(boost.detail.ih* self)
    {
        DestroyStoredObject((boost.detail.ib*)((byte*)self + 16));
    }

    internal static unsafe void* GetStorage(boost.detail.ii* self)
    {
        return (byte*)self + 16;
    }

    internal static unsafe void DestroyStorage(boost.detail.ii* self)
    {
        DestroyStoredObject((boost.detail.ic*)((byte*)self + 16));
    }

    internal static unsafe void DisposeObject(CPrimaryAlternativeQualityFormat* format)
    {
    }

    internal static unsafe void DisposeObject(CAlternativeQualityFormat* format)
    {
    }

    /// <summary>
    /// The first byte is a flag. When it is set, the vector 8 bytes into the object at offset 4 is
    /// destroyed and the flag is cleared, so a second call does nothing.
    /// </summary>
    internal static unsafe void DestroyStoredObject(boost.detail.ic* self)
    {
        if (*(byte*)self != 0)
        {
            boost.detail.ic* format = (boost.detail.ic*)((byte*)self + 4);
            DestroyQualityFormats((std.QualityFormatVector*)((byte*)format + 8));
            *(sbyte*)self = 0;
        }
    }

    /// <summary>
    /// Always returns null.
    /// </summary>
    internal static unsafe boost.detail.ib* GetEmptyStorage(boost.detail.ib* storage)
    {
        return null;
    }

    internal static unsafe boost.detail.ic* GetEmptyStorage(boost.detail.ic* storage)
    {
        return null;
    }

    /// <summary>
    /// Returns 0 without doing any work.
    /// </summary>
    internal static int _AfxInitManaged()
    {
        return 0;
    }

    internal static unsafe void ReleaseSharedPointer(boost.ip* self)
    {
        boost.detail.shared_count* count = (boost.detail.shared_count*)((byte*)self + 4);
        if (*(int*)count != 0)
        {
            ReleaseBoostCount(*(int*)count);
        }
    }

    internal static unsafe void ReleaseSharedPointer(boost.iq* self)
    {
        boost.detail.shared_count* count = (boost.detail.shared_count*)((byte*)self + 4);
        if (*(int*)count != 0)
        {
            ReleaseBoostCount(*(int*)count);
        }
    }

    internal static unsafe void ReleaseSharedPointer(boost.it* self)
    {
        boost.detail.shared_count* count = (boost.detail.shared_count*)((byte*)self + 4);
        if (*(int*)count != 0)
        {
            ReleaseBoostCount(*(int*)count);
        }
    }

    internal static unsafe void ReleaseSharedPointer(boost.iv* self)
    {
        boost.detail.shared_count* count = (boost.detail.shared_count*)((byte*)self + 4);
        if (*(int*)count != 0)
        {
            ReleaseBoostCount(*(int*)count);
        }
    }

    internal static unsafe void ReleaseSharedPointer(boost.ix* self)
    {
        boost.detail.shared_count* count = (boost.detail.shared_count*)((byte*)self + 4);
        if (*(int*)count != 0)
        {
            ReleaseBoostCount(*(int*)count);
        }
    }

    internal static unsafe void DestroyContainer(std.SearchResultList* self)
    {
        FreeList(self);
    }

    internal static unsafe void DestroyContainer(std.jd* self)
    {
        FreeList(self);
    }

    internal static unsafe void DestroyContainer(std.jh* self)
    {
        FreeList(self);
    }

    /// <summary>
    /// Allocates storage for 16-byte elements, with the same 268435455 limit as the other 16-byte
    /// allocators.
    /// </summary>
    internal static unsafe std.jj* AllocateElements(std.jp* self, uint _Count)
    {
        if (_Count > 268435455U)
        {
            ThrowCountTooLarge();
        }

        uint bytes = _Count * 16U;
        void* memory;
        if (bytes >= 4096U)
        {
            memory = AllocateAligned(bytes);
        }
        else if (bytes != 0U)
        {
            memory = @new(bytes);
        }
        else
        {
            memory = null;
        }

        return (std.jj*)memory;
    }

    internal static unsafe std.jl* AllocateElements(std.jq* self, uint _Count)
    {
        if (_Count > 268435455U)
        {
            ThrowCountTooLarge();
        }

        uint bytes = _Count * 16U;
        void* memory;
        if (bytes >= 4096U)
        {
            memory = AllocateAligned(bytes);
        }
        else if (bytes != 0U)
        {
            memory = @new(bytes);
        }
        else
        {
            memory = null;
        }

        return (std.jl*)memory;
    }

    internal static unsafe std.jn* AllocateElements(std.jr* self, uint _Count)
    {
        if (_Count > 268435455U)
        {
            ThrowCountTooLarge();
        }

        uint bytes = _Count * 16U;
        void* memory;
        if (bytes >= 4096U)
        {
            memory = AllocateAligned(bytes);
        }
        else if (bytes != 0U)
        {
            memory = @new(bytes);
        }
        else
        {
            memory = null;
        }

        return (std.jn*)memory;
    }

    /// <summary>
    /// Splices the pending node at offset 4 of self in front of _Insert_before and clears the
    /// pending slot.
    /// </summary>
    internal static unsafe std.jt* InsertNode(std.ju* self, std.jt* _Insert_before)
    {
        std.jt* previous = *(std.jt**)((byte*)_Insert_before + 4);
        std.jt* node = *(std.jt**)((byte*)self + 4);
        *(std.jt**)node = _Insert_before;
        *(std.jt**)((byte*)node + 4) = previous;
        *(std.jt**)((byte*)self + 4) = null;
        *(std.jt**)((byte*)_Insert_before + 4) = node;
        *(std.jt**)previous = node;
        return node;
    }

    internal static unsafe std.js* InsertNode(std.jv* self, std.js* _Insert_before)
    {
        std.js* previous = *(std.js**)((byte*)_Insert_before + 4);
        std.js* node = *(std.js**)((byte*)self + 4);
        *(std.js**)node = _Insert_before;
        *(std.js**)((byte*)node + 4) = previous;
        *(std.js**)((byte*)self + 4) = null;
        *(std.js**)((byte*)_Insert_before + 4) = node;
        *(std.js**)previous = node;
        return node;
    }

    /// <summary>
    /// Allocates storage for 32-byte elements. The 134217727 limit keeps count × 32 within 32 bits.
    /// </summary>
    internal static unsafe std.js* AllocateElements(std.jw* self, uint _Count)
    {
        if (_Count > 134217727U)
        {
            ThrowCountTooLarge();
        }

        uint bytes = _Count * 32U;
        void* memory;
        if (bytes >= 4096U)
        {
            memory = AllocateAligned(bytes);
        }
        else if (bytes != 0U)
        {
            memory = @new(bytes);
        }
        else
        {
            memory = null;
        }

        return (std.js*)memory;
    }

    /// <summary>
    /// Allocates storage for 24-byte elements. 178956970 × 24 = 4294967280 is the largest product
    /// below 2^32.
    /// </summary>
    internal static unsafe std.jt* AllocateElements(std.jx* self, uint _Count)
    {
        if (_Count > 178956970U)
        {
            ThrowCountTooLarge();
        }

        uint bytes = _Count * 24U;
        void* memory;
        if (bytes >= 4096U)
        {
            memory = AllocateAligned(bytes);
        }
        else if (bytes != 0U)
        {
            memory = @new(bytes);
        }
        else
        {
            memory = null;
        }

        return (std.jt*)memory;
    }

    /// <summary>
    /// Always returns null.
    /// </summary>
    internal static unsafe void* GetUntypedDeleter(boost.detail.ka* self)
    {
        return null;
    }

    internal static unsafe void* GetDeleter(boost.detail.ka* self, type_info* type)
    {
        return null;
    }

    internal static unsafe void* GetLocalDeleter(boost.detail.ka* self, type_info* type)
    {
        return null;
    }

    internal static unsafe void* GetUntypedDeleter(boost.detail.kb* self)
    {
        return null;
    }

    internal static unsafe void* GetDeleter(boost.detail.kb* self, type_info* type)
    {
        return null;
    }

    internal static unsafe void* GetLocalDeleter(boost.detail.kb* self, type_info* type)
    {
        return null;
    }

    /// <summary>
    /// Forwards to SingleLockUnlock and discards its result.
    /// </summary>
    internal static unsafe void UnlockSingleLock(CSingleLock* self)
    {
        SingleLockUnlock(self);
    }

    /// <summary>
    /// Initializes the critical section at offset 8 with spin count 0 and returns 0 on success. On
    /// failure it builds a negative code the way ThrowLastError does: error 8 gives 8 | 0x70000 |
    /// 0x80000000 = -2147024888. A last-error value that is already zero or negative as an int
    /// passes through unchanged.
    /// </summary>
    internal static unsafe int InitCriticalSection(CCriticalSection* self)
    {
        if (InitializeCriticalSectionAndSpinCount((_RTL_CRITICAL_SECTION*)((byte*)self + 8), 0U) == 0)
        {
            uint error = GetLastError();
            return (int)((int)error <= 0 ? error : error & 65535U | 458752U | 2147483648U);
        }

        return 0;
    }

    /// <summary>
    /// Turns a failure code into an MFC exception. The single value -2147024882 becomes a memory
    /// exception; every other value, including non-negative ones, becomes an OLE exception carrying
    /// it.
    /// </summary>
    internal static void ThrowHResult(int hr)
    {
        if (hr == -2147024882)
        {
            AfxThrowMemoryException();
        }
        else
        {
            AfxThrowOleException(hr);
        }
    }

    internal static unsafe void ReleaseSharedPointer(boost.SearchInfoPointer* self)
    {
        boost.detail.shared_count* count = (boost.detail.shared_count*)((byte*)self + 4);
        if (*(int*)count != 0)
        {
            ReleaseBoostCount(*(int*)count);
        }
    }

    /// <summary>
    /// Returns its argument unchanged, as do the other Forward helpers below.
    /// </summary>
    internal static unsafe ATL.CStringT* ForwardString(ATL.CStringT* value)
    {
        return value;
    }

    internal static unsafe void* GetStorage(boost.detail.kl* self)
    {
        return (byte*)self + 16;
    }

    internal static unsafe void DestroyStorage(boost.detail.kl* self)
    {
        DestroyStoredObject((boost.detail.kk*)((byte*)self + 16));
    }

    internal static unsafe void DisposeObject(CSearchInfo* info)
    {
    }

    /// <summary>
    /// Same flag-byte pattern as the other DestroyStoredObject: if the first byte is set, the
    /// string at offset 4 is destroyed and the flag is cleared, so repeat calls are harmless.
    /// </summary>
    internal static unsafe void DestroyStoredObject(boost.detail.kk* self)
    {
        if (*(byte*)self != 0)
        {
            DestroyString((ATL.CStringT*)((byte*)self + 4));
            *(sbyte*)self = 0;
        }
    }

    internal static unsafe boost.detail.kk* GetEmptyStorage(boost.detail.kk* storage)
    {
        return null;
    }

    internal static unsafe void ReleaseSharedPointer(boost.ko* self)
    {
        boost.detail.shared_count* count = (boost.detail.shared_count*)((byte*)self + 4);
        if (*(int*)count != 0)
        {
            ReleaseBoostCount(*(int*)count);
        }
    }

    internal static unsafe void DestroyContainer(std.hk* self)
    {
        FreeList(self);
    }

    internal static unsafe void DestroyContainer(std.iw* self)
    {
        FreeList(self);
    }

    internal static unsafe void DestroyContainer(std.iu* self)
    {
        FreeList(self);
    }

    /// <summary>
    /// Allocates storage for 12-byte elements. 357913941 × 12 = 4294967292 keeps the byte count
    /// within 32 bits.
    /// </summary>
    internal static unsafe std.hp* AllocateElements(std.ho* self, uint _Count)
    {
        if (_Count > 357913941U)
        {
            ThrowCountTooLarge();
        }

        uint bytes = _Count * 12U;
        void* memory;
        if (bytes >= 4096U)
        {
            memory = AllocateAligned(bytes);
        }
        else if (bytes != 0U)
        {
            memory = @new(bytes);
        }
        else
        {
            memory = null;
        }

        return (std.hp*)memory;
    }

    /// <summary>
    /// Builds the self-linked sentinel head for a CString-keyed tree, with bytes 12 and 13 set to 1
    /// so the erase loops recognize it.
    /// </summary>
    internal static unsafe std.CStringKeyedNode* CreateHeadNode(std.CStringKeyedNodeAllocator* _Al)
    {
        std.CStringKeyedNode* head = AllocateElements(_Al, 1U);
        *(std.CStringKeyedNode**)head = head;
        *(std.CStringKeyedNode**)((byte*)head + 4) = head;
        *(std.CStringKeyedNode**)((byte*)head + 8) = head;
        *((sbyte*)head + 12) = 1;
        *((sbyte*)head + 13) = 1;
        return head;
    }

    internal static unsafe std.hp* InsertNode(std.ld* self, std.hp* _Insert_before)
    {
        std.hp* previous = *(std.hp**)((byte*)_Insert_before + 4);
        std.hp* node = *(std.hp**)((byte*)self + 4);
        *(std.hp**)node = _Insert_before;
        *(std.hp**)((byte*)node + 4) = previous;
        *(std.hp**)((byte*)self + 4) = null;
        *(std.hp**)((byte*)_Insert_before + 4) = node;
        *(std.hp**)previous = node;
        return node;
    }

    /// <summary>
    /// Allocates storage for 28-byte nodes. 153391689 × 28 = 4294967292 is the largest product that
    /// fits in 32 bits.
    /// </summary>
    internal static unsafe std.CStringKeyedNode* AllocateElements(std.CStringKeyedNodeAllocator* self, uint _Count)
    {
        if (_Count > 153391689U)
        {
            ThrowCountTooLarge();
        }

        uint bytes = _Count * 28U;
        void* memory;
        if (bytes >= 4096U)
        {
            memory = AllocateAligned(bytes);
        }
        else if (bytes != 0U)
        {
            memory = @new(bytes);
        }
        else
        {
            memory = null;
        }

        return (std.CStringKeyedNode*)memory;
    }

    /// <summary>
    /// True when _Bound is a real node (byte 13 is zero, so not the head) and CompareString does
    /// not report the key as less than the node's key at offset 16. Applied to the result of a
    /// lower-bound search, this means the keys are equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool LowerBoundMatches(std.kw* self, std.CStringKeyedNode* _Bound, ATL.CStringT* _Keyval)
    {
        return *(sbyte*)((byte*)_Bound + 13) == 0 &&
               !(CompareString(_Keyval, GetStringBuffer((ATL.CSimpleStringT*)((byte*)_Bound + 16))) < 0);
    }

    /// <summary>
    /// Same offset-8 recursion and offset-0 loop as the other EraseSubtree overloads, for
    /// CString-keyed nodes.
    /// </summary>
    internal static unsafe void EraseSubtree(std.CStringKeyedTreeValue* self, std.CStringKeyedNodeAllocator* _Al, std.CStringKeyedNode* _Rootnode)
    {
        while (*(sbyte*)((byte*)_Rootnode + 13) == 0)
        {
            EraseSubtree(self, _Al, *(std.CStringKeyedNode**)((byte*)_Rootnode + 8));
            std.CStringKeyedNode* erased = _Rootnode;
            _Rootnode = *(std.CStringKeyedNode**)_Rootnode;
            FreeNode(_Al, erased);
        }
    }

    internal static unsafe void* GetUntypedDeleter(boost.detail.lj* self)
    {
        return null;
    }

    internal static unsafe void* GetDeleter(boost.detail.lj* self, type_info* type)
    {
        return null;
    }

    internal static unsafe void* GetLocalDeleter(boost.detail.lj* self, type_info* type)
    {
        return null;
    }

    internal static unsafe void DestroyContainer(std.CStringKeyedMap* self)
    {
        DestroyTree((std.CStringKeyedTree*)self);
    }

    /// <summary>
    /// Empties both texts and reports -1, so a job with no progress of its own shows blank texts
    /// and no percentage.
    /// </summary>
    internal static unsafe void GetJobProgress(IPostProcessingQueue.CJob* self, ATL.CStringT* statusText, ATL.CStringT* tooltipText,
        int* iProgressPercent)
    {
        EmptyString((ATL.CSimpleStringT*)statusText);
        EmptyString((ATL.CSimpleStringT*)tooltipText);
        *iProgressPercent = -1;
    }

    internal static unsafe void ReleaseSharedPointer(boost.lp* self)
    {
        boost.detail.shared_count* count = (boost.detail.shared_count*)((byte*)self + 4);
        if (*(int*)count != 0)
        {
            ReleaseBoostCount(*(int*)count);
        }
    }

    /// <summary>
    /// Checks CanStartJob and marks the job started only when it passes; the return value tells the
    /// caller whether the mark was made.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryStartDownloadJob(CSearchDownloadJob* self)
    {
        if (CanStartJob(self))
        {
            MarkJobStarted(self);
            return true;
        }

        return false;
    }

    internal static unsafe void ReleaseSharedPointer(boost.lq* self)
    {
        boost.detail.shared_count* count = (boost.detail.shared_count*)((byte*)self + 4);
        if (*(int*)count != 0)
        {
            ReleaseBoostCount(*(int*)count);
        }
    }

    internal static unsafe void ReleaseSharedPointer(boost.lr* self)
    {
        boost.detail.shared_count* count = (boost.detail.shared_count*)((byte*)self + 4);
        if (*(int*)count != 0)
        {
            ReleaseBoostCount(*(int*)count);
        }
    }

    /// <summary>
    /// The first word of self holds a GCHandle as a raw pointer. The handle is rebuilt from it and
    /// its Target is cast back, and the cast throws InvalidCastException if the target has another
    /// type.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe TagsCollection GetTagsCollection(TagsCollectionHandle* self)
    {
        nint address = new IntPtr(*(void**)self);
        GCHandle handle = GCHandle.FromIntPtr(address);
        return (TagsCollection)handle.Target;
    }

    /// <summary>
    /// Replaces the target of the handle stored in self's first word; the handle itself stays the
    /// same.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ObjectHandle* SetHandleTarget(ObjectHandle* self, object value)
    {
        nint address = new IntPtr(*(void**)self);
        GCHandle handle = GCHandle.FromIntPtr(address);
        handle.Target = value;
        return self;
    }

    internal static unsafe boost.TrackResultPointer* ForwardTrackResult(boost.TrackResultPointer* value)
    {
        return value;
    }

    internal static unsafe boost.DownloadJobPointer* ForwardDownloadJob(boost.DownloadJobPointer* value)
    {
        return value;
    }

    internal static unsafe ATL.CStringT* ForwardText(ATL.CStringT* value)
    {
        return value;
    }

    internal static unsafe ATL.CStringT* ForwardValue(ATL.CStringT* value)
    {
        return value;
    }

    internal static unsafe void* GetStorage(boost.detail.lu* self)
    {
        return (byte*)self + 16;
    }

    internal static unsafe void* GetStorage(boost.detail.lv* self)
    {
        return (byte*)self + 16;
    }

    internal static unsafe void DisposeObject(CMediaFileExtensionCorrector* corrector)
    {
    }

    internal static unsafe void DisposeObject(CDownloadingTrackResult* result)
    {
    }

    internal static unsafe boost.detail.ls* GetEmptyStorage(boost.detail.ls* storage)
    {
        return null;
    }

    internal static unsafe boost.detail.lt* GetEmptyStorage(boost.detail.lt* storage)
    {
        return null;
    }

    internal static unsafe void ReleaseSharedPointer(boost.md* self)
    {
        boost.detail.shared_count* count = (boost.detail.shared_count*)((byte*)self + 4);
        if (*(int*)count != 0)
        {
            ReleaseBoostCount(*(int*)count);
        }
    }

    internal static unsafe void ReleaseSharedPointer(boost.me* self)
    {
        boost.detail.shared_count* count = (boost.detail.shared_count*)((byte*)self + 4);
        if (*(int*)count != 0)
        {
            ReleaseBoostCount(*(int*)count);
        }
    }

    internal static unsafe void DestroyContainer(std.mg* self)
    {
        FreeList(self);
    }

    /// <summary>
    /// The pointer at offset 0 is freed only after it has moved off the inline buffer at offset 4.
    /// The inline buffer is part of the object and must never go to free.
    /// </summary>
    internal static unsafe void FreeConversionBuffer(ATL.CW2AEX* self)
    {
        sbyte* buffer = *(sbyte**)self;
        if (buffer != (sbyte*)((byte*)self + 4))
        {
            free(buffer);
        }
    }

    /// <summary>
    /// Reads the DuplicatesInfo target of the handle stored in self's first word.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe DuplicatesInfo GetDuplicatesInfo(DuplicatesInfoHandle* self)
    {
        nint address = new IntPtr(*(void**)self);
        GCHandle handle = GCHandle.FromIntPtr(address);
        return (DuplicatesInfo)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe DuplicatesInfoHandle* SetDuplicatesInfo(DuplicatesInfoHandle* self, DuplicatesInfo value)
    {
        nint address = new IntPtr(*(void**)self);
        GCHandle handle = GCHandle.FromIntPtr(address);
        handle.Target = value;
        return self;
    }

    /// <summary>
    /// Frees the GCHandle and zeroes the stored word, so the slot records that no handle is held.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeHandle(DuplicatesInfoHandle* self)
    {
        nint address = new IntPtr(*(void**)self);
        GCHandle handle = GCHandle.FromIntPtr(address);
        handle.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Allocates a normal GCHandle with a null target and stores its raw value in self's first
    /// word; the Set helpers fill the target later.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe DuplicatesInfoHandle* AllocateHandle(DuplicatesInfoHandle* self)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(void**)self = handle.ToPointer();
        return self;
    }

    /// <summary>
    /// Reads the DownloadingSearchLinkData target of the handle in self's first word.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe DownloadingSearchLinkData GetLinkData(LinkDataHandle* self)
    {
        nint address = new IntPtr(*(void**)self);
        GCHandle handle = GCHandle.FromIntPtr(address);
        return (DownloadingSearchLinkData)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe LinkDataHandle* SetLinkData(LinkDataHandle* self, DownloadingSearchLinkData value)
    {
        nint address = new IntPtr(*(void**)self);
        GCHandle handle = GCHandle.FromIntPtr(address);
        handle.Target = value;
        return self;
    }

    /// <summary>
    /// Frees the handle and zeroes the slot, as for the DuplicatesInfo handle.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeHandle(LinkDataHandle* self)
    {
        nint address = new IntPtr(*(void**)self);
        GCHandle handle = GCHandle.FromIntPtr(address);
        handle.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Same allocation as for the DuplicatesInfo slot: a handle with a null target, stored as a raw
    /// pointer.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe LinkDataHandle* AllocateHandle(LinkDataHandle* self)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(void**)self = handle.ToPointer();
        return self;
    }

    /// <summary>
    /// Reads the ManagedTormeraItemState target of the handle in self's first word.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ManagedTormeraItemState GetItemState(ItemStateHandle* self)
    {
        nint address = new IntPtr(*(void**)self);
        GCHandle handle = GCHandle.FromIntPtr(address);
        return (ManagedTormeraItemState)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeHandle(ItemStateHandle* self)
    {
        nint address = new IntPtr(*(void**)self);
        GCHandle handle = GCHandle.FromIntPtr(address);
        handle.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Allocates the item-state handle with a null target.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe ItemStateHandle* AllocateHandle(ItemStateHandle* self)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(void**)self = handle.ToPointer();
        return self;
    }

    /// <summary>
    /// Converts a zero-terminated wide string into the given code page, into storage owned by self:
    /// the pointer at offset 0 and a 128-byte inline buffer at offset 4. A null psz sets the
    /// pointer to null and converts nothing.
    /// </summary>
    internal static unsafe void ConvertWideToMultiByte(ATL.CW2AEX* self, char* psz, uint nConvertCodePage)
    {
        if (psz == null)
        {
            *(int*)self = 0;
        }
        else
        {
            char* end = psz;
            while (*(short*)end != 0)
            {
                end = end + 1;
            }

            // The length includes the terminator, and the first guess allows 4 bytes per
            // character: 40 characters plus the terminator give 164 bytes, which exceeds 128 and
            // moves to the heap.
            int length = (int)(end - psz + 1);
            int size = length * 4;
            sbyte* fixedBuffer = (sbyte*)((byte*)self + 4);
            AllocateHeapBuffer((sbyte**)self, size, fixedBuffer, 128);
            bool failed = WideCharToMultiByte(nConvertCodePage, 0U, psz, length, *(sbyte**)self, size, null, null) == 0;
            // Only when the last error is 122 is the exact size requested, with a null output and
            // zero size, followed by one more attempt.
            if (failed && GetLastError() == 122U)
            {
                size = WideCharToMultiByte(nConvertCodePage, 0U, psz, length, null, 0, null, null);
                AllocateHeapBuffer((sbyte**)self, size, fixedBuffer, 128);
                failed = WideCharToMultiByte(nConvertCodePage, 0U, psz, length, *(sbyte**)self, size, null, null) == 0;
            }

            // Any remaining failure releases a heap buffer (an inline buffer is left alone) and
            // throws through ThrowLastError.
            if (failed)
            {
                FreeHeapBuffer(*(sbyte**)self, fixedBuffer, 128);
                ThrowLastError();
            }
        }
    }

    internal static unsafe std.mk* AllocateElements(std.mm* self, uint _Count)
    {
        if (_Count > 268435455U)
        {
            ThrowCountTooLarge();
        }

        uint bytes = _Count * 16U;
        void* memory;
        if (bytes >= 4096U)
        {
            memory = AllocateAligned(bytes);
        }
        else if (bytes != 0U)
        {
            memory = @new(bytes);
        }
        else
        {
            memory = null;
        }

        return (std.mk*)memory;
    }

    /// <summary>
    /// Frees pBuff only when it is not the fixed buffer; the length parameter plays no part in the
    /// decision.
    /// </summary>
    internal static unsafe void FreeHeapBuffer(sbyte* pBuff, sbyte* pszFixedBuffer, int nFixedBufferLength)
    {
        if (pBuff != pszFixedBuffer)
        {
            free(pBuff);
        }
    }

    /// <summary>
    /// Points *ppBuff at storage of at least nLength bytes. It uses the inline buffer when nLength
    /// fits in nFixedBufferLength and a heap block otherwise. Bad arguments throw through
    /// ThrowHResult(-2147024809), and a null result throws with -2147024882, which ThrowHResult
    /// turns into a memory exception.
    /// </summary>
    internal static unsafe void AllocateHeapBuffer(sbyte** ppBuff, int nLength, sbyte* pszFixedBuffer, int nFixedBufferLength)
    {
        if (ppBuff == null)
        {
            ThrowHResult(-2147024809);
        }

        if (nLength < 0)
        {
            ThrowHResult(-2147024809);
        }

        if (pszFixedBuffer == null)
        {
            ThrowHResult(-2147024809);
        }

        // *ppBuff already points to heap memory: it is resized when still too large for the inline
        // space, or freed in favour of the inline buffer.
        if (*ppBuff != pszFixedBuffer)
        {
            if (nLength > nFixedBufferLength)
            {
                sbyte* resized = (sbyte*)_recalloc(*ppBuff, (uint)nLength, 1U);
                // The result is checked before it is assigned, so on failure *ppBuff still holds
                // the old heap block.
                if (resized == null)
                {
                    ThrowHResult(-2147024882);
                }

                *ppBuff = resized;
            }
            else
            {
                free(*ppBuff);
                *ppBuff = pszFixedBuffer;
            }
        }
        else if (nLength > nFixedBufferLength)
        {
            *ppBuff = (sbyte*)calloc((uint)nLength, 1U);
        }
        else
        {
            *ppBuff = pszFixedBuffer;
        }

        if (*ppBuff == null)
        {
            ThrowHResult(-2147024882);
        }
    }

    /// <summary>
    /// Points self's two handles (offsets 0 and 4) at the same managed objects that other's handles
    /// hold, then assigns the shared pointer at offset 8, which shares ownership. self's handles
    /// must already be allocated, because their raw values are turned back into GCHandles here.
    /// </summary>
    internal static unsafe SearchMusic.CDownloadDataHelper* CopyDownloadDataHelper(SearchMusic.CDownloadDataHelper* self,
        SearchMusic.CDownloadDataHelper* other)
    {
        DownloadingSearchLinkData linkData = ReadLinkData((LinkDataHandle*)other);
        GCHandle linkHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)self));
        linkHandle.Target = linkData;
        DuplicatesInfoHandle* duplicatesSlot = (DuplicatesInfoHandle*)((byte*)self + 4);
        DuplicatesInfo duplicates = ReadDuplicatesInfo((DuplicatesInfoHandle*)((byte*)other + 4));
        GCHandle duplicatesHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)duplicatesSlot));
        duplicatesHandle.Target = duplicates;
        AssignSharedPointer((boost.gg*)((byte*)self + 8), (boost.gg*)((byte*)other + 8));
        return self;
    }

    /// <summary>
    /// Reads the DuplicatesInfo target of the handle stored in self's first word.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe DuplicatesInfo ReadDuplicatesInfo(DuplicatesInfoHandle* self)
    {
        nint address = new IntPtr(*(void**)self);
        GCHandle handle = GCHandle.FromIntPtr(address);
        return (DuplicatesInfo)handle.Target;
    }

    /// <summary>
    /// Reads the link data target of the handle stored in self's first word.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe DownloadingSearchLinkData ReadLinkData(LinkDataHandle* self)
    {
        nint address = new IntPtr(*(void**)self);
        GCHandle handle = GCHandle.FromIntPtr(address);
        return (DownloadingSearchLinkData)handle.Target;
    }

    /// <summary>
    /// Walks the nodes from the head at offset 4 through each node's link at offset 0 and destroys
    /// the helper stored 8 bytes into each node. It then zeroes the words at offsets 4 to 16 and
    /// frees the whole block chain at offset 20 in one call, so nodes are not freed one by one.
    /// </summary>
    internal static unsafe void RemoveAllDownloadData(DownloadDataList* self)
    {
        DownloadDataList.CNode* node = *(DownloadDataList.CNode**)((byte*)self + 4);
        while (node != null)
        {
            DestroyDownloadDataHelper((SearchMusic.CDownloadDataHelper*)((byte*)node + 8));
            node = *(DownloadDataList.CNode**)node;
        }

        *(int*)((byte*)self + 12) = 0;
        *(int*)((byte*)self + 16) = 0;
        *(int*)((byte*)self + 8) = 0;
        *(int*)((byte*)self + 4) = 0;
        FreePlexChain(*(CPlex**)((byte*)self + 20));
        *(int*)((byte*)self + 20) = 0;
    }

    /// <summary>
    /// Moves the elements as raw 16-byte blocks: bit 0 of the archive's word at offset 24 clear
    /// means write, set means read. Chunks are capped at 134217727 elements, so chunk × 16 =
    /// 2147483632 still fits the int pointer step.
    /// </summary>
    internal static unsafe void SerializeDownloadData(CArchive* ar, SearchMusic.CDownloadDataHelper* pElements, int nCount)
    {
        // A nonzero count with a null array is rejected; a count of 0 with a null array passes,
        // and both loops are skipped.
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }

        uint remaining = (uint)nCount;
        SearchMusic.CDownloadDataHelper* element = pElements;
        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            while (remaining > 0U)
            {
                uint chunk = remaining < 134217727U ? remaining : 134217727U;
                WriteArchive(ar, element, chunk * 16U);
                remaining = remaining - chunk;
                element = (SearchMusic.CDownloadDataHelper*)((byte*)element + (int)(chunk * 16U));
            }
        }
        else
        {
            while (remaining > 0U)
            {
                uint chunk = remaining < 134217727U ? remaining : 134217727U;
                uint bytes = chunk * 16U;
                // A short read leaves elements only partly filled, so it throws an archive
                // exception with cause 3 instead of continuing.
                if (ReadArchive(ar, element, bytes) != bytes)
                {
                    AfxThrowArchiveException(3, null);
                }

                remaining = remaining - chunk;
                element = (SearchMusic.CDownloadDataHelper*)((byte*)element + (int)(chunk * 16U));
            }
        }
    }

    internal static unsafe void* GetUntypedDeleter(boost.detail.mo* self)
    {
        return null;
    }

    internal static unsafe void* GetDeleter(boost.detail.mo* self, type_info* type)
    {
        return null;
    }

    internal static unsafe void* GetLocalDeleter(boost.detail.mo* self, type_info* type)
    {
        return null;
    }

    /// <summary>
    /// The converter pointer is at offset 12 of the control block and is released with a sized
    /// delete of 4 bytes.
    /// </summary>
    internal static unsafe void DisposeConverter(boost.detail.mo* self)
    {
        INativeToManagedConverter* converter = *(INativeToManagedConverter**)((byte*)self + 12);
        delete(converter, 4U);
    }

    internal static unsafe void* GetUntypedDeleter(boost.detail.mp* self)
    {
        return null;
    }

    internal static unsafe void* GetDeleter(boost.detail.mp* self, type_info* type)
    {
        return null;
    }

    internal static unsafe void* GetLocalDeleter(boost.detail.mp* self, type_info* type)
    {
        return null;
    }

    /// <summary>
    /// Releases the converter with the same 4-byte sized delete that DisposeConverter uses.
    /// </summary>
    internal static unsafe void DeleteConverter(INativeToManagedConverter* converter)
    {
        delete(converter, 4U);
    }

    internal static unsafe void DestroyTrivial(CObject* self)
    {
    }

    /// <summary>
    /// Builds a negative code from the last error by keeping its low 16 bits, setting 7 in bits 16
    /// to 18 and setting the sign bit. Error 5 gives 0x80070005, which is -2147024891. A value that
    /// is already zero or negative as an int passes through unchanged.
    /// </summary>
    internal static void ThrowLastError()
    {
        uint error = GetLastError();
        uint hr = (int)error <= 0 ? error : error & 65535U | 458752U | 2147483648U;
        ThrowHResult((int)hr);
    }

    /// <summary>
    /// Registers DestroyStaticPostDllMain to run from the exit-callback list.
    /// </summary>
    internal static unsafe void RegisterExitHandler()
    {
        _atexit_m((delegate*<void>)(&DestroyStaticPostDllMain));
    }

    /// <summary>
    /// Copies the native key into a managed string up to its first zero character and stores the
    /// bool under that name on the shared Config.Instance.
    /// </summary>
    internal static unsafe void SetConfigBool(ATL.CStringT* key, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        IConfig config = Config.Instance;
        string name = new string(GetStringBuffer((ATL.CSimpleStringT*)key));
        config.Set(name, value);
    }

    /// <summary>
    /// Looks the key up as a double on Config.Instance, using the same key conversion as
    /// SetConfigBool.
    /// </summary>
    internal static unsafe double GetConfigDouble(ATL.CStringT* key)
    {
        IConfig config = Config.Instance;
        string name = new string(GetStringBuffer((ATL.CSimpleStringT*)key));
        return config.GetDouble(name);
    }

    /// <summary>
    /// Reads the key as a flag through Config.Is, using the same key conversion.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetConfigBool(ATL.CStringT* key)
    {
        IConfig config = Config.Instance;
        string name = new string(GetStringBuffer((ATL.CSimpleStringT*)key));
        return config.Is(name);
    }

    /// <summary>
    /// Stores AfxIsModuleDll's result in the first word and the instance handle in the second.
    /// InternalDllMain is called with reason 1 only when that flag is nonzero, and
    /// DestroyPostDllMain uses the same flag and handle to send reason 0, so the two calls stay
    /// paired.
    /// </summary>
    internal static unsafe PostDllMain* ConstructPostDllMain(PostDllMain* self)
    {
        *(int*)self = 0;
        *(int*)self = AfxIsModuleDll();
        HINSTANCE__* instance = AfxGetInstanceHandleHelper();
        *(HINSTANCE__**)((byte*)self + 4) = instance;
        if (*(int*)self != 0)
        {
            InternalDllMain(instance, 1U, null);
        }

        return self;
    }

    /// <summary>
    /// Sends reason 0 only when construction sent reason 1, using the instance handle saved then.
    /// </summary>
    internal static unsafe void DestroyPostDllMain(PostDllMain* self)
    {
        if (*(int*)self != 0)
        {
            InternalDllMain(*(HINSTANCE__**)((byte*)self + 4), 0U, null);
        }
    }

    /// <summary>
    /// Calls RawDllMain with reason 1 and a null instance and returns self.
    /// </summary>
    internal static unsafe PostRawDllMain* ConstructPostRawDllMain(PostRawDllMain* self)
    {
        RawDllMain(null, 1U, null);
        return self;
    }

    /// <summary>
    /// Calls RawDllMain with reason 1 now and registers DetachRawDllMain, so the matching reason-0
    /// call runs from the exit list.
    /// </summary>
    internal static unsafe void AttachRawDllMain()
    {
        RawDllMain(null, 1U, null);
        _atexit_m((delegate*<void>)(&DetachRawDllMain));
    }

    internal static unsafe void DetachRawDllMain()
    {
        RawDllMain(null, 0U, null);
    }

    /// <summary>
    /// Registers FreeFacetList to run from the exit-callback list.
    /// </summary>
    internal static unsafe void RegisterFacetCleanup()
    {
        _atexit_m((delegate*<void>)(&FreeFacetList));
    }

    /// <summary>
    /// Builds an 8-byte node holding the current head at offset 0 and _This at offset 4. The
    /// finally deletes the node only when the try body did not complete, so an exception cannot
    /// leak it.
    /// </summary>
    internal static unsafe void RegisterFacet(std._Facet_base* _This)
    {
        std._Fac_node* node = (std._Fac_node*)@new(8U);
        bool constructed = false;
        std._Fac_node* result;
        try
        {
            if (node != null)
            {
                *(std._Fac_node**)node = facetListHead;
                *(std._Facet_base**)((byte*)node + 4) = _This;
                result = node;
            }
            else
            {
                result = null;
            }

            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(node, 8U);
            }
        }

        // Pushes the node onto the front of the facet list; facetListHead is the list head.
        facetListHead = result;
    }

    /// <summary>
    /// Filters a native exception by the first word of its record. For any other code it returns 0
    /// so the search continues. For the matching code it publishes the record and the context word
    /// from offset 4 as the current exception and calls terminate.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SecurityPermission(SecurityAction.Assert, UnmanagedCode = true)]
    internal static unsafe int TerminateOnCppException(_EXCEPTION_POINTERS* pExPtrs)
    {
        EHExceptionRecord* record = *(EHExceptionRecord**)pExPtrs;
        if (*(int*)record != -529697949)
        {
            return 0;
        }

        *__current_exception() = record;
        *__current_exception_context() = *(void**)((byte*)pExPtrs + 4);
        terminate();
        return 0;
    }

    /// <summary>
    /// Returns the lock handle boxed as a GCHandle, or null when no lock has been created.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ValueType GetLockHandle()
    {
        if (lockHandle != null)
        {
            nint address = new IntPtr(lockHandle);
            return (ValueType)GCHandle.FromIntPtr(address);
        }

        return null;
    }

    /// <summary>
    /// Clears lockHandle first and then lets StoreLockObject keep the new object.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void SetLockObject(object value)
    {
        lockHandle = null;
        StoreLockObject(value);
    }

    /// <summary>
    /// The lock counts as present whenever GetLockObject returns a non-null object.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockInitialized()
    {
        return GetLockObject() != null;
    }

    /// <summary>
    /// Creates the lock object on first use and restarts the count at 0, then counts this
    /// reference. Two calls with no release in between leave the count at 2.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void AddLockReference()
    {
        if (!IsLockInitialized())
        {
            SetLockObject(new object());
            lockReferenceCount = 0;
        }

        lockReferenceCount = lockReferenceCount + 1;
    }

    /// <summary>
    /// Each AddLockReference needs one matching call here; the handle is freed when the count
    /// reaches 0.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ReleaseLockReference()
    {
        lockReferenceCount = lockReferenceCount - 1;
        if (lockReferenceCount == 0)
        {
            FreeLockHandle();
        }
    }

    /// <summary>
    /// Enters the Monitor on the shared lock object, which must exist.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void EnterLock()
    {
        Monitor.Enter(GetLockObject());
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ExitLock()
    {
        Monitor.Exit(GetLockObject());
    }

    /// <summary>
    /// Enters only when the lock exists and reports whether it did. _atexit_helper uses this to
    /// decide whether to touch the list at all and pairs it with TryExitLock in a finally.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        bool entered = false;
        if (IsLockInitialized())
        {
            EnterLock();
            entered = true;
        }

        return entered;
    }

    /// <summary>
    /// Leaves the Monitor only when the lock exists, mirroring TryEnterLock.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool exited = false;
        if (IsLockInitialized())
        {
            ExitLock();
            exited = true;
        }

        return exited;
    }

    /// <summary>
    /// Adds a reference, creating the lock if needed, and reports whether a lock object now exists.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitializeLock()
    {
        AddLockReference();
        return IsLockInitialized();
    }

    /// <summary>
    /// Drops one reference taken by InitializeLock.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ReleaseLock()
    {
        ReleaseLockReference();
    }

    /// <summary>
    /// Appends func to an exit-callback list held as a block of 4-byte entries. Begin and end are
    /// stored encoded, and the capacity is counted in entries. Under the module lock it decodes
    /// both pointers, grows the block when it is full, stores func at the end and re-encodes both
    /// pointers. It returns 0 when func was stored, and -1 for a null func, a missing lock or a
    /// failed growth.
    /// </summary>
    [SecurityCritical]
    internal static unsafe int _atexit_helper(delegate*<void> func, uint* __pexit_list_size,
        void*** __ponexitend_e, void*** __ponexitbegin_e)
    {
        delegate*<void> registered = null;
        if (func == null)
        {
            return -1;
        }

        if (TryEnterLock())
        {
            try
            {
                try
                {
                    void** begin = (void**)DecodePointer(*__ponexitbegin_e);
                    void** end = (void**)DecodePointer(*__ponexitend_e);
                    // The byte distance between end and begin; shifting it right by 2 gives the
                    // number of entries used.
                    int usedBytes = (int)((nint)end - (nint)begin);
                    // Growth starts when no free entry remains: with capacity 32 and 31 entries
                    // used, 31 < 31 is false and the append fits; with 32 used, 31 < 32 grows the
                    // block first.
                    if (*__pexit_list_size - 1 < (uint)usedBytes >> 2)
                    {
                        try
                        {
                            // Grows by the current byte size, capped at 2048 bytes per step, and
                            // raises the capacity by the matching number of entries, capped at
                            // 512. For example 32 entries (128 bytes) become 64 entries in 256
                            // bytes, and 1024 entries (4096 bytes) become 1536 entries in 6144
                            // bytes.
                            uint currentBytes = *__pexit_list_size * 4;
                            uint growth = currentBytes < 2048U ? currentBytes : 2048U;
                            IntPtr newSize = new IntPtr((int)(currentBytes + growth));
                            IntPtr reallocated = Marshal.ReAllocHGlobal(new IntPtr(begin), newSize);
                            end = (void**)((byte*)reallocated.ToPointer() + usedBytes);
                            begin = (void**)reallocated.ToPointer();
                            uint size = *__pexit_list_size;
                            uint extra = 512U < size ? 512U : size;
                            *__pexit_list_size = size + extra;
                        }
                        catch (OutOfMemoryException)
                        {
                            // If that fails, it tries a smaller step of 16 bytes, room for the 4
                            // entries the counter grows by.
                            IntPtr newSize = new IntPtr(*(int*)__pexit_list_size * 4 + 16);
                            IntPtr reallocated = Marshal.ReAllocHGlobal(new IntPtr(begin), newSize);
                            // The used size is measured from the old pointers before begin is
                            // replaced, so end keeps its position in the moved block.
                            end = (void**)((byte*)reallocated.ToPointer() + ((byte*)end - (byte*)begin));
                            begin = (void**)reallocated.ToPointer();
                            *__pexit_list_size = *__pexit_list_size + 4;
                        }
                    }

                    *end = func;
                    end = end + 1;
                    // Recording func here is what makes the method return 0. If anything above
                    // threw OutOfMemoryException, the inner catch swallows it and -1 is returned.
                    registered = func;
                    *__ponexitbegin_e = (void**)EncodePointer(begin);
                    *__ponexitend_e = (void**)EncodePointer(end);
                }
                catch (OutOfMemoryException)
                {
                }
            }
            finally
            {
                // The finally leaves the lock even when growing throws, so a failed registration
                // never leaves the Monitor held.
                TryExitLock();
            }

            if (registered != null)
            {
                return 0;
            }
        }

        return -1;
    }

    /// <summary>
    /// Takes a lock reference and sets up a 128-byte block of 32 entries with begin equal to end,
    /// both encoded. It returns 1 on success and 0 if the lock is unavailable.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        int result = 0;
        if (InitializeLock())
        {
            IntPtr memory = Marshal.AllocHGlobal(128);
            __onexitbegin_m = (void**)EncodePointer(memory.ToPointer());
            __onexitend_m = __onexitbegin_m;
            __exit_list_size = 32U;
            result = 1;
        }

        return result;
    }

    /// <summary>
    /// Same setup for the app-domain list, but it returns 1 even when no lock exists, in which case
    /// the list pointers are left as they were.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        if (InitializeLock())
        {
            IntPtr memory = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (void**)EncodePointer(memory.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32U;
        }

        return 1;
    }

    /// <summary>
    /// Wraps both the exception that stopped the load and the one raised while cleaning up, so
    /// neither is lost.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
    {
        throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException(
            "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n",
            innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// Adds the handler to the uninitializer's handler list.
    /// </summary>
    internal static void RegisterModuleUninitializer(EventHandler handler)
    {
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Reads the native GUID field by field: a 32-bit value, two 16-bit values and eight single
    /// bytes, in host byte order, so the managed Guid holds the same value as the 16 native bytes
    /// on this little-endian layout.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Guid ToGuid(_GUID* guid)
    {
        byte* bytes = (byte*)guid;
        return new Guid(*(uint*)guid, *(ushort*)(bytes + 4), *(ushort*)(bytes + 6), *(bytes + 8), *(bytes + 9),
            *(bytes + 10), *(bytes + 11), *(bytes + 12), *(bytes + 13), *(bytes + 14), *(bytes + 15));
    }

    /// <summary>
    /// Returns false while __scrt_native_dllmain_reason is 0 or 1, and true for any other value.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        switch (__scrt_native_dllmain_reason)
        {
            case 0:
            case 1:
                return false;
        }

        return true;
    }

    /// <summary>
    /// Ignores the cookie and returns 0; the call only keeps a value alive.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe int KeepAliveCallback(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// True when per-process initializers exist and have not run, or when native initializers
    /// exist, have not run and native startup is still uninitialized. &amp;&amp; binds tighter than
    /// ||, so the startup-state check applies only to the second half.
    /// </summary>
    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CanInitializeNative()
    {
        return HasPerProcessInitializers() && !perProcessInitialized || HasNativeInitializers() && !nativeInitialized &&
               __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized;
    }

    /// <summary>
    /// Returns startupFinished unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GetStartupFlag()
    {
        return startupFinished;
    }

    /// <summary>
    /// This Reset method and the ones below each put a single marker back to its starting value;
    /// none touches another marker.
    /// </summary>
    internal static void ResetPerAppDomainInitialized()
    {
        perAppDomainInitialized = 0;
    }

    internal static void ResetUninitialized()
    {
        uninitialized = 0;
    }

    internal static void ResetInitializedFlag()
    {
        initializedFlag = false;
    }

    internal static void ResetPerAppDomainProgress()
    {
        perAppDomainProgress = CrtImplementationDetails.Progress.NotStarted;
    }

    internal static void ResetPerProcessProgress()
    {
        perProcessProgress = CrtImplementationDetails.Progress.NotStarted;
    }

    internal static void ResetVtablesProgress()
    {
        vtablesProgress = CrtImplementationDetails.Progress.NotStarted;
    }

    internal static void ResetNativeProgress()
    {
        nativeProgress = CrtImplementationDetails.Progress.NotStarted;
    }

    /// <summary>
    /// The message slot is set before StartDefaultDomain runs, so a failure reported from that slot
    /// afterwards names the default-domain step.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe void InitializeDefaultDomain(CrtImplementationDetails.LanguageSupport* self)
    {
        SetMessageString((MessageHandle*)self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        StartDefaultDomain();
    }

    /// <summary>
    /// Runs the app-domain exit callbacks.
    /// </summary>
    [SecurityCritical]
    internal static void RunAppDomainExitCallbacks()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs the process-wide exit callbacks and clears perProcessInitialized and nativeInitialized.
    /// The C runtime is shut down with _cexit only when this module started it, and the startup
    /// state returns to uninitialized so CanInitializeNative sees native startup as pending again.
    /// </summary>
    [SecurityCritical]
    internal static unsafe int RunExitCallbacks(void* cookie)
    {
        _exit_callback();
        perProcessInitialized = false;
        if (nativeStartedByModule)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            nativeStartedByModule = false;
        }

        nativeInitialized = false;
        return 0;
    }

    /// <summary>
    /// Acts only when per-domain startup finished, and Interlocked.Exchange lets just the first
    /// call through. The domain counter is decremented before this domain's callbacks run, and the
    /// domain that takes it to 0 also tears down the default domain. With two domains started, the
    /// first unload leaves 1 and runs only its callbacks; the second reaches 0 and also calls
    /// ExitDefaultDomain.
    /// </summary>
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [PrePrepareMethod]
    internal static void OnDomainUnload(object sender, EventArgs e)
    {
        if (perAppDomainInitialized != 0 && Interlocked.Exchange(ref uninitialized, 1) == 0)
        {
            bool lastDomain = Interlocked.Decrement(ref startedDomainCount) == 0;
            RunAppDomainExitCallbacks();
            if (lastDomain)
            {
                ExitDefaultDomain();
            }
        }
    }

    /// <summary>
    /// Undoes the started-domain count the same way OnDomainUnload does. If that cleanup throws,
    /// both the load failure and the cleanup failure are thrown together through
    /// ThrowNestedModuleLoadException.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void CleanupAfterFailure(CrtImplementationDetails.LanguageSupport* self, Exception innerException)
    {
        try
        {
            bool lastDomain = Interlocked.Decrement(ref startedDomainCount) == 0;
            RunAppDomainExitCallbacks();
            if (lastDomain)
            {
                ExitDefaultDomain();
            }
        }
        catch (Exception nestedException)
        {
            ThrowNestedModuleLoadException(innerException, nestedException);
        }
    }

    /// <summary>
    /// Gives the object its message handle, which SetMessageString and GetMessageString rely on.
    /// </summary>
    [SecurityCritical]
    internal static unsafe CrtImplementationDetails.LanguageSupport* ConstructLanguageSupport(CrtImplementationDetails.LanguageSupport* self)
    {
        AllocateHandle((MessageHandle*)self);
        return self;
    }

    /// <summary>
    /// Frees the message handle and zeroes its slot.
    /// </summary>
    [SecurityCritical]
    internal static unsafe void DestroyLanguageSupport(CrtImplementationDetails.LanguageSupport* self)
    {
        FreeHandle((MessageHandle*)self);
    }

    /// <summary>
    /// Sets a general failure message, counts this domain as started, then runs the start sequence.
    /// On failure it undoes the count when one was taken and throws a module-load exception
    /// carrying the message current at that moment.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void InitializeLanguageSupport(CrtImplementationDetails.LanguageSupport* self)
    {
        bool incremented = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetMessageString((MessageHandle*)self, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref startedDomainCount);
                incremented = true;
            }

            RunStartSequence(self);
        }
        catch (Exception innerException)
        {
            if (incremented)
            {
                CleanupAfterFailure(self, innerException);
            }

            ThrowModuleLoadException(GetMessageString((MessageHandle*)self), innerException);
        }
    }

    /// <summary>
    /// Returns the string target of the handle in self's first word.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe string GetMessageString(MessageHandle* self)
    {
        nint address = new IntPtr(*(void**)self);
        GCHandle handle = GCHandle.FromIntPtr(address);
        return (string)handle.Target;
    }

    /// <summary>
    /// Replaces the message text while keeping the same handle.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe MessageHandle* SetMessageString(MessageHandle* self, string value)
    {
        nint address = new IntPtr(*(void**)self);
        GCHandle handle = GCHandle.FromIntPtr(address);
        handle.Target = value;
        return self;
    }

    /// <summary>
    /// Frees the message handle and zeroes the stored word.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeHandle(MessageHandle* self)
    {
        nint address = new IntPtr(*(void**)self);
        GCHandle handle = GCHandle.FromIntPtr(address);
        handle.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Allocates a handle with a null target; SetMessageString fills in the text later.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe MessageHandle* AllocateHandle(MessageHandle* self)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(void**)self = handle.ToPointer();
        return self;
    }

    /// <summary>
    /// Gets the module handle of the module that defines CrtImplementationDetails.ThisModule.
    /// </summary>
    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Treats the pointer value as a metadata method token, resolves it in this module and returns
    /// the method's native entry point. The value passed in must be a token, not a callable
    /// address.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        ModuleHandle module = GetThisModuleHandle();
        RuntimeMethodHandle method = module.ResolveMethodHandle((int)methodToken);
        IntPtr pointer = method.GetFunctionPointer();
        return (delegate*<void*>)pointer.ToPointer();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsReportingConfigured()
    {
        // Each check compares two fixed strings; 0 from CompareText means they are equal.
        return CompareText(new string(reportingSetting), new string(reportingConfiguredValue), 0) == 0;
    }

    /// <summary>
    /// True when reportingSetting and reportingEnabledValue compare equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsReportingEnabled()
    {
        return CompareText(new string(reportingSetting), new string(reportingEnabledValue), 0) == 0;
    }

    /// <summary>
    /// Returns 0, so the exception keeps propagating, unless reportingSetting matches both
    /// reportingEnabledValue and reportingConfiguredValue. In that case it hands the exception to
    /// crExceptionFilter, ends the process with exit code 1, and returns 1.
    /// </summary>
    internal static unsafe int FilterCrashException(uint exceptionCode, _EXCEPTION_POINTERS* pep)
    {
        if (!IsReportingEnabled())
        {
            return 0;
        }

        if (!IsReportingConfigured())
        {
            return 0;
        }

        crExceptionFilter(exceptionCode, pep);
        TerminateProcess(GetCurrentProcess(), 1U);
        return 1;
    }
}
