/*
 * Provides the native runtime bindings and the helper routines for a graph object that stores
 * named signals, their sample vectors and running statistics in raw memory addressed by byte
 * offsets. Extern declarations bind C and C++ runtime entry points for strings, streams,
 * exceptions, memory and maths, and fixed-address static fields hold module startup and shutdown
 * state. Module load goes through Initialize, which records a failure message in a handle-backed
 * slot, counts itself in ff and calls mc; Cleanup and DomainUnload undo that count. The DAGraph
 * routines read fields at fixed offsets and use typed vector helpers, each of which addresses its
 * elements through first, last and end-of-storage words at +12, +16 and +20. Statistics are
 * updated one sample at a time and can be rebuilt from the stored samples.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;


internal partial class Module1
{
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public extern static unsafe void* _getFiberPtrId();

	/// <summary>
	/// Each static field below carries FixedAddressValueType, so the runtime keeps its value at one
	/// address for the life of the app domain and native code can hold a pointer to it.
	/// </summary>
	[FixedAddressValueType]
	internal static int domainUnloaded;

	/// <summary>
	/// en, es, ex and fa all hold a Progress.State; lv, lt, ls and lu reset them to InitialUnknown,
	/// one field each.
	/// </summary>
	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State en;

	/// <summary>
	/// lr clears this flag to false.
	/// </summary>
	[FixedAddressValueType]
	internal static bool ep;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State es;

	/// <summary>
	/// DomainUnload does nothing while this is 0; lp sets it to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int eu;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State ex;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State fa;

	/// <summary>
	/// Together with the begin and end pointers below, this describes the app-domain exit list that
	/// _initatexit_app_domain creates: begin is stored only in the form _encode_pointer returns,
	/// end starts equal to begin, and the size is set to 32 entries for a 128-byte block.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// my converts this pointer back into a GCHandle with GCHandle.FromIntPtr, or returns null when
	/// it is null; nd sets it to null before it calls mz.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* gi;

	/// <summary>
	/// Counter that nd raises on every call and nf lowers. nd resets it to 0 before its increment
	/// when nc reports false, and nf calls nb when the count returns to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int gj;

	/// <summary>
	/// In the DllImport declarations that follow, a ThisCall binding passes p0 as the native object
	/// the call acts on, and SetLastError asks the marshaller to keep the last Win32 error after
	/// each call.
	/// </summary>
	[DllImport("msvcr90.dll", EntryPoint = "_amsg_exit", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static void _amsg_exit(int p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public extern static void __security_init_cookie();

	/// <summary>
	/// Blocks the calling thread for p0 milliseconds.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint = "Sleep", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static void Sleep(uint p0);

	/// <summary>
	/// Initialize passes the message from gcroot_get and the caught exception, or null, to this
	/// two-argument form.
	/// </summary>
	[DllImport("msvcm90.dll", EntryPoint = "?ThrowModuleLoadException@<CrtImplementationDetails>@@$$FYMXP$AAVString@System@@P$AAVException@3@@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static void ThrowModuleLoadException(string p0, Exception p1);

	[DllImport("msvcm90.dll", EntryPoint = "?ThrowModuleLoadException@<CrtImplementationDetails>@@$$FYMXP$AAVString@System@@@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static void ThrowModuleLoadException(string p0);

	[DllImport("msvcr90.dll", EntryPoint = "abort", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static void abort();

	/// <summary>
	/// Cleanup uses this to report a failure during cleanup together with the exception that caused
	/// the cleanup, or with null when the second exception is not a System.Exception.
	/// </summary>
	[DllImport("msvcm90.dll", EntryPoint = "?ThrowNestedModuleLoadException@<CrtImplementationDetails>@@$$FYMXP$AAVException@System@@0@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static void ThrowNestedModuleLoadException(Exception p0, Exception p1);

	/// <summary>
	/// RegisterUnloadEvents passes DomainUnload here as the handler.
	/// </summary>
	[DllImport("msvcm90.dll", EntryPoint = "?RegisterModuleUninitializer@<CrtImplementationDetails>@@$$FYMXP$AAVEventHandler@System@@@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static void RegisterModuleUninitializer(EventHandler p0);

	/// <summary>
	/// UninitializeDefaultDomain calls this only while fi is set, then marks native startup as
	/// uninitialized.
	/// </summary>
	[DllImport("msvcr90.dll", EntryPoint = "_cexit", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static void _cexit();

	[DllImport("msvcr90.dll", EntryPoint = "?terminate@@YAXXZ", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static void terminate();

	[DllImport("msvcp90.dll", EntryPoint = "??0?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@ABV01@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.r* string_ctor(std.r* p0, std.r* p1);

	[DllImport("msvcp90.dll", EntryPoint = "??1?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@XZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void string_dtor(std.r* p0);

	[DllImport("msvcp90.dll", EntryPoint = "?c_str@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBEPBDXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe sbyte* string_c_str(std.r* p0);

	[DllImport("msvcr90.dll", EntryPoint = "??2@YAPAXI@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void* @new(uint p0);

	/// <summary>
	/// The vector release helpers tm, tx, ui, us, vj, yu and xh all free their block through this,
	/// and none of them uses its count argument.
	/// </summary>
	[DllImport("msvcr90.dll", EntryPoint = "??3@YAXPAX@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void delete(void* p0);

	[DllImport("msvcr90.dll", EntryPoint = "??_V@YAXPAX@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void delete_array(void* p0);

	[DllImport("msvcr90.dll", EntryPoint = "??0exception@std@@QAE@ABV01@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.exception* exception_ctor(std.exception* p0, std.exception* p1);

	[DllImport("msvcr90.dll", EntryPoint = "??1exception@std@@UAE@XZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void exception_dtor(std.exception* p0);

	/// <summary>
	/// _initatexit_m and _initatexit_app_domain keep their exit-list begin pointer only in the form
	/// this call returns.
	/// </summary>
	[DllImport("msvcr90.dll", EntryPoint = "_encode_pointer", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void* _encode_pointer(void* p0);

	[DllImport("msvcr90.dll", EntryPoint = "_decode_pointer", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void* _decode_pointer(void* p0);

	[DllImport("msvcr90.dll", EntryPoint = "_encoded_null", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void* _encoded_null();

	[DllImport("msvcr90.dll", EntryPoint = "__FrameUnwindFilter", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	/// <summary>
	/// The U1 return marshalling reads the native one-byte bool; ios_base_good, ios_base_fail and
	/// uncaught_exception are declared the same way.
	/// </summary>
	[DllImport("msvcr90.dll", EntryPoint = "_initterm_e", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	public extern static unsafe bool _initterm_e(int* p0, int* p1);

	[DllImport("msvcr90.dll", EntryPoint = "_is_c_termination_complete", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static int _is_c_termination_complete();

	[DllImport("msvcp90.dll", EntryPoint = "?good@ios_base@std@@QBE_NXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	public extern static unsafe bool ios_base_good(std.ios_base* p0);

	[DllImport("msvcp90.dll", EntryPoint = "?fail@ios_base@std@@QBE_NXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	public extern static unsafe bool ios_base_fail(std.ios_base* p0);

	[DllImport("msvcp90.dll", EntryPoint = "?flags@ios_base@std@@QBEHXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int ios_base_flags(std.ios_base* p0);

	[DllImport("msvcp90.dll", EntryPoint = "?width@ios_base@std@@QBEHXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int ios_base_width(std.ios_base* p0);

	[DllImport("msvcp90.dll", EntryPoint = "?width@ios_base@std@@QAEHH@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int ios_base_width(std.ios_base* p0, int p1);

	[DllImport("msvcp90.dll", EntryPoint = "??_D?$basic_ofstream@DU?$char_traits@D@std@@@std@@QAEXXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void ofstream_vbase_dtor(std.bp* p0);

	[DllImport("msvcp90.dll", EntryPoint = "??_D?$basic_ifstream@DU?$char_traits@D@std@@@std@@QAEXXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void ifstream_vbase_dtor(std.bq* p0);

	[DllImport("msvcp90.dll", EntryPoint = "??0?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@XZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.r* string_ctor(std.r* p0);

	[DllImport("msvcp90.dll", EntryPoint = "??0?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@PBDI@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.r* string_ctor(std.r* p0, sbyte* p1, uint p2);

	[DllImport("msvcp90.dll", EntryPoint = "??0?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@PBD@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.r* string_ctor(std.r* p0, sbyte* p1);

	[DllImport("msvcp90.dll", EntryPoint = "??4?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAEAAV01@ABV01@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.r* string_assign(std.r* p0, std.r* p1);

	[DllImport("msvcp90.dll", EntryPoint = "??4?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAEAAV01@PBD@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.r* string_assign(std.r* p0, sbyte* p1);

	[DllImport("msvcp90.dll", EntryPoint = "??Y?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAEAAV01@ABV01@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.r* string_append(std.r* p0, std.r* p1);

	[DllImport("msvcp90.dll", EntryPoint = "??Y?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAEAAV01@PBD@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.r* string_append(std.r* p0, sbyte* p1);

	[DllImport("msvcp90.dll", EntryPoint = "??A?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAEAADI@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe sbyte* string_at(std.r* p0, uint p1);

	[DllImport("msvcp90.dll", EntryPoint = "?size@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBEIXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe uint string_size(std.r* p0);

	[DllImport("msvcp90.dll", EntryPoint = "?resize@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAEXI@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void string_resize(std.r* p0, uint p1);

	[DllImport("msvcp90.dll", EntryPoint = "?find@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBEIPBDI@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe uint string_find(std.r* p0, sbyte* p1, uint p2);

	[DllImport("msvcp90.dll", EntryPoint = "?substr@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBE?AV12@II@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.r* string_substr(std.r* p0, std.r* p1, uint p2, uint p3);

	[DllImport("msvcp90.dll", EntryPoint = "?compare@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBEHABV12@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int string_compare(std.r* p0, std.r* p1);

	[DllImport("msvcp90.dll", EntryPoint = "?setstate@?$basic_ios@DU?$char_traits@D@std@@@std@@QAEXH_N@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void ios_setstate(std.aa* p0, int p1, [MarshalAs(UnmanagedType.U1)] bool p2);

	[DllImport("msvcp90.dll", EntryPoint = "?rdbuf@?$basic_ios@DU?$char_traits@D@std@@@std@@QBEPAV?$basic_streambuf@DU?$char_traits@D@std@@2@XZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.ab* ios_rdbuf(std.aa* p0);

	[DllImport("msvcp90.dll", EntryPoint = "?flush@?$basic_ostream@DU?$char_traits@D@std@@@std@@QAEAAV12@XZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.w* ostream_flush(std.w* p0);

	[DllImport("msvcp90.dll", EntryPoint = "?read@?$basic_istream@DU?$char_traits@D@std@@@std@@QAEAAV12@PADH@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.u* istream_read(std.u* p0, sbyte* p1, int p2);

	[DllImport("msvcp90.dll", EntryPoint = "??0?$basic_ifstream@DU?$char_traits@D@std@@@std@@QAE@PBDHH@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.bq* ifstream_ctor(std.bq* p0, sbyte* p1, int p2, int p3, int p4);

	[DllImport("msvcp90.dll", EntryPoint = "?close@?$basic_ifstream@DU?$char_traits@D@std@@@std@@QAEXXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void ifstream_close(std.bq* p0);

	[DllImport("msvcp90.dll", EntryPoint = "??0?$basic_ofstream@DU?$char_traits@D@std@@@std@@QAE@PBDHH@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.bp* ofstream_ctor(std.bp* p0, sbyte* p1, int p2, int p3, int p4);

	[DllImport("msvcp90.dll", EntryPoint = "?close@?$basic_ofstream@DU?$char_traits@D@std@@@std@@QAEXXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void ofstream_close(std.bp* p0);

	[DllImport("msvcp90.dll", EntryPoint = "??0?$allocator@D@std@@QAE@XZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.ac* allocator_ctor(std.ac* p0);

	[DllImport("msvcp90.dll", EntryPoint = "?sputc@?$basic_streambuf@DU?$char_traits@D@std@@@std@@QAEHD@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int streambuf_sputc(std.ab* p0, sbyte p1);

	[DllImport("msvcp90.dll", EntryPoint = "?_Lock@?$basic_streambuf@DU?$char_traits@D@std@@@std@@UAEXXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void streambuf_Lock(std.ab* p0);

	[DllImport("msvcp90.dll", EntryPoint = "?deallocate@?$allocator@D@std@@QAEXPADI@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void allocator_deallocate(std.ac* p0, sbyte* p1, uint p2);

	[DllImport("msvcp90.dll", EntryPoint = "?allocate@?$allocator@D@std@@QAEPADI@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe sbyte* allocator_allocate(std.ac* p0, uint p1);

	[DllImport("msvcp90.dll", EntryPoint = "?_Unlock@?$basic_streambuf@DU?$char_traits@D@std@@@std@@UAEXXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void streambuf_Unlock(std.ab* p0);

	[DllImport("msvcp90.dll", EntryPoint = "?tie@?$basic_ios@DU?$char_traits@D@std@@@std@@QBEPAV?$basic_ostream@DU?$char_traits@D@std@@2@XZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.w* ios_tie(std.aa* p0);

	[DllImport("msvcp90.dll", EntryPoint = "?_Osfx@?$basic_ostream@DU?$char_traits@D@std@@@std@@QAEXXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void ostream_Osfx(std.w* p0);

	[DllImport("msvcp90.dll", EntryPoint = "?max_size@?$allocator@D@std@@QBEIXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe uint allocator_max_size(std.ac* p0);

	[DllImport("msvcp90.dll", EntryPoint = "?fill@?$basic_ios@DU?$char_traits@D@std@@@std@@QBEDXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe sbyte ios_fill(std.aa* p0);

	[DllImport("msvcp90.dll", EntryPoint = "?swap@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAEXAAV12@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void string_swap(std.r* p0, std.r* p1);

	[DllImport("msvcr90.dll", EntryPoint = "__CxxQueryExceptionSize", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static int __CxxQueryExceptionSize();

	[DllImport("msvcr90.dll", EntryPoint = "__CxxDetectRethrow", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int __CxxDetectRethrow(void* p0);

	[DllImport("msvcr90.dll", EntryPoint = "_CxxThrowException", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public extern static unsafe int deflate(z_stream_s* p0, int p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public extern static unsafe int inflateEnd(z_stream_s* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcr90.dll", EntryPoint = "__CxxUnregisterExceptionObject", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	public extern static unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

	/// <summary>
	/// acos and sqrt take and return double. The float helpers acosf and sqrtf widen to double,
	/// call these and narrow the result.
	/// </summary>
	[DllImport("msvcr90.dll", EntryPoint = "acos", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static double acos(double p0);

	[DllImport("msvcr90.dll", EntryPoint = "__CxxExceptionFilter", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public extern static unsafe int deflateInit_(z_stream_s* p0, int p1, sbyte* p2, int p3);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public extern static unsafe int inflate(z_stream_s* p0, int p1);

	/// <summary>
	/// Handler called by the At bounds checks and by the deref, increment, decrement, compare,
	/// difference and add_assign iterator checks in this class when an index or iterator is
	/// invalid.
	/// </summary>
	[DllImport("msvcr90.dll", EntryPoint = "_invalid_parameter_noinfo", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static void _invalid_parameter_noinfo();

	[DllImport("msvcr90.dll", EntryPoint = "vsprintf_s", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int vsprintf_s(sbyte* p0, uint p1, sbyte* p2, sbyte* p3);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public extern static unsafe int deflateEnd(z_stream_s* p0);

	[DllImport("msvcr90.dll", EntryPoint = "__CxxRegisterExceptionObject", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

	[DllImport("msvcr90.dll", EntryPoint = "sqrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static double sqrt(double p0);

	[DllImport("msvcr90.dll", EntryPoint = "?uncaught_exception@std@@YA_NXZ", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	public extern static bool uncaught_exception();

	[DllImport("msvcr90.dll", EntryPoint = "??0exception@std@@QAE@ABQBD@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.exception* exception_ctor(std.exception* p0, sbyte** p1);

	[DllImport("msvcr90.dll", EntryPoint = "??0exception@std@@QAE@XZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.exception* exception_ctor(std.exception* p0);

	[DllImport("msvcr90.dll", EntryPoint = "??4exception@std@@QAEAAV01@ABV01@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.exception* exception_assign(std.exception* p0, std.exception* p1);

	[DllImport("msvcr90.dll", EntryPoint = "?what@exception@std@@UBEPBDXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe sbyte* exception_what(std.exception* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public extern static unsafe int inflateInit_(z_stream_s* p0, sbyte* p1, int p2);

	/// <summary>
	/// The copy helpers aes, afd, ahr, ahu, ahx, akh, aia and ail pass the same byte count as both
	/// the destination size and the source count.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcr90.dll", EntryPoint = "memmove_s", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	public extern static unsafe int memmove_s(void* p0, uint p1, void* p2, uint p3);

	[DllImport("msvcr90.dll", EntryPoint = "memcpy", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe void* memcpy(void* p0, void* p1, uint p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcr90.dll", EntryPoint = "strlen", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	public extern static unsafe uint strlen(sbyte* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcp90.dll", EntryPoint = "??_D?$basic_ostringstream@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAEXXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	public extern static unsafe void ostringstream_vbase_dtor(std.ei* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcp90.dll", EntryPoint = "??6?$basic_ostream@DU?$char_traits@D@std@@@std@@QAEAAV01@H@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	public extern static unsafe std.w* ostream_insert(std.w* p0, int p1);

	[DllImport("msvcp90.dll", EntryPoint = "??0?$basic_ostringstream@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@H@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.ei* ostringstream_ctor(std.ei* p0, int p1, int p2);

	[DllImport("msvcp90.dll", EntryPoint = "?str@?$basic_ostringstream@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBE?AV?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@2@XZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe std.r* ostringstream_str(std.ei* p0, std.r* p1);

	[DllImport("msvcp90.dll", EntryPoint = "?sputn@?$basic_streambuf@DU?$char_traits@D@std@@@std@@QAEHPBDH@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public extern static unsafe int streambuf_sputn(std.ab* p0, sbyte* p1, int p2);

	/// <summary>
	/// Returns true when __native_dllmain_reason is uint.MaxValue or __native_vcclrit_reason is
	/// anything but uint.MaxValue. Otherwise it is true only when the dllmain reason is neither 1
	/// nor 0. For example, a dllmain reason of 1 with a vcclrit reason of uint.MaxValue gives
	/// false, and a reason of 3 with the same vcclrit value gives true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool lj()
	{
		if (__native_dllmain_reason == uint.MaxValue)
			return true;
		if (__native_vcclrit_reason != uint.MaxValue)
			return true;
		return ((__native_dllmain_reason != 1) ? 1 : 0) != 0 && ((__native_dllmain_reason != 0) ? 1 : 0) != 0;
	}

	/// <summary>
	/// Returns 0 whatever cookie points to; the KeepAlive call does not affect the result.
	/// </summary>
	internal static unsafe int lk(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// Returns true when ll() holds and fc is false. Otherwise, when lm() holds and fe is false, it
	/// returns whether __native_startup_state is still __uninitialized, and in every remaining case
	/// it returns false. ll is tested first, so lm is called only when that first test fails,
	/// including when ll() holds but fc is already set.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ln()
	{
		int num;
		if (ll() && !fc)
		{
			num = 1;
		}
		else
		{
			int num2;
			if (lm() && !fe)
			{
				num2 = ((__native_startup_state == __enative_startup_state.__uninitialized) ? 1 : 0);
			}
			else
			{
				num2 = 0;
			}
			num = num2;
		}
		return num != 0;
	}

	/// <summary>
	/// lp through lv each reset one shared field: eu, domainUnloaded, ep, ex, es, fa and en in
	/// turn.
	/// </summary>
	internal static void lp()
	{
		eu = 0;
	}

	internal static void lq()
	{
		domainUnloaded = 0;
	}

	internal static void lr()
	{
		ep = false;
	}

	internal static void ls()
	{
		ex = CrtImplementationDetails.Progress.State.InitialUnknown;
	}

	internal static void lt()
	{
		es = CrtImplementationDetails.Progress.State.InitialUnknown;
	}

	internal static void lu()
	{
		fa = CrtImplementationDetails.Progress.State.InitialUnknown;
	}

	internal static void lv()
	{
		en = CrtImplementationDetails.Progress.State.InitialUnknown;
	}

	/// <summary>
	/// Stores the message for this step in the handle slot before calling lo. A handler that reads
	/// the slot with gcroot_get then reports the default-appdomain step if lo throws.
	/// </summary>
	internal static unsafe void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* thiz)
	{
		gcroot_assign((gcroot*)thiz, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		lo();
	}

	/// <summary>
	/// Same pattern as InitializeDefaultAppDomain: record this step's message, then register
	/// DomainUnload so that it runs at unload.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe void RegisterUnloadEvents(CrtImplementationDetails.LanguageSupport* thiz)
	{
		gcroot_assign((gcroot*)thiz, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(DomainUnload);
	}

	/// <summary>
	/// Runs _app_exit_callback. Cleanup calls it after the decrement of ff and before the optional
	/// mf.
	/// </summary>
	internal static void md()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Ignores cookie. It calls _exit_callback and clears fc. If fi is set, it runs _cexit, returns
	/// __native_startup_state to __uninitialized and clears fi. fe is cleared last. It returns 0 on
	/// every path. On a second call the _cexit block is skipped because fi is already false.
	/// </summary>
	internal static unsafe int UninitializeDefaultDomain(void* cookie)
	{
		_exit_callback();
		fc = false;
		if (fi)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			fi = false;
		}
		fe = false;
		return 0;
	}

	/// <summary>
	/// The exchange on domainUnloaded makes this run at most once. It runs only after eu is set. The last
	/// decrement of ff reaching zero also calls mf.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal static void DomainUnload(object source, EventArgs arguments)
	{
		if (eu != 0 && Interlocked.Exchange(ref domainUnloaded, 1) == 0)
		{
			bool condition = Interlocked.Decrement(ref ff) == 0;
			_app_exit_callback();
			if (condition)
			{
				mf();
			}
		}
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal static unsafe void Cleanup(CrtImplementationDetails.LanguageSupport* thiz, Exception innerException)
	{
		// Cleanup undoes the increment from Initialize. Failures during cleanup are reported together
		// with the original exception.
		try
		{
			// The decrement result is captured before md runs. mf then runs only in the call whose
			// decrement brought ff to 0, even when several threads decrement together.
			bool condition = Interlocked.Decrement(ref ff) == 0;
			md();
			if (condition)
			{
				mf();
			}
		}
		catch (Exception inner)
		{
			// A throw from md or mf is wrapped with innerException. The catch below covers throws
			// that are not System.Exception, which carry no object to pass on.
			ThrowNestedModuleLoadException(innerException, inner);
		}
		catch
		{
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	/// <summary>
	/// Stores the generic failure message, counts this load in ff and then calls mc. When anything
	/// throws, the handlers report whatever message the slot holds at that moment. The message set
	/// here is the starting value.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal static unsafe void Initialize(CrtImplementationDetails.LanguageSupport* thiz)
	{
		bool flag = false;
		// PrepareConstrainedRegions marks the following try as a constrained execution region, so
		// its finally blocks are prepared ahead of time and are not interrupted by a thread abort.
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			gcroot_assign((gcroot*)thiz, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				// The increment and the flag are set together inside a finally, so flag is true
				// exactly when ff was raised and the handlers know whether a Cleanup is owed.
				Interlocked.Increment(ref ff);
				flag = true;
			}
			// mc runs only after ff is counted. If it throws, Cleanup brings ff back down before
			// the load failure is raised.
			mc(thiz);
		}
		catch (Exception ex)
		{
			// The count is undone through Cleanup only if it was actually incremented. The stored
			// message is then reported with the exception.
			if (flag)
			{
				Cleanup(thiz, ex);
			}
			ThrowModuleLoadException(gcroot_get((gcroot*)thiz), ex);
		}
		catch
		{
			// Same path for throws that are not System.Exception, with null in place of an inner
			// exception.
			if (flag)
			{
				Cleanup(thiz, null);
			}
			ThrowModuleLoadException(gcroot_get((gcroot*)thiz), null);
		}
	}

	/// <summary>
	/// The LanguageSupport object starts with a gcroot slot, so construction and destruction reduce
	/// to the gcroot helpers applied to the same address.
	/// </summary>
	internal static unsafe CrtImplementationDetails.LanguageSupport* LanguageSupport_ctor(CrtImplementationDetails.LanguageSupport* thiz)
	{
		gcroot_ctor((gcroot*)thiz);
		return thiz;
	}

	/// <summary>
	/// Frees the handle through gcroot_dtor, which also writes 0 to the slot.
	/// </summary>
	internal static unsafe void LanguageSupport_dtor(CrtImplementationDetails.LanguageSupport* thiz)
	{
		gcroot_dtor((gcroot*)thiz);
	}

	/// <summary>
	/// Allocates a normal GCHandle with a null target and writes its value as a 32-bit int into the
	/// first word of thiz. The slot holds only 32 bits, so the handle value must fit in 32 bits for
	/// gcroot_assign, gcroot_get and gcroot_dtor to read it back intact.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe gcroot* gcroot_ctor(gcroot* thiz)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(int*)thiz = (int)intPtr;
		return thiz;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot. Calling gcroot_assign or gcroot_get afterwards would read
	/// a zero handle.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe void gcroot_dtor(gcroot* thiz)
	{
		IntPtr intPtr = new IntPtr(*(int*)thiz);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(int*)thiz = 0;
	}

	/// <summary>
	/// Records the message that gcroot_get returns if a later step fails.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe gcroot* gcroot_assign(gcroot* thiz, string t)
	{
		IntPtr intPtr = new IntPtr(*(int*)thiz);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = t;
		return thiz;
	}

	/// <summary>
	/// Casts the handle target to string, so the slot must hold a string or null. A slot fresh from
	/// gcroot_ctor holds null, and null is what comes back.
	/// </summary>
	internal static unsafe string gcroot_get(gcroot* thiz)
	{
		IntPtr intPtr = new IntPtr(*(int*)thiz);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (string)gCHandle.Target;
	}

	/// <summary>
	/// Returns the C string of the string object 12 bytes into the object, by way of string_c_str.
	/// The pointer refers to that object's own storage.
	/// </summary>
	internal static unsafe sbyte* logic_error_what(std.logic_error* thiz)
	{
		sbyte* result = string_c_str((std.r*)((nint)thiz + 12));
		return result;
	}

	/// <summary>
	/// This two-argument form changes neither object and returns p0.
	/// </summary>
	[SpecialName]
	internal static unsafe std.ac* allocator_ctor(std.ac* p0, std.ac* p1)
	{
		return p0;
	}

	/// <summary>
	/// Returns the GCHandle boxed as a ValueType; the handle's target is never read here.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static ValueType my()
	{
		if (gi != null)
		{
			return (ValueType)GCHandle.FromIntPtr((IntPtr)gi);
		}
		return null;
	}

	/// <summary>
	/// True when na() returns non-null. nd uses this to decide whether to take its reset branch.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool nc()
	{
		return ((na() != null) ? 1 : 0) != 0;
	}

	/// <summary>
	/// When nc reports false, creates a fresh object, clears gi, passes the object to mz and sets
	/// gj to 0; in both cases gj then rises by 1. A first call that takes the reset branch leaves
	/// gj at 1, and each later call adds 1.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void nd()
	{
		if (!nc())
		{
			object o = new object();
			gi = null;
			mz(o);
			gj = 0;
		}
		gj++;
	}

	/// <summary>
	/// Calls nd and then returns nc's value after that call, so the result reflects what nd left
	/// behind.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ne()
	{
		nd();
		return nc();
	}

	/// <summary>
	/// Undoes one nd: when gj falls to 0, nb is called. If gj is already 0, the call takes it to -1
	/// and nb is not called.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void nf()
	{
		gj--;
		if (gj == 0)
		{
			nb();
		}
	}

	/// <summary>
	/// Only when ne() returns true does it allocate a 128-byte unmanaged block, store the encoded
	/// pointer as both begin and end, set the list size to 32 entries and return 1; otherwise it
	/// returns 0. Thirty-two 4-byte entries fill the 128 bytes exactly.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		bool flag = true;
		int result = 0;
		if (ne() == flag)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			__onexitbegin_m = (delegate*<void>*)_encode_pointer((void*)intPtr);
			__onexitend_m = __onexitbegin_m;
			__exit_list_size_m = 32u;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Same setup for the app-domain list, but it returns 1 whether or not ne() was true, so the
	/// result does not tell the caller whether the list was created.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		if (ne() == true)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer((void*)intPtr);
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}

	/// <summary>
	/// Returns the handle of the module that contains CrtImplementationDetails.ThisModule;
	/// ResolveMethod resolves tokens against it.
	/// </summary>
	[DebuggerStepThrough]
	internal static ModuleHandle ThisModuleHandle()
	{
		return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// Treats the function-pointer value as a metadata token. It is cast to int, resolved to a
	/// method handle in this module, and the method's native entry address is returned as a
	/// function pointer.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethod(delegate*<void*> methodToken)
	{
		IntPtr functionPointer = ThisModuleHandle().ResolveMethodHandle((int)(void*)methodToken).GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}

	/// <summary>
	/// Stores _Pcont as a 32-bit value in the first word of p0 and returns p0; nj reads the same
	/// word back as a pointer.
	/// </summary>
	internal unsafe static std._Aux_cont* ni(std._Aux_cont* p0, std._Container_base_aux* _Pcont)
	{
		*(int*)p0 = (int)_Pcont;
		return p0;
	}

	internal unsafe static std._Container_base_aux* nj(std._Aux_cont* p0)
	{
		std._Container_base_aux* result = (std._Container_base_aux*)(*(int*)p0);
		return result;
	}

	internal unsafe static std._Container_base_aux* nk(std._Container_base_aux* p0)
	{
		return p0;
	}

	/// <summary>
	/// Swaps the first words of the two containers with aaq, then passes the swapped values to aar,
	/// so aar sees p0's new word first.
	/// </summary>
	internal unsafe static void nl(std._Container_base_aux* p0, std._Container_base_aux* _Right)
	{
		aaq((std._Aux_cont**)p0, (std._Aux_cont**)_Right);
		aar(*(int*)p0, *(int*)_Right);
	}

	internal unsafe static void nm(std._Container_base_aux* p0)
	{
	}

	/// <summary>
	/// Zeroes an iterator's container word, which nr then reports as detached.
	/// </summary>
	internal unsafe static std._Iterator_base_aux* nn(std._Iterator_base_aux* p0)
	{
		*(int*)p0 = 0;
		return p0;
	}

	/// <summary>
	/// Copies the container's first word into the iterator's first word. nq treats two iterators as
	/// belonging to the same container when these words match.
	/// </summary>
	internal unsafe static void no(std._Iterator_base_aux* p0, std._Container_base_aux* _Pcont)
	{
		*(int*)p0 = *(int*)_Pcont;
	}

	/// <summary>
	/// True when the first words of both iterators are equal.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool nq(std._Iterator_base_aux* p0, std._Iterator_base_aux* _Other)
	{
		int result;
		if (*(int*)p0 == *(int*)_Other)
		{
			int num = 1;
			result = num;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	/// <summary>
	/// True when the iterator's first word is non-zero. The deref, increment, decrement, compare,
	/// difference and add_assign helpers call the invalid-parameter handler when this is false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool nr(std._Iterator_base_aux* p0)
	{
		int result;
		if (*(int*)p0 != 0)
		{
			int num = 1;
			result = num;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	/// <summary>
	/// Placement form: returns _Where and ignores size, so no memory is taken.
	/// </summary>
	internal unsafe static void* @new(uint size, void* _Where)
	{
		void* result = _Where;
		return result;
	}

	/// <summary>
	/// Matching placement release; it does nothing.
	/// </summary>
	internal unsafe static void delete(void* p0, void* p1)
	{
	}

	/// <summary>
	/// Returns the message buffer at +16 that DAException_copy copies.
	/// </summary>
	internal unsafe static sbyte* DAException_what(DAException* thiz)
	{
		sbyte* result = (sbyte*)((nint)thiz + 16);
		return result;
	}

	/// <summary>
	/// Runs only the std.exception destructor on the same address; the int at +12 and the 256-byte
	/// buffer at +16 have nothing to release.
	/// </summary>
	internal unsafe static void DAException_dtor(DAException* thiz)
	{
		exception_dtor((std.exception*)thiz);
	}

	/// <summary>
	/// Forwards to DAException_dtor; the extra 256 bytes at +272 are plain bytes and are not
	/// released separately.
	/// </summary>
	internal unsafe static void DAGraphException_dtor(DAGraphException* thiz)
	{
		DAException_dtor((DAException*)thiz);
	}

	/// <summary>
	/// Copies the DAException part first, then bytes +272 through +527 one at a time. +272 is where
	/// DAException's buffer ends: 16 + 256.
	/// </summary>
	internal unsafe static DAGraphException* DAGraphException_copy(DAGraphException* p0, DAGraphException* p1)
	{
		DAException_copy((DAException*)p0, (DAException*)p1);
		for (uint num = 0u; num < 256; num++)
		{
			*(sbyte*)((nint)p0 + 272 + (int)num) = *(sbyte*)((nint)p1 + 272 + (int)num);
		}
		DAGraphException* result = p0;
		return result;
	}

	/// <summary>
	/// Assigns the std.exception base, copies the int at +12, then copies the full 256-byte buffer
	/// at +16 through +271. The loop does not stop at a terminating zero, so bytes past the message
	/// are copied as well.
	/// </summary>
	internal unsafe static DAException* DAException_copy(DAException* p0, DAException* p1)
	{
		exception_assign((std.exception*)p0, (std.exception*)p1);
		*(int*)((nint)p0 + 12) = *(int*)((nint)p1 + 12);
		for (uint num = 0u; num < 256; num++)
		{
			*(sbyte*)((nint)p0 + 16 + (int)num) = *(sbyte*)((nint)p1 + 16 + (int)num);
		}
		DAException* result = p0;
		return result;
	}

	/// <summary>
	/// FitSignalVectors runs before the name vector at +36 is handed out, so the caller sees its state after that
	/// call.
	/// </summary>
	internal unsafe static std.bn* SignalNames(DAGraph* thiz)
	{
		FitSignalVectors(thiz);
		std.bn* result = (std.bn*)((nint)thiz + 36);
		return result;
	}

	/// <summary>
	/// Zeroes all six fields of a 24-byte statistic. A count of 0 is what makes AddSample seed min and max
	/// from the next sample.
	/// </summary>
	internal unsafe static DAGraph.Statistic* InitStatistic(DAGraph.Statistic* p0)
	{
		*(int*)p0 = 0;
		*(float*)((nint)p0 + 4) = 0f;
		*(float*)((nint)p0 + 8) = 0f;
		*(float*)((nint)p0 + 12) = 0f;
		*(float*)((nint)p0 + 16) = 0f;
		*(float*)((nint)p0 + 20) = 0f;
		return p0;
	}

	/// <summary>
	/// Copies field by field from p1 to p0: the string at +8, then the eight vectors from +36 to
	/// +204 through the typed vector_assign overloads, then the double at +232, the float at +240,
	/// the int at +244 and the flag byte at +248. The first 8 bytes of p0 are not touched. Each
	/// vector_assign skips its work when both addresses match.
	/// </summary>
	internal unsafe static DAGraph* AssignGraph(DAGraph* p0, DAGraph* p1)
	{
		string_assign((std.r*)((nint)p0 + 8), (std.r*)((nint)p1 + 8));
		vector_assign((std.bn*)((nint)p0 + 36), (std.bn*)((nint)p1 + 36));
		vector_assign((std.bu*)((nint)p0 + 60), (std.bu*)((nint)p1 + 60));
		vector_assign((std.bw*)((nint)p0 + 84), (std.bw*)((nint)p1 + 84));
		vector_assign((std.bz*)((nint)p0 + 108), (std.bz*)((nint)p1 + 108));
		vector_assign((std.bw*)((nint)p0 + 132), (std.bw*)((nint)p1 + 132));
		vector_assign((std.bz*)((nint)p0 + 156), (std.bz*)((nint)p1 + 156));
		vector_assign((std.bw*)((nint)p0 + 180), (std.bw*)((nint)p1 + 180));
		vector_assign((std.bz*)((nint)p0 + 204), (std.bz*)((nint)p1 + 204));
		*(double*)((nint)p0 + 232) = *(double*)((nint)p1 + 232);
		*(float*)((nint)p0 + 240) = *(float*)((nint)p1 + 240);
		*(int*)((nint)p0 + 244) = *(int*)((nint)p1 + 244);
		*(byte*)((nint)p0 + 248) = *(byte*)((nint)p1 + 248);
		DAGraph* result = p0;
		return result;
	}

	/// <summary>
	/// Forwards to InitGraph with 100 and false.
	/// </summary>
	internal unsafe static void InitGraph(DAGraph* thiz)
	{
		InitGraph(thiz, 100, false);
	}

	/// <summary>
	/// Widens to double, calls the runtime acos and narrows the result, which rounds to the nearest
	/// float; acosf(0) gives about 1.5707964.
	/// </summary>
	internal static float acosf(float _X)
	{
		float result = (float)acos((double)_X);
		return result;
	}

	/// <summary>
	/// Same widen, call and narrow path through the runtime sqrt. A negative input gives NaN, which
	/// is why AddSample calls it only for a positive value.
	/// </summary>
	internal static float sqrtf(float _X)
	{
		float result = (float)sqrt((double)_X);
		return result;
	}

	/// <summary>
	/// acos(float) and sqrt(float) are float overloads. AddSample's sqrt(num) binds to sqrt(float)
	/// because num is a float.
	/// </summary>
	internal static float acos(float _X)
	{
		float result = acosf(_X);
		return result;
	}

	internal static float sqrt(float _X)
	{
		float result = sqrtf(_X);
		return result;
	}

	/// <summary>
	/// The name-based overloads from here to GetSignalUnits all resolve the name to an index with
	/// FindIndex, then forward to the index-based overload. Their behaviour for an unknown name is
	/// whatever FindIndex returns.
	/// </summary>
	internal unsafe static void Put(DAGraph* thiz, std.r* signalName, float x, float y)
	{
		Put(thiz, FindIndex(thiz, signalName), x, y);
	}

	internal unsafe static void Put(DAGraph* thiz, std.r* signalName, float x, float y, float z)
	{
		Put(thiz, FindIndex(thiz, signalName), x, y, z);
	}

	internal unsafe static void Put(DAGraph* thiz, std.r* signalName, std.br* x, std.br* y, std.br* z)
	{
		Put(thiz, FindIndex(thiz, signalName), x, y, z);
	}

	internal unsafe static void Put(DAGraph* thiz, std.r* signalName, std.bs* x, std.bs* y, std.bs* z)
	{
		Put(thiz, FindIndex(thiz, signalName), x, y, z);
	}

	internal unsafe static void Put(DAGraph* thiz, std.r* signalName, std.br* x, std.br* y)
	{
		Put(thiz, FindIndex(thiz, signalName), x, y);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasZ(DAGraph* thiz, std.r* signalName)
	{
		bool result = HasZ(thiz, FindIndex(thiz, signalName));
		return result;
	}

	internal unsafe static void GetSignal(DAGraph* p0, std.r* signalName, std.br* xSignal, std.br* ySignal)
	{
		GetSignal(p0, FindIndex(p0, signalName), xSignal, ySignal);
	}

	internal unsafe static void GetSignal(DAGraph* p0, std.r* signalName, std.br* xSignal, std.br* ySignal, std.br* zSignal)
	{
		GetSignal(p0, FindIndex(p0, signalName), xSignal, ySignal, zSignal);
	}

	internal unsafe static void GetSignal(DAGraph* p0, std.r* signalName, std.br* xSignal, std.r* xUnit, std.br* ySignal, std.r* yUnit)
	{
		GetSignal(p0, FindIndex(p0, signalName), xSignal, xUnit, ySignal, yUnit);
	}

	internal unsafe static void GetSignal(DAGraph* p0, std.r* signalName, std.br* xSignal, std.r* xUnit, std.br* ySignal, std.r* yUnit, std.br* zSignal, std.r* zUnit)
	{
		GetSignal(p0, FindIndex(p0, signalName), xSignal, xUnit, ySignal, yUnit, zSignal, zUnit);
	}

	internal unsafe static void GetSignalUnits(DAGraph* p0, std.r* signalName, std.r* xUnit, std.r* yUnit)
	{
		GetSignalUnits(p0, FindIndex(p0, signalName), xUnit, yUnit);
	}

	internal unsafe static void GetSignalUnits(DAGraph* p0, std.r* signalName, std.r* xUnit, std.r* yUnit, std.r* zUnit)
	{
		GetSignalUnits(p0, FindIndex(p0, signalName), xUnit, yUnit, zUnit);
	}

	/// <summary>
	/// Counts the 28-byte name entries at +36. Unlike SignalNames and IsEmpty, it does not call
	/// FitSignalVectors first.
	/// </summary>
	internal unsafe static int SignalCount(DAGraph* thiz)
	{
		int result = (int)Size((std.bn*)((nint)thiz + 36));
		return result;
	}

	/// <summary>
	/// pg sets the flag byte at +248 to 1 and ph clears it; AssignGraph copies the byte along with
	/// the other scalars.
	/// </summary>
	internal unsafe static void pg(DAGraph* thiz)
	{
		*(byte*)((nint)thiz + 248) = 1;
	}

	internal unsafe static void ph(DAGraph* thiz)
	{
		*(byte*)((nint)thiz + 248) = 0;
	}

	/// <summary>
	/// Calls FitSignalVectors, then reports true when the sample vector at +84 has no elements or
	/// every element in it has size 0. Once a non-empty element is found, the flag stays false and
	/// the remaining iterations skip the size check. With element sizes 0, 3 and 0 the result is
	/// false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsEmpty(DAGraph* p0)
	{
		FitSignalVectors(p0);
		int result;
		if (Size((std.bw*)((nint)p0 + 84)) == 0)
		{
			result = 1;
		}
		else
		{
			bool flag = true;
			int i = 0;
			for (; i < (int)Size((std.bw*)((nint)p0 + 84)); i++)
			{
				if (flag)
				{
					int num;
					if (Size(At((std.bw*)((nint)p0 + 84), (uint)i)) == 0)
					{
						num = 1;
					}
					else
					{
						num = 0;
					}
					flag = num != 0;
				}
			}
			result = (flag ? 1 : 0);
		}
		return (byte)result != 0;
	}

	/// <summary>
	/// Statistic layout, as written here and by InitStatistic: +0 count, +4 running mean of
	/// squares, +8 running mean, +12 maximum, +16 minimum, +20 standard deviation.
	/// </summary>
	internal unsafe static void AddSample(DAGraph.Statistic* p0, float x)
	{
		// On the first sample, max and min are both seeded with it. Otherwise they would keep the
		// zeros from InitStatistic, and a series of all-positive samples would report a minimum of 0.
		if (*(int*)p0 == 0)
		{
			*(float*)((nint)p0 + 16) = x;
			*(float*)((nint)p0 + 12) = x;
		}
		if (*(float*)((nint)p0 + 12) < x)
		{
			*(float*)((nint)p0 + 12) = x;
		}
		if (*(float*)((nint)p0 + 16) > x)
		{
			*(float*)((nint)p0 + 16) = x;
		}
		*(float*)((nint)p0 + 8) = (float)((double)(*(float*)((nint)p0 + 8)) * (double)(float)(*(int*)p0) / ((float)(*(int*)p0) + 1.0) + (double)x / (double)(float)(*(int*)p0 + 1));
		*(float*)((nint)p0 + 4) = (float)((double)(*(float*)((nint)p0 + 4)) * (double)(float)(*(int*)p0) / ((float)(*(int*)p0) + 1.0) + (double)x * (double)x / (float)(*(int*)p0 + 1));
		*(int*)p0 = *(int*)p0 + 1;
		// The two updates above compute old*n/(n+1) + new/(n+1) for the mean and mean of squares,
		// where n is the count before its increment; the variance is the mean of squares minus the
		// square of the mean. Trace samples 2 then 4: after 2, mean 2, squares 4, count 1,
		// variance 0. After 4, mean 2*1/2 + 4/2 = 3, squares 4*1/2 + 16/2 = 10, count 2, variance
		// 10 - 9 = 1, so +20 becomes 1.
		float num = (float)((double)(*(float*)((nint)p0 + 4)) - (double)(*(float*)((nint)p0 + 8)) * (double)(*(float*)((nint)p0 + 8)));
		// Rounding can leave a tiny negative variance, for example with identical samples, and a
		// NaN fails this test too; in both cases 0 is stored instead of calling sqrt.
		if (num > 0.0)
		{
			*(float*)((nint)p0 + 20) = sqrt(num);
		}
		else
		{
			*(float*)((nint)p0 + 20) = 0f;
		}
	}

	/// <summary>
	/// y feeds the statistic at +108 and x the one at +156, so Mean, Maximum, Minimum and StdDev
	/// describe y for two-value data. At checks index against each statistic vector's size.
	/// </summary>
	internal unsafe static void AddStatistics(DAGraph* p0, int index, float x, float y)
	{
		AddSample(At((std.bz*)((nint)p0 + 108), (uint)index), y);
		AddSample(At((std.bz*)((nint)p0 + 156), (uint)index), x);
	}

	/// <summary>
	/// In the three-value form z goes to +108, x to +156 and y to +204, so the +108 readers
	/// describe z here but y in the two-value form.
	/// </summary>
	internal unsafe static void AddStatistics(DAGraph* p0, int index, float x, float y, float z)
	{
		AddSample(At((std.bz*)((nint)p0 + 108), (uint)index), z);
		AddSample(At((std.bz*)((nint)p0 + 156), (uint)index), x);
		AddSample(At((std.bz*)((nint)p0 + 204), (uint)index), y);
	}

	/// <summary>
	/// Rebuilds statistics from the stored samples. Sample vectors at +84, +132 and +180 feed
	/// statistics at +108, +156 and +204, one element per signal. AddSample only accumulates, so anything
	/// already counted in a statistic stays in it.
	/// </summary>
	internal unsafe static void RebuildStatistics(DAGraph* p0)
	{
		FitSignalVectors(p0);
		// Uses the number of signal names at +36 as the signal count. Each per-signal vector must
		// have at least that many elements, or At reaches the invalid-parameter handler.
		for (int i = 0; i < (int)Size((std.bn*)((nint)p0 + 36)); i++)
		{
			// Each sample is read through two bounds-checked At calls, the outer one for signal i
			// and the inner one for sample j. The loop bound is re-read on every pass.
			for (int j = 0; j < (int)Size(At((std.bw*)((nint)p0 + 84), (uint)i)); j++)
			{
				AddSample(At((std.bz*)((nint)p0 + 108), (uint)i), *At(At((std.bw*)((nint)p0 + 84), (uint)i), (uint)j));
			}
			for (int j = 0; j < (int)Size(At((std.bw*)((nint)p0 + 132), (uint)i)); j++)
			{
				AddSample(At((std.bz*)((nint)p0 + 156), (uint)i), *At(At((std.bw*)((nint)p0 + 132), (uint)i), (uint)j));
			}
			for (int j = 0; j < (int)Size(At((std.bw*)((nint)p0 + 180), (uint)i)); j++)
			{
				AddSample(At((std.bz*)((nint)p0 + 204), (uint)i), *At(At((std.bw*)((nint)p0 + 180), (uint)i), (uint)j));
			}
		}
	}

	/// <summary>
	/// Returns the size of signal singnalIndex's vector inside +84. An index at or past the outer
	/// size reaches the invalid-parameter handler in At.
	/// </summary>
	internal unsafe static int SampleCount(DAGraph* p0, int singnalIndex)
	{
		int result = (int)Size(At((std.bw*)((nint)p0 + 84), (uint)singnalIndex));
		return result;
	}

	/// <summary>
	/// Mean, Maximum, Minimum and StdDev read the mean, maximum, minimum and standard deviation
	/// from the statistics at +108. XMean to XStdDev do the same for +156, and YMean to YStdDev for +204.
	/// </summary>
	internal unsafe static float Mean(DAGraph* p0, int singnalIndex)
	{
		// Reads +8 of statistic singnalIndex. Following AddStatistics, this is y's mean for
		// two-value data and z's for three-value data.
		float result = *(float*)((nint)At((std.bz*)((nint)p0 + 108), (uint)singnalIndex) + 8);
		return result;
	}

	internal unsafe static float Maximum(DAGraph* p0, int singnalIndex)
	{
		float result = *(float*)((nint)At((std.bz*)((nint)p0 + 108), (uint)singnalIndex) + 12);
		return result;
	}

	internal unsafe static float Minimum(DAGraph* p0, int singnalIndex)
	{
		float result = *(float*)((nint)At((std.bz*)((nint)p0 + 108), (uint)singnalIndex) + 16);
		return result;
	}

	internal unsafe static float StdDev(DAGraph* p0, int singnalIndex)
	{
		float result = *(float*)((nint)At((std.bz*)((nint)p0 + 108), (uint)singnalIndex) + 20);
		return result;
	}

	/// <summary>
	/// +156 receives x in both AddStatistics forms and from the stored samples at +132 in
	/// RebuildStatistics.
	/// </summary>
	internal unsafe static float XMean(DAGraph* p0, int singnalIndex)
	{
		float result = *(float*)((nint)At((std.bz*)((nint)p0 + 156), (uint)singnalIndex) + 8);
		return result;
	}

	internal unsafe static float XMaximum(DAGraph* p0, int singnalIndex)
	{
		float result = *(float*)((nint)At((std.bz*)((nint)p0 + 156), (uint)singnalIndex) + 12);
		return result;
	}

	internal unsafe static float XMinimum(DAGraph* p0, int singnalIndex)
	{
		float result = *(float*)((nint)At((std.bz*)((nint)p0 + 156), (uint)singnalIndex) + 16);
		return result;
	}

	internal unsafe static float XStdDev(DAGraph* p0, int singnalIndex)
	{
		float result = *(float*)((nint)At((std.bz*)((nint)p0 + 156), (uint)singnalIndex) + 20);
		return result;
	}

	/// <summary>
	/// +204 is fed only by the three-value AddStatistics and by RebuildStatistics from the samples
	/// stored at +180.
	/// </summary>
	internal unsafe static float YMean(DAGraph* p0, int singnalIndex)
	{
		float result = *(float*)((nint)At((std.bz*)((nint)p0 + 204), (uint)singnalIndex) + 8);
		return result;
	}

	internal unsafe static float YMaximum(DAGraph* p0, int singnalIndex)
	{
		float result = *(float*)((nint)At((std.bz*)((nint)p0 + 204), (uint)singnalIndex) + 12);
		return result;
	}

	internal unsafe static float YMinimum(DAGraph* p0, int singnalIndex)
	{
		float result = *(float*)((nint)At((std.bz*)((nint)p0 + 204), (uint)singnalIndex) + 16);
		return result;
	}

	internal unsafe static float YStdDev(DAGraph* p0, int singnalIndex)
	{
		float result = *(float*)((nint)At((std.bz*)((nint)p0 + 204), (uint)singnalIndex) + 20);
		return result;
	}

	/// <summary>
	/// Elements are 28 bytes. The vector's words are the allocator at +8, first at +12, last at +16
	/// and end of storage at +20. After the self-assignment check there are four cases: an empty
	/// source clears p0; a source no longer than p0 is copied over p0's elements and the surplus
	/// destroyed; a longer source that fits the capacity is split between assignment and
	/// construction; anything larger reallocates.
	/// </summary>
	internal unsafe static std.bn* vector_assign(std.bn* p0, std.bn* _Right)
	{
		std.bn* result;
		if ((nint)p0 != (nint)_Right)
		{
			if (Size(_Right) == 0)
			{
				vector_clear(p0);
			}
			else if (Size(_Right) <= Size(p0))
			{
				// aay copies the whole source over p0's first elements, and the pointer it returns
				// starts the range of surplus elements destroyed next. With 5 elements in p0 and 3
				// in _Right, elements 3 and 4 are destroyed and last becomes first + 3*28 = first
				// + 84.
				std.r* ptr = aay((std.r*)(*(int*)((nint)_Right + 12)), (std.r*)(*(int*)((nint)_Right + 16)), (std.r*)(*(int*)((nint)p0 + 12)));
				vector_Destroy(p0, ptr, (std.r*)(*(int*)((nint)p0 + 16)));
				*(int*)((nint)p0 + 16) = *(int*)((nint)p0 + 12) + (int)Size(_Right) * 28;
			}
			else if (Size(_Right) <= vector_capacity(p0))
			{
				// ptr marks the position in _Right that matches p0's current size. Elements before
				// it are assigned over p0's live elements, and those from it to _Right's end are
				// constructed after p0's last by vector_Ucopy, whose result becomes the new last.
				// With 2 live elements, capacity 5 and a 4-element source, 2 are assigned and 2
				// constructed.
				std.r* ptr = (std.r*)(*(int*)((nint)_Right + 12) + (int)(Size(p0) * 28));
				aay((std.r*)(*(int*)((nint)_Right + 12)), ptr, (std.r*)(*(int*)((nint)p0 + 12)));
				*(int*)((nint)p0 + 16) = (int)vector_Ucopy(p0, ptr, (std.r*)(*(int*)((nint)_Right + 16)), (std.r*)(*(int*)((nint)p0 + 16)));
			}
			else
			{
				// Old elements are destroyed and freed before reallocating, because vector_Buy clears all
				// three pointers first.
				if (*(int*)((nint)p0 + 12) != 0)
				{
					vector_Destroy(p0, (std.r*)(*(int*)((nint)p0 + 12)), (std.r*)(*(int*)((nint)p0 + 16)));
					tm((std.ce*)((nint)p0 + 8), (std.r*)(*(int*)((nint)p0 + 12)), (uint)((*(int*)((nint)p0 + 20) - *(int*)((nint)p0 + 12)) / 28));
				}
				// vector_Buy returns false only for a zero count. That cannot happen here, because an
				// empty source was handled above.
				if (vector_Buy(p0, Size(_Right)))
				{
					*(int*)((nint)p0 + 16) = (int)vector_Ucopy(p0, (std.r*)(*(int*)((nint)_Right + 12)), (std.r*)(*(int*)((nint)_Right + 16)), (std.r*)(*(int*)((nint)p0 + 12)));
				}
			}
		}
		result = p0;
		return result;
	}

	/// <summary>
	/// The begin and end helpers build checked iterators over the first or last word with p0 as the
	/// container; const_iterator_ctor checks that the pointer lies in [first, last].
	/// </summary>
	internal unsafe static std.bt* vector_begin(std.bn* p0, std.bt* p1)
	{
		iterator_ctor(p1, (std.r*)(*(int*)((nint)p0 + 12)), (std._Container_base_aux*)p0);
		std.bt* result = p1;
		return result;
	}

	internal unsafe static std.bh* vector_begin(std.bn* p0, std.bh* p1)
	{
		const_iterator_ctor(p1, (std.r*)(*(int*)((nint)p0 + 12)), (std._Container_base_aux*)p0);
		std.bh* result = p1;
		return result;
	}

	internal unsafe static std.bt* vector_end(std.bn* p0, std.bt* p1)
	{
		iterator_ctor(p1, (std.r*)(*(int*)((nint)p0 + 16)), (std._Container_base_aux*)p0);
		std.bt* result = p1;
		return result;
	}

	internal unsafe static std.bh* vector_end(std.bn* p0, std.bh* p1)
	{
		const_iterator_ctor(p1, (std.r*)(*(int*)((nint)p0 + 16)), (std._Container_base_aux*)p0);
		std.bh* result = p1;
		return result;
	}

	/// <summary>
	/// Byte distance from first to last divided by 28; a vector whose first and last are both 0 has
	/// size 0, and a 140-byte span holds 5 elements.
	/// </summary>
	internal unsafe static uint Size(std.bn* thiz)
	{
		uint result = (uint)((*(int*)((nint)thiz + 16) - *(int*)((nint)thiz + 12)) / 28);
		return result;
	}

	/// <summary>
	/// Calls the invalid-parameter handler when _Pos is not below Size. The address is first +
	/// _Pos*28, so _Pos 2 lands at first + 56.
	/// </summary>
	internal unsafe static std.r* At(std.bn* p0, uint _Pos)
	{
		if (_Pos >= Size(p0))
		{
			_invalid_parameter_noinfo();
		}
		std.r* result = (std.r*)(*(int*)((nint)p0 + 12) + (int)(_Pos * 28));
		return result;
	}

	/// <summary>
	/// Same bounds check and address as At for this vector type.
	/// </summary>
	internal unsafe static std.r* ani(std.bn* p0, uint _Pos)
	{
		if (_Pos >= Size(p0))
		{
			_invalid_parameter_noinfo();
		}
		std.r* result = (std.r*)(*(int*)((nint)p0 + 12) + (int)(_Pos * 28));
		return result;
	}

	/// <summary>
	/// Same assignment scheme as vector_assign, for 84-byte unit records.
	/// </summary>
	internal unsafe static std.bu* vector_assign(std.bu* p0, std.bu* _Right)
	{
		std.bu* result;
		if ((nint)p0 != (nint)_Right)
		{
			if (Size(_Right) == 0)
			{
				vector_clear(p0);
			}
			else if (Size(_Right) <= Size(p0))
			{
				// Same split as the 28-byte form, stepping 84 bytes; with 4 elements in p0 and 2
				// in _Right, last becomes first + 168.
				DAGraph.Units* ptr = abb((DAGraph.Units*)(*(int*)((nint)_Right + 12)), (DAGraph.Units*)(*(int*)((nint)_Right + 16)), (DAGraph.Units*)(*(int*)((nint)p0 + 12)));
				vector_Destroy(p0, ptr, (DAGraph.Units*)(*(int*)((nint)p0 + 16)));
				*(int*)((nint)p0 + 16) = *(int*)((nint)p0 + 12) + (int)Size(_Right) * 84;
			}
			else if (Size(_Right) <= vector_capacity(p0))
			{
				DAGraph.Units* ptr = (DAGraph.Units*)(*(int*)((nint)_Right + 12) + (int)(Size(p0) * 84));
				abb((DAGraph.Units*)(*(int*)((nint)_Right + 12)), ptr, (DAGraph.Units*)(*(int*)((nint)p0 + 12)));
				*(int*)((nint)p0 + 16) = (int)vector_Ucopy(p0, ptr, (DAGraph.Units*)(*(int*)((nint)_Right + 16)), (DAGraph.Units*)(*(int*)((nint)p0 + 16)));
			}
			else
			{
				if (*(int*)((nint)p0 + 12) != 0)
				{
					vector_Destroy(p0, (DAGraph.Units*)(*(int*)((nint)p0 + 12)), (DAGraph.Units*)(*(int*)((nint)p0 + 16)));
					tx((std.ci*)((nint)p0 + 8), (DAGraph.Units*)(*(int*)((nint)p0 + 12)), (uint)((*(int*)((nint)p0 + 20) - *(int*)((nint)p0 + 12)) / 84));
				}
				if (vector_Buy(p0, Size(_Right)))
				{
					*(int*)((nint)p0 + 16) = (int)vector_Ucopy(p0, (DAGraph.Units*)(*(int*)((nint)_Right + 12)), (DAGraph.Units*)(*(int*)((nint)_Right + 16)), (DAGraph.Units*)(*(int*)((nint)p0 + 12)));
				}
			}
		}
		result = p0;
		return result;
	}

	internal unsafe static std.bi* vector_begin(std.bu* p0, std.bi* p1)
	{
		const_iterator_ctor(p1, (DAGraph.Units*)(*(int*)((nint)p0 + 12)), (std._Container_base_aux*)p0);
		std.bi* result = p1;
		return result;
	}

	internal unsafe static std.bv* vector_end(std.bu* p0, std.bv* p1)
	{
		iterator_ctor(p1, (DAGraph.Units*)(*(int*)((nint)p0 + 16)), (std._Container_base_aux*)p0);
		std.bv* result = p1;
		return result;
	}

	internal unsafe static std.bi* vector_end(std.bu* p0, std.bi* p1)
	{
		const_iterator_ctor(p1, (DAGraph.Units*)(*(int*)((nint)p0 + 16)), (std._Container_base_aux*)p0);
		std.bi* result = p1;
		return result;
	}

	/// <summary>
	/// Units elements are 84 bytes, that is three 28-byte strings that agg copies at +0, +28 and
	/// +56; a 252-byte span holds 3.
	/// </summary>
	internal unsafe static uint Size(std.bu* thiz)
	{
		uint result = (uint)((*(int*)((nint)thiz + 16) - *(int*)((nint)thiz + 12)) / 84);
		return result;
	}

	/// <summary>
	/// Address is first + _Pos*84 after the same bounds check.
	/// </summary>
	internal unsafe static DAGraph.Units* At(std.bu* p0, uint _Pos)
	{
		if (_Pos >= Size(p0))
		{
			_invalid_parameter_noinfo();
		}
		DAGraph.Units* result = (DAGraph.Units*)(*(int*)((nint)p0 + 12) + (int)(_Pos * 84));
		return result;
	}

	/// <summary>
	/// Same assignment scheme as vector_assign, for 24-byte float vectors.
	/// </summary>
	internal unsafe static std.bw* vector_assign(std.bw* p0, std.bw* _Right)
	{
		std.bw* result;
		if ((nint)p0 != (nint)_Right)
		{
			if (Size(_Right) == 0)
			{
				vector_clear(p0);
			}
			else if (Size(_Right) <= Size(p0))
			{
				std.br* ptr = abe((std.br*)(*(int*)((nint)_Right + 12)), (std.br*)(*(int*)((nint)_Right + 16)), (std.br*)(*(int*)((nint)p0 + 12)));
				vector_Destroy(p0, ptr, (std.br*)(*(int*)((nint)p0 + 16)));
				*(int*)((nint)p0 + 16) = *(int*)((nint)p0 + 12) + (int)Size(_Right) * 24;
			}
			else if (Size(_Right) <= vector_capacity(p0))
			{
				std.br* ptr = (std.br*)(*(int*)((nint)_Right + 12) + (int)(Size(p0) * 24));
				abe((std.br*)(*(int*)((nint)_Right + 12)), ptr, (std.br*)(*(int*)((nint)p0 + 12)));
				*(int*)((nint)p0 + 16) = (int)vector_Ucopy(p0, ptr, (std.br*)(*(int*)((nint)_Right + 16)), (std.br*)(*(int*)((nint)p0 + 16)));
			}
			else
			{
				if (*(int*)((nint)p0 + 12) != 0)
				{
					vector_Destroy(p0, (std.br*)(*(int*)((nint)p0 + 12)), (std.br*)(*(int*)((nint)p0 + 16)));
					ui((std.cm*)((nint)p0 + 8), (std.br*)(*(int*)((nint)p0 + 12)), (uint)((*(int*)((nint)p0 + 20) - *(int*)((nint)p0 + 12)) / 24));
				}
				if (vector_Buy(p0, Size(_Right)))
				{
					*(int*)((nint)p0 + 16) = (int)vector_Ucopy(p0, (std.br*)(*(int*)((nint)_Right + 12)), (std.br*)(*(int*)((nint)_Right + 16)), (std.br*)(*(int*)((nint)p0 + 12)));
				}
			}
		}
		result = p0;
		return result;
	}

	internal unsafe static std.bx* vector_begin(std.bw* p0, std.bx* p1)
	{
		iterator_ctor(p1, (std.br*)(*(int*)((nint)p0 + 12)), (std._Container_base_aux*)p0);
		std.bx* result = p1;
		return result;
	}

	internal unsafe static std.bj* vector_begin(std.bw* p0, std.bj* p1)
	{
		const_iterator_ctor(p1, (std.br*)(*(int*)((nint)p0 + 12)), (std._Container_base_aux*)p0);
		std.bj* result = p1;
		return result;
	}

	internal unsafe static std.bx* vector_end(std.bw* p0, std.bx* p1)
	{
		iterator_ctor(p1, (std.br*)(*(int*)((nint)p0 + 16)), (std._Container_base_aux*)p0);
		std.bx* result = p1;
		return result;
	}

	internal unsafe static std.bj* vector_end(std.bw* p0, std.bj* p1)
	{
		const_iterator_ctor(p1, (std.br*)(*(int*)((nint)p0 + 16)), (std._Container_base_aux*)p0);
		std.bj* result = p1;
		return result;
	}

	/// <summary>
	/// 24-byte elements, each of which is itself a float vector; RebuildStatistics measures those
	/// inner vectors with Size(std.br*).
	/// </summary>
	internal unsafe static uint Size(std.bw* thiz)
	{
		uint result = (uint)((*(int*)((nint)thiz + 16) - *(int*)((nint)thiz + 12)) / 24);
		return result;
	}

	/// <summary>
	/// Returns the inner float vector for signal _Pos, at first + _Pos*24, after the bounds check.
	/// </summary>
	internal unsafe static std.br* At(std.bw* p0, uint _Pos)
	{
		if (_Pos >= Size(p0))
		{
			_invalid_parameter_noinfo();
		}
		std.br* result = (std.br*)(*(int*)((nint)p0 + 12) + (int)(_Pos * 24));
		return result;
	}

	/// <summary>
	/// Same assignment scheme as vector_assign, for 24-byte statistic records.
	/// </summary>
	internal unsafe static std.bz* vector_assign(std.bz* p0, std.bz* _Right)
	{
		std.bz* result;
		if ((nint)p0 != (nint)_Right)
		{
			if (Size(_Right) == 0)
			{
				vector_clear(p0);
			}
			else if (Size(_Right) <= Size(p0))
			{
				DAGraph.Statistic* ptr = abh((DAGraph.Statistic*)(*(int*)((nint)_Right + 12)), (DAGraph.Statistic*)(*(int*)((nint)_Right + 16)), (DAGraph.Statistic*)(*(int*)((nint)p0 + 12)));
				vector_Destroy(p0, ptr, (DAGraph.Statistic*)(*(int*)((nint)p0 + 16)));
				*(int*)((nint)p0 + 16) = *(int*)((nint)p0 + 12) + (int)Size(_Right) * 24;
			}
			else if (Size(_Right) <= vector_capacity(p0))
			{
				DAGraph.Statistic* ptr = (DAGraph.Statistic*)(*(int*)((nint)_Right + 12) + (int)(Size(p0) * 24));
				abh((DAGraph.Statistic*)(*(int*)((nint)_Right + 12)), ptr, (DAGraph.Statistic*)(*(int*)((nint)p0 + 12)));
				*(int*)((nint)p0 + 16) = (int)vector_Ucopy(p0, ptr, (DAGraph.Statistic*)(*(int*)((nint)_Right + 16)), (DAGraph.Statistic*)(*(int*)((nint)p0 + 16)));
			}
			else
			{
				if (*(int*)((nint)p0 + 12) != 0)
				{
					vector_Destroy(p0, (DAGraph.Statistic*)(*(int*)((nint)p0 + 12)), (DAGraph.Statistic*)(*(int*)((nint)p0 + 16)));
					us((std.cq*)((nint)p0 + 8), (DAGraph.Statistic*)(*(int*)((nint)p0 + 12)), (uint)((*(int*)((nint)p0 + 20) - *(int*)((nint)p0 + 12)) / 24));
				}
				if (vector_Buy(p0, Size(_Right)))
				{
					*(int*)((nint)p0 + 16) = (int)vector_Ucopy(p0, (DAGraph.Statistic*)(*(int*)((nint)_Right + 12)), (DAGraph.Statistic*)(*(int*)((nint)_Right + 16)), (DAGraph.Statistic*)(*(int*)((nint)p0 + 12)));
				}
			}
		}
		result = p0;
		return result;
	}

	internal unsafe static std.bk* vector_begin(std.bz* p0, std.bk* p1)
	{
		const_iterator_ctor(p1, (DAGraph.Statistic*)(*(int*)((nint)p0 + 12)), (std._Container_base_aux*)p0);
		std.bk* result = p1;
		return result;
	}

	internal unsafe static std.ca* vector_end(std.bz* p0, std.ca* p1)
	{
		iterator_ctor(p1, (DAGraph.Statistic*)(*(int*)((nint)p0 + 16)), (std._Container_base_aux*)p0);
		std.ca* result = p1;
		return result;
	}

	internal unsafe static std.bk* vector_end(std.bz* p0, std.bk* p1)
	{
		const_iterator_ctor(p1, (DAGraph.Statistic*)(*(int*)((nint)p0 + 16)), (std._Container_base_aux*)p0);
		std.bk* result = p1;
		return result;
	}

	internal unsafe static DAGraph.Statistic* At(std.bz* p0, uint _Pos)
	{
		if (_Pos >= Size(p0))
		{
			_invalid_parameter_noinfo();
		}
		DAGraph.Statistic* result = (DAGraph.Statistic*)(*(int*)((nint)p0 + 12) + (int)(_Pos * 24));
		return result;
	}

	/// <summary>
	/// The mutable iterator has the const iterator's layout, so deref, arrow and increment
	/// reinterpret it and reuse the checked const versions.
	/// </summary>
	internal unsafe static std.r* iterator_deref(std.bt* p0)
	{
		std.r* result = const_iterator_deref((std.bh*)p0);
		return result;
	}

	internal unsafe static std.r* iterator_arrow(std.bt* p0)
	{
		std.r* result = iterator_deref(p0);
		return result;
	}

	internal unsafe static std.bt* iterator_increment(std.bt* p0)
	{
		const_iterator_increment((std.bh*)p0);
		std.bt* result = p0;
		return result;
	}

	/// <summary>
	/// Negation of const_iterator_equal, so it goes through the same attachment and same-container
	/// checks.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool const_iterator_not_equal(std.bh* p0, std.bh* _Right)
	{
		int result;
		if (!const_iterator_equal(p0, _Right))
		{
			int num = 1;
			result = num;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	/// <summary>
	/// Same assignment scheme as vector_assign, for 4-byte floats. The shift by 2 divides byte counts by 4.
	/// </summary>
	internal unsafe static std.br* vector_assign(std.br* p0, std.br* _Right)
	{
		std.br* result;
		if ((nint)p0 != (nint)_Right)
		{
			if (Size(_Right) == 0)
			{
				vector_clear(p0);
			}
			else if (Size(_Right) <= Size(p0))
			{
				float* ptr = abj((float*)(*(int*)((nint)_Right + 12)), (float*)(*(int*)((nint)_Right + 16)), (float*)(*(int*)((nint)p0 + 12)));
				vector_Destroy(p0, ptr, (float*)(*(int*)((nint)p0 + 16)));
				*(int*)((nint)p0 + 16) = *(int*)((nint)p0 + 12) + (int)Size(_Right) * 4;
			}
			else if (Size(_Right) <= vector_capacity(p0))
			{
				float* ptr = (float*)(*(int*)((nint)_Right + 12) + (int)(Size(p0) * 4));
				abj((float*)(*(int*)((nint)_Right + 12)), ptr, (float*)(*(int*)((nint)p0 + 12)));
				*(int*)((nint)p0 + 16) = (int)vector_Ucopy(p0, ptr, (float*)(*(int*)((nint)_Right + 16)), (float*)(*(int*)((nint)p0 + 16)));
			}
			else
			{
				if (*(int*)((nint)p0 + 12) != 0)
				{
					vector_Destroy(p0, (float*)(*(int*)((nint)p0 + 12)), (float*)(*(int*)((nint)p0 + 16)));
					vj((std.cu*)((nint)p0 + 8), (float*)(*(int*)((nint)p0 + 12)), (uint)(*(int*)((nint)p0 + 20) - *(int*)((nint)p0 + 12) >> 2));
				}
				if (vector_Buy(p0, Size(_Right)))
				{
					*(int*)((nint)p0 + 16) = (int)vector_Ucopy(p0, (float*)(*(int*)((nint)_Right + 12)), (float*)(*(int*)((nint)_Right + 16)), (float*)(*(int*)((nint)p0 + 12)));
				}
			}
		}
		result = p0;
		return result;
	}

	internal unsafe static std.cb* vector_begin(std.br* p0, std.cb* p1)
	{
		iterator_ctor(p1, (float*)(*(int*)((nint)p0 + 12)), (std._Container_base_aux*)p0);
		std.cb* result = p1;
		return result;
	}

	internal unsafe static std.cb* vector_end(std.br* p0, std.cb* p1)
	{
		iterator_ctor(p1, (float*)(*(int*)((nint)p0 + 16)), (std._Container_base_aux*)p0);
		std.cb* result = p1;
		return result;
	}

	/// <summary>
	/// Forwards with 0f as the value for any positions the resize adds.
	/// </summary>
	internal unsafe static void vector_resize(std.br* p0, uint _Newsize)
	{
		vector_resize(p0, _Newsize, 0f);
	}

	/// <summary>
	/// The shift by 2 divides the byte span by 4, so 12 bytes give 3 floats.
	/// </summary>
	internal unsafe static uint Size(std.br* thiz)
	{
		uint result = (uint)(*(int*)((nint)thiz + 16) - *(int*)((nint)thiz + 12) >> 2);
		return result;
	}

	/// <summary>
	/// Same bounds check and address as At for float vectors.
	/// </summary>
	internal unsafe static float* rz(std.br* p0, uint _Pos)
	{
		if (_Pos >= Size(p0))
		{
			_invalid_parameter_noinfo();
		}
		float* result = (float*)(*(int*)((nint)p0 + 12) + (int)(_Pos * 4));
		return result;
	}

	internal unsafe static float* At(std.br* p0, uint _Pos)
	{
		if (_Pos >= Size(p0))
		{
			_invalid_parameter_noinfo();
		}
		float* result = (float*)(*(int*)((nint)p0 + 12) + (int)(_Pos * 4));
		return result;
	}

	internal unsafe static float* iterator_deref(std.cb* p0)
	{
		float* result = const_iterator_deref((std.bb*)p0);
		return result;
	}

	internal unsafe static std.cb* iterator_increment(std.cb* p0)
	{
		const_iterator_increment((std.bb*)p0);
		std.cb* result = p0;
		return result;
	}

	internal unsafe static std.cb* iterator_decrement(std.cb* p0)
	{
		const_iterator_decrement((std.bb*)p0);
		std.cb* result = p0;
		return result;
	}

	/// <summary>
	/// The shift by 3 divides by 8 for double elements, so 24 bytes give 3.
	/// </summary>
	internal unsafe static uint Size(std.bs* thiz)
	{
		uint result = (uint)(*(int*)((nint)thiz + 16) - *(int*)((nint)thiz + 12) >> 3);
		return result;
	}

	internal unsafe static double* At(std.bs* p0, uint _Pos)
	{
		if (_Pos >= Size(p0))
		{
			_invalid_parameter_noinfo();
		}
		double* result = (double*)(*(int*)((nint)p0 + 12) + (int)(_Pos * 8));
		return result;
	}

	/// <summary>
	/// One-byte elements, so the byte span is the count itself; Size(std.cc*) works the same way.
	/// </summary>
	internal unsafe static uint Size(std.bo* thiz)
	{
		uint result = (uint)(*(int*)((nint)thiz + 16) - *(int*)((nint)thiz + 12));
		return result;
	}

	internal unsafe static sbyte* At(std.bo* p0, uint _Pos)
	{
		if (_Pos >= Size(p0))
		{
			_invalid_parameter_noinfo();
		}
		sbyte* result = (sbyte*)(*(int*)((nint)p0 + 12) + (int)_Pos);
		return result;
	}

	internal unsafe static byte* At(std.cc* p0, uint _Pos)
	{
		if (_Pos >= Size(p0))
		{
			_invalid_parameter_noinfo();
		}
		byte* result = (byte*)(*(int*)((nint)p0 + 12) + (int)_Pos);
		return result;
	}

	internal unsafe static std.br* iterator_deref(std.bx* p0)
	{
		std.br* result = const_iterator_deref((std.bj*)p0);
		return result;
	}

	internal unsafe static std.br* iterator_arrow(std.bx* p0)
	{
		std.br* result = iterator_deref(p0);
		return result;
	}

	internal unsafe static std.bx* iterator_increment(std.bx* p0)
	{
		const_iterator_increment((std.bj*)p0);
		std.bx* result = p0;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool const_iterator_not_equal(std.bj* p0, std.bj* _Right)
	{
		int result;
		if (!const_iterator_equal(p0, _Right))
		{
			int num = 1;
			result = num;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	/// <summary>
	/// sv through tb each pass their object, reinterpreted as another type, to one helper and do
	/// nothing else.
	/// </summary>
	internal unsafe static void sv(std.ch* thiz)
	{
		tk((std.dd*)thiz);
	}

	internal unsafe static void sw(std.cl* thiz)
	{
		tv((std.de*)thiz);
	}

	internal unsafe static void sx(std.cp* thiz)
	{
		ug((std.df*)thiz);
	}

	internal unsafe static void sy(std.ct* thiz)
	{
		uq((std.dg*)thiz);
	}

	internal unsafe static void sz(std.cx* thiz)
	{
		vh((std.dh*)thiz);
	}

	internal unsafe static void ta(std.cy* thiz)
	{
		vz((std.dj*)thiz);
	}

	internal unsafe static void tb(std.dc* thiz)
	{
		we((std.dk*)thiz);
	}

	/// <summary>
	/// A null first means no storage and a capacity of 0; otherwise the capacity is end of storage
	/// minus first, divided by 28. vector_assign compares this with the source size to choose its
	/// branch.
	/// </summary>
	internal unsafe static uint vector_capacity(std.bn* thiz)
	{
		int num;
		if (*(int*)((nint)thiz + 12) == 0)
		{
			num = 0;
		}
		else
		{
			num = (*(int*)((nint)thiz + 20) - *(int*)((nint)thiz + 12)) / 28;
		}
		uint result = (uint)num;
		return result;
	}

	/// <summary>
	/// Clears the three pointers, then returns false for a zero capacity and true otherwise. A
	/// capacity within vector_max_size gets storage from xg and leaves last equal to first, so the
	/// vector is empty with room for _Capacity; 4 elements set end of storage to first + 112.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool vector_Buy(std.bn* p0, uint _Capacity)
	{
		*(int*)((nint)p0 + 12) = 0;
		*(int*)((nint)p0 + 16) = 0;
		*(int*)((nint)p0 + 20) = 0;
		bool result;
		if (_Capacity == 0)
		{
			result = false;
		}
		else
		{
			// A capacity above vector_max_size calls xe instead of allocating.
			if (vector_max_size(p0) < _Capacity)
			{
				xe();
			}
			else
			{
				*(int*)((nint)p0 + 12) = (int)xg((std.ce*)((nint)p0 + 8), _Capacity);
				*(int*)((nint)p0 + 16) = *(int*)((nint)p0 + 12);
				*(int*)((nint)p0 + 20) = *(int*)((nint)p0 + 12) + (int)_Capacity * 28;
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Passes [_First, _Last) and the allocator at +8 to abm, which destroys each element in order;
	/// the storage itself is released separately through tm.
	/// </summary>
	internal unsafe static void vector_Destroy(std.bn* p0, std.r* _First, std.r* _Last)
	{
		abm(_First, _Last, (std.ce*)((nint)p0 + 8));
	}

	/// <summary>
	/// Destroys every element, frees the storage and zeroes the three pointers. A vector that is
	/// already tidy skips straight to the zeroing, so a second call does nothing more.
	/// </summary>
	internal unsafe static void vector_Tidy(std.bn* p0)
	{
		if (*(int*)((nint)p0 + 12) != 0)
		{
			vector_Destroy(p0, (std.r*)(*(int*)((nint)p0 + 12)), (std.r*)(*(int*)((nint)p0 + 16)));
			tm((std.ce*)((nint)p0 + 8), (std.r*)(*(int*)((nint)p0 + 12)), (uint)((*(int*)((nint)p0 + 20) - *(int*)((nint)p0 + 12)) / 28));
		}
		*(int*)((nint)p0 + 12) = 0;
		*(int*)((nint)p0 + 16) = 0;
		*(int*)((nint)p0 + 20) = 0;
	}

	/// <summary>
	/// Passes _Count, _Val and the allocator to abn for the range starting at _Ptr and returns the
	/// address just past it, _Ptr + _Count*28.
	/// </summary>
	internal unsafe static std.r* vector_Ufill(std.bn* p0, std.r* _Ptr, uint _Count, std.r* _Val)
	{
		abn(_Ptr, _Count, _Val, (std.ce*)((nint)p0 + 8));
		std.r* result = (std.r*)((nint)_Ptr + (int)(_Count * 28));
		return result;
	}

	/// <summary>
	/// The allocator default and copy forms return p0 unchanged; tw, uh, ur, vi and wf behave the
	/// same way for the other element types.
	/// </summary>
	internal unsafe static std.ce* tl(std.ce* p0)
	{
		return p0;
	}

	[SpecialName]
	internal unsafe static std.ce* tl(std.ce* p0, std.ce* _Al)
	{
		return p0;
	}

	/// <summary>
	/// Releases the block with delete; count is not used.
	/// </summary>
	internal unsafe static void tm(std.ce* p0, std.r* _Ptr, uint count)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Same capacity rule for 84-byte elements: end of storage minus first over 84, or 0 when first
	/// is null.
	/// </summary>
	internal unsafe static uint vector_capacity(std.bu* thiz)
	{
		int num;
		if (*(int*)((nint)thiz + 12) == 0)
		{
			num = 0;
		}
		else
		{
			num = (*(int*)((nint)thiz + 20) - *(int*)((nint)thiz + 12)) / 84;
		}
		uint result = (uint)num;
		return result;
	}

	/// <summary>
	/// 84-byte form; 3 elements set end of storage to first + 252. An oversized request calls xl
	/// instead of allocating.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool vector_Buy(std.bu* p0, uint _Capacity)
	{
		*(int*)((nint)p0 + 12) = 0;
		*(int*)((nint)p0 + 16) = 0;
		*(int*)((nint)p0 + 20) = 0;
		bool result;
		if (_Capacity == 0)
		{
			result = false;
		}
		else
		{
			if (vector_max_size(p0) < _Capacity)
			{
				xl();
			}
			else
			{
				*(int*)((nint)p0 + 12) = (int)xn((std.ci*)((nint)p0 + 8), _Capacity);
				*(int*)((nint)p0 + 16) = *(int*)((nint)p0 + 12);
				*(int*)((nint)p0 + 20) = *(int*)((nint)p0 + 12) + (int)_Capacity * 84;
			}
			result = true;
		}
		return result;
	}

	internal unsafe static void vector_Destroy(std.bu* p0, DAGraph.Units* _First, DAGraph.Units* _Last)
	{
		abo(_First, _Last, (std.ci*)((nint)p0 + 8));
	}

	/// <summary>
	/// Same destroy, free and zero sequence as the 28-byte vector_Tidy, freeing through tx.
	/// </summary>
	internal unsafe static void vector_Tidy(std.bu* p0)
	{
		if (*(int*)((nint)p0 + 12) != 0)
		{
			vector_Destroy(p0, (DAGraph.Units*)(*(int*)((nint)p0 + 12)), (DAGraph.Units*)(*(int*)((nint)p0 + 16)));
			tx((std.ci*)((nint)p0 + 8), (DAGraph.Units*)(*(int*)((nint)p0 + 12)), (uint)((*(int*)((nint)p0 + 20) - *(int*)((nint)p0 + 12)) / 84));
		}
		*(int*)((nint)p0 + 12) = 0;
		*(int*)((nint)p0 + 16) = 0;
		*(int*)((nint)p0 + 20) = 0;
	}

	/// <summary>
	/// Returns _Ptr + _Count*84 after abp has handled the range.
	/// </summary>
	internal unsafe static DAGraph.Units* vector_Ufill(std.bu* p0, DAGraph.Units* _Ptr, uint _Count, DAGraph.Units* _Val)
	{
		abp(_Ptr, _Count, _Val, (std.ci*)((nint)p0 + 8));
		DAGraph.Units* result = (DAGraph.Units*)((nint)_Ptr + (int)(_Count * 84));
		return result;
	}

	internal unsafe static std.ci* tw(std.ci* p0)
	{
		return p0;
	}

	[SpecialName]
	internal unsafe static std.ci* tw(std.ci* p0, std.ci* _Al)
	{
		return p0;
	}

	internal unsafe static void tx(std.ci* p0, DAGraph.Units* _Ptr, uint count)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// 24-byte form of the capacity rule; a 120-byte storage block gives 5.
	/// </summary>
	internal unsafe static uint vector_capacity(std.bw* thiz)
	{
		int num;
		if (*(int*)((nint)thiz + 12) == 0)
		{
			num = 0;
		}
		else
		{
			num = (*(int*)((nint)thiz + 20) - *(int*)((nint)thiz + 12)) / 24;
		}
		uint result = (uint)num;
		return result;
	}

	/// <summary>
	/// 24-byte form; storage comes from xt, and an oversized request calls xr.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool vector_Buy(std.bw* p0, uint _Capacity)
	{
		*(int*)((nint)p0 + 12) = 0;
		*(int*)((nint)p0 + 16) = 0;
		*(int*)((nint)p0 + 20) = 0;
		bool result;
		if (_Capacity == 0)
		{
			result = false;
		}
		else
		{
			if (vector_max_size(p0) < _Capacity)
			{
				xr();
			}
			else
			{
				*(int*)((nint)p0 + 12) = (int)xt((std.cm*)((nint)p0 + 8), _Capacity);
				*(int*)((nint)p0 + 16) = *(int*)((nint)p0 + 12);
				*(int*)((nint)p0 + 20) = *(int*)((nint)p0 + 12) + (int)_Capacity * 24;
			}
			result = true;
		}
		return result;
	}

	internal unsafe static void vector_Destroy(std.bw* p0, std.br* _First, std.br* _Last)
	{
		abq(_First, _Last, (std.cm*)((nint)p0 + 8));
	}

	/// <summary>
	/// Frees through ui after destroying each inner float vector through abq.
	/// </summary>
	internal unsafe static void vector_Tidy(std.bw* p0)
	{
		if (*(int*)((nint)p0 + 12) != 0)
		{
			vector_Destroy(p0, (std.br*)(*(int*)((nint)p0 + 12)), (std.br*)(*(int*)((nint)p0 + 16)));
			ui((std.cm*)((nint)p0 + 8), (std.br*)(*(int*)((nint)p0 + 12)), (uint)((*(int*)((nint)p0 + 20) - *(int*)((nint)p0 + 12)) / 24));
		}
		*(int*)((nint)p0 + 12) = 0;
		*(int*)((nint)p0 + 16) = 0;
		*(int*)((nint)p0 + 20) = 0;
	}

	/// <summary>
	/// Returns _Ptr + _Count*24 after abr has handled the range.
	/// </summary>
	internal unsafe static std.br* vector_Ufill(std.bw* p0, std.br* _Ptr, uint _Count, std.br* _Val)
	{
		abr(_Ptr, _Count, _Val, (std.cm*)((nint)p0 + 8));
		std.br* result = (std.br*)((nint)_Ptr + (int)(_Count * 24));
		return result;
	}

	internal unsafe static std.cm* uh(std.cm* p0)
	{
		return p0;
	}

	[SpecialName]
	internal unsafe static std.cm* uh(std.cm* p0, std.cm* _Al)
	{
		return p0;
	}

	internal unsafe static void ui(std.cm* p0, std.br* _Ptr, uint count)
	{
		delete(_Ptr);
	}

	internal unsafe static uint vector_capacity(std.bz* thiz)
	{
		int num;
		if (*(int*)((nint)thiz + 12) == 0)
		{
			num = 0;
		}
		else
		{
			num = (*(int*)((nint)thiz + 20) - *(int*)((nint)thiz + 12)) / 24;
		}
		uint result = (uint)num;
		return result;
	}

	internal unsafe static std.ca* vector_begin(std.bz* p0, std.ca* p1)
	{
		iterator_ctor(p1, (DAGraph.Statistic*)(*(int*)((nint)p0 + 12)), (std._Container_base_aux*)p0);
		std.ca* result = p1;
		return result;
	}

	/// <summary>
	/// Byte span over 24 for statistic records; 72 bytes give 3 statistics.
	/// </summary>
	internal unsafe static uint Size(std.bz* thiz)
	{
		uint result = (uint)((*(int*)((nint)thiz + 16) - *(int*)((nint)thiz + 12)) / 24);
		return result;
	}

	/// <summary>
	/// Statistic form of vector_Buy; storage comes from xz, and an oversized request calls xx.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool vector_Buy(std.bz* p0, uint _Capacity)
	{
		*(int*)((nint)p0 + 12) = 0;
		*(int*)((nint)p0 + 16) = 0;
		*(int*)((nint)p0 + 20) = 0;
		bool result;
		if (_Capacity == 0)
		{
			result = false;
		}
		else
		{
			if (vector_max_size(p0) < _Capacity)
			{
				xx();
			}
			else
			{
				*(int*)((nint)p0 + 12) = (int)xz((std.cq*)((nint)p0 + 8), _Capacity);
				*(int*)((nint)p0 + 16) = *(int*)((nint)p0 + 12);
				*(int*)((nint)p0 + 20) = *(int*)((nint)p0 + 12) + (int)_Capacity * 24;
			}
			result = true;
		}
		return result;
	}

	internal unsafe static void vector_Destroy(std.bz* p0, DAGraph.Statistic* _First, DAGraph.Statistic* _Last)
	{
		abs(_First, _Last, (std.cq*)((nint)p0 + 8));
	}

	/// <summary>
	/// Frees through us; aiy, reached through allocator_destroy and abs, does nothing for a
	/// statistic record.
	/// </summary>
	internal unsafe static void vector_Tidy(std.bz* p0)
	{
		if (*(int*)((nint)p0 + 12) != 0)
		{
			vector_Destroy(p0, (DAGraph.Statistic*)(*(int*)((nint)p0 + 12)), (DAGraph.Statistic*)(*(int*)((nint)p0 + 16)));
			us((std.cq*)((nint)p0 + 8), (DAGraph.Statistic*)(*(int*)((nint)p0 + 12)), (uint)((*(int*)((nint)p0 + 20) - *(int*)((nint)p0 + 12)) / 24));
		}
		*(int*)((nint)p0 + 12) = 0;
		*(int*)((nint)p0 + 16) = 0;
		*(int*)((nint)p0 + 20) = 0;
	}

	internal unsafe static std.cq* ur(std.cq* p0)
	{
		return p0;
	}

	[SpecialName]
	internal unsafe static std.cq* ur(std.cq* p0, std.cq* _Al)
	{
		return p0;
	}

	internal unsafe static void us(std.cq* p0, DAGraph.Statistic* _Ptr, uint count)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// The mutable iterator is built by the const constructor on the same memory, so it gets the
	/// same range check.
	/// </summary>
	internal unsafe static std.bt* iterator_ctor(std.bt* p0, std.r* _Ptr, std._Container_base_aux* _Pvector)
	{
		const_iterator_ctor((std.bh*)p0, _Ptr, _Pvector);
		return p0;
	}

	/// <summary>
	/// wt clears the container word first. The handler is called when _Pvector is null or _Ptr lies
	/// outside [first, last]; last itself is allowed, so vector_end can build an iterator there. no
	/// then records the container, and +4 holds the element pointer.
	/// </summary>
	internal unsafe static std.bh* const_iterator_ctor(std.bh* p0, std.r* _Ptr, std._Container_base_aux* _Pvector)
	{
		wt((std.dl*)p0);
		if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 12)) > (nuint)_Ptr || !((nuint)_Ptr <= (uint)(*(int*)((nint)_Pvector + 16))))
		{
			_invalid_parameter_noinfo();
		}
		no((std._Iterator_base_aux*)p0, _Pvector);
		*(int*)((nint)p0 + 4) = (int)_Ptr;
		return p0;
	}

	/// <summary>
	/// Requires an attached iterator and a pointer strictly below the container's last word, read
	/// through np, so an end iterator is rejected.
	/// </summary>
	internal unsafe static std.r* const_iterator_deref(std.bh* p0)
	{
		if (!nr((std._Iterator_base_aux*)p0))
		{
			_invalid_parameter_noinfo();
		}
		if ((uint)(*(int*)((nint)p0 + 4)) >= (uint)(*(int*)((nint)np((std._Iterator_base_aux*)p0) + 16)))
		{
			_invalid_parameter_noinfo();
		}
		std.r* result = (std.r*)(*(int*)((nint)p0 + 4));
		return result;
	}

	/// <summary>
	/// Same checks as deref, then advances one 28-byte element. Stepping from the last element
	/// lands on end, which deref then rejects.
	/// </summary>
	internal unsafe static std.bh* const_iterator_increment(std.bh* p0)
	{
		if (!nr((std._Iterator_base_aux*)p0))
		{
			_invalid_parameter_noinfo();
		}
		if ((uint)(*(int*)((nint)p0 + 4)) >= (uint)(*(int*)((nint)np((std._Iterator_base_aux*)p0) + 16)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)((nint)p0 + 4) = *(int*)((nint)p0 + 4) + 28;
		std.bh* result = p0;
		return result;
	}

	/// <summary>
	/// Requires p0 to be attached and both iterators to share a container word, then compares the
	/// +4 pointers.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool const_iterator_equal(std.bh* p0, std.bh* _Right)
	{
		if (!nr((std._Iterator_base_aux*)p0) || !nq((std._Iterator_base_aux*)p0, (std._Iterator_base_aux*)_Right))
		{
			_invalid_parameter_noinfo();
		}
		int result;
		if (*(int*)((nint)p0 + 4) == *(int*)((nint)_Right + 4))
		{
			int num = 1;
			result = num;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	/// <summary>
	/// Float form of the capacity rule; the shift by 2 turns a 40-byte block into 10.
	/// </summary>
	internal unsafe static uint vector_capacity(std.br* thiz)
	{
		int num;
		if (*(int*)((nint)thiz + 12) == 0)
		{
			num = 0;
		}
		else
		{
			num = *(int*)((nint)thiz + 20) - *(int*)((nint)thiz + 12) >> 2;
		}
		uint result = (uint)num;
		return result;
	}

	/// <summary>
	/// Float form; 4 elements set end of storage to first + 16. Storage comes from yg, and an
	/// oversized request calls ye.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool vector_Buy(std.br* p0, uint _Capacity)
	{
		*(int*)((nint)p0 + 12) = 0;
		*(int*)((nint)p0 + 16) = 0;
		*(int*)((nint)p0 + 20) = 0;
		bool result;
		if (_Capacity == 0)
		{
			result = false;
		}
		else
		{
			if (vector_max_size(p0) < _Capacity)
			{
				ye();
			}
			else
			{
				*(int*)((nint)p0 + 12) = (int)yg((std.cu*)((nint)p0 + 8), _Capacity);
				*(int*)((nint)p0 + 16) = *(int*)((nint)p0 + 12);
				*(int*)((nint)p0 + 20) = *(int*)((nint)p0 + 12) + (int)_Capacity * 4;
			}
			result = true;
		}
		return result;
	}

	internal unsafe static void vector_Destroy(std.br* p0, float* _First, float* _Last)
	{
		abu(_First, _Last, (std.cu*)((nint)p0 + 8));
	}

	internal unsafe static void vector_Tidy(std.br* p0)
	{
		if (*(int*)((nint)p0 + 12) != 0)
		{
			vector_Destroy(p0, (float*)(*(int*)((nint)p0 + 12)), (float*)(*(int*)((nint)p0 + 16)));
			vj((std.cu*)((nint)p0 + 8), (float*)(*(int*)((nint)p0 + 12)), (uint)(*(int*)((nint)p0 + 20) - *(int*)((nint)p0 + 12) >> 2));
		}
		*(int*)((nint)p0 + 12) = 0;
		*(int*)((nint)p0 + 16) = 0;
		*(int*)((nint)p0 + 20) = 0;
	}

	/// <summary>
	/// Hands the range to abv and returns _Ptr + _Count*4.
	/// </summary>
	internal unsafe static float* vector_Ufill(std.br* p0, float* _Ptr, uint _Count, float* _Val)
	{
		abv(_Ptr, _Count, _Val, (std.cu*)((nint)p0 + 8));
		float* result = (float*)((nint)_Ptr + (int)(_Count * 4));
		return result;
	}

	internal unsafe static std.cu* vi(std.cu* p0)
	{
		return p0;
	}

	[SpecialName]
	internal unsafe static std.cu* vi(std.cu* p0, std.cu* _Al)
	{
		return p0;
	}

	internal unsafe static void vj(std.cu* p0, float* _Ptr, uint count)
	{
		delete(_Ptr);
	}

	internal unsafe static std.cb* iterator_ctor(std.cb* p0, float* _Ptr, std._Container_base_aux* _Pvector)
	{
		const_iterator_ctor((std.bb*)p0, _Ptr, _Pvector);
		return p0;
	}

	/// <summary>
	/// Float const iterator: same attachment and end checks as the 28-byte version.
	/// </summary>
	internal unsafe static float* const_iterator_deref(std.bb* p0)
	{
		if (!nr((std._Iterator_base_aux*)p0))
		{
			_invalid_parameter_noinfo();
		}
		if ((uint)(*(int*)((nint)p0 + 4)) >= (uint)(*(int*)((nint)np((std._Iterator_base_aux*)p0) + 16)))
		{
			_invalid_parameter_noinfo();
		}
		float* result = (float*)(*(int*)((nint)p0 + 4));
		return result;
	}

	/// <summary>
	/// Advances by 4 bytes, one float, after the same checks as deref.
	/// </summary>
	internal unsafe static std.bb* const_iterator_increment(std.bb* p0)
	{
		if (!nr((std._Iterator_base_aux*)p0))
		{
			_invalid_parameter_noinfo();
		}
		if ((uint)(*(int*)((nint)p0 + 4)) >= (uint)(*(int*)((nint)np((std._Iterator_base_aux*)p0) + 16)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)((nint)p0 + 4) = *(int*)((nint)p0 + 4) + 4;
		std.bb* result = p0;
		return result;
	}

	/// <summary>
	/// Rejects an iterator at or before first; otherwise it steps back 4 bytes, so an iterator at
	/// first + 8 moves to first + 4.
	/// </summary>
	internal unsafe static std.bb* const_iterator_decrement(std.bb* p0)
	{
		if (!nr((std._Iterator_base_aux*)p0))
		{
			_invalid_parameter_noinfo();
		}
		if ((uint)(*(int*)((nint)p0 + 4)) <= (uint)(*(int*)((nint)np((std._Iterator_base_aux*)p0) + 12)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)((nint)p0 + 4) = *(int*)((nint)p0 + 4) - 4;
		std.bb* result = p0;
		return result;
	}

	/// <summary>
	/// Byte-vector capacity is the raw byte span, or 0 when first is null.
	/// </summary>
	internal unsafe static uint vector_capacity(std.bo* thiz)
	{
		int num;
		if (*(int*)((nint)thiz + 12) == 0)
		{
			num = 0;
		}
		else
		{
			num = *(int*)((nint)thiz + 20) - *(int*)((nint)thiz + 12);
		}
		uint result = (uint)num;
		return result;
	}

	internal unsafe static std.di* vector_begin(std.bo* p0, std.di* p1)
	{
		iterator_ctor(p1, (sbyte*)(*(int*)((nint)p0 + 12)), (std._Container_base_aux*)p0);
		std.di* result = p1;
		return result;
	}

	internal unsafe static std.bl* vector_begin(std.bo* p0, std.bl* p1)
	{
		const_iterator_ctor(p1, (sbyte*)(*(int*)((nint)p0 + 12)), (std._Container_base_aux*)p0);
		std.bl* result = p1;
		return result;
	}

	internal unsafe static std.di* vector_end(std.bo* p0, std.di* p1)
	{
		iterator_ctor(p1, (sbyte*)(*(int*)((nint)p0 + 16)), (std._Container_base_aux*)p0);
		std.di* result = p1;
		return result;
	}

	internal unsafe static std.bl* vector_end(std.bo* p0, std.bl* p1)
	{
		const_iterator_ctor(p1, (sbyte*)(*(int*)((nint)p0 + 16)), (std._Container_base_aux*)p0);
		std.bl* result = p1;
		return result;
	}

	/// <summary>
	/// Byte-vector form. Storage comes from the runtime allocator binding allocator_allocate, and
	/// end of storage is first + _Capacity bytes.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool vector_Buy(std.bo* p0, uint _Capacity)
	{
		*(int*)((nint)p0 + 12) = 0;
		*(int*)((nint)p0 + 16) = 0;
		*(int*)((nint)p0 + 20) = 0;
		bool result;
		if (_Capacity == 0)
		{
			result = false;
		}
		else
		{
			if (vector_max_size(p0) < _Capacity)
			{
				yo();
			}
			else
			{
				*(int*)((nint)p0 + 12) = (int)allocator_allocate((std.ac*)((nint)p0 + 8), _Capacity);
				*(int*)((nint)p0 + 16) = *(int*)((nint)p0 + 12);
				*(int*)((nint)p0 + 20) = *(int*)((nint)p0 + 12) + (int)_Capacity;
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Frees through allocator_deallocate with the byte capacity as the count.
	/// </summary>
	internal unsafe static void vector_Tidy(std.bo* p0)
	{
		if (*(int*)((nint)p0 + 12) != 0)
		{
			vector_Destroy(p0, (sbyte*)(*(int*)((nint)p0 + 12)), (sbyte*)(*(int*)((nint)p0 + 16)));
			allocator_deallocate((std.ac*)((nint)p0 + 8), (sbyte*)(*(int*)((nint)p0 + 12)), (uint)(*(int*)((nint)p0 + 20) - *(int*)((nint)p0 + 12)));
		}
		*(int*)((nint)p0 + 12) = 0;
		*(int*)((nint)p0 + 16) = 0;
		*(int*)((nint)p0 + 20) = 0;
	}

	internal unsafe static sbyte* vector_Ufill(std.bo* p0, sbyte* _Ptr, uint _Count, sbyte* _Val)
	{
		aca(_Ptr, _Count, _Val, (std.ac*)((nint)p0 + 8));
		sbyte* result = (sbyte*)((nint)_Ptr + (int)_Count);
		return result;
	}

	internal unsafe static uint Size(std.cc* thiz)
	{
		uint result = (uint)(*(int*)((nint)thiz + 16) - *(int*)((nint)thiz + 12));
		return result;
	}

	/// <summary>
	/// Same destroy, free and zero sequence for the other byte vector, releasing through yu.
	/// </summary>
	internal unsafe static void vector_Tidy(std.cc* p0)
	{
		if (*(int*)((nint)p0 + 12) != 0)
		{
			vector_Destroy(p0, (byte*)(*(int*)((nint)p0 + 12)), (byte*)(*(int*)((nint)p0 + 16)));
			yu((std.cz*)((nint)p0 + 8), (byte*)(*(int*)((nint)p0 + 12)), (uint)(*(int*)((nint)p0 + 20) - *(int*)((nint)p0 + 12)));
		}
		*(int*)((nint)p0 + 12) = 0;
		*(int*)((nint)p0 + 16) = 0;
		*(int*)((nint)p0 + 20) = 0;
	}

	internal unsafe static std.cz* wf(std.cz* p0)
	{
		return p0;
	}

	[SpecialName]
	internal unsafe static std.cz* wf(std.cz* p0, std.cz* _Al)
	{
		return p0;
	}

	internal unsafe static std.bx* iterator_ctor(std.bx* p0, std.br* _Ptr, std._Container_base_aux* _Pvector)
	{
		const_iterator_ctor((std.bj*)p0, _Ptr, _Pvector);
		return p0;
	}

	/// <summary>
	/// 24-byte element version of the checked constructor; wu clears the container word before the
	/// range check.
	/// </summary>
	internal unsafe static std.bj* const_iterator_ctor(std.bj* p0, std.br* _Ptr, std._Container_base_aux* _Pvector)
	{
		wu((std.dm*)p0);
		if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 12)) > (nuint)_Ptr || !((nuint)_Ptr <= (uint)(*(int*)((nint)_Pvector + 16))))
		{
			_invalid_parameter_noinfo();
		}
		no((std._Iterator_base_aux*)p0, _Pvector);
		*(int*)((nint)p0 + 4) = (int)_Ptr;
		return p0;
	}

	internal unsafe static std.br* const_iterator_deref(std.bj* p0)
	{
		if (!nr((std._Iterator_base_aux*)p0))
		{
			_invalid_parameter_noinfo();
		}
		if ((uint)(*(int*)((nint)p0 + 4)) >= (uint)(*(int*)((nint)np((std._Iterator_base_aux*)p0) + 16)))
		{
			_invalid_parameter_noinfo();
		}
		std.br* result = (std.br*)(*(int*)((nint)p0 + 4));
		return result;
	}

	/// <summary>
	/// Advances by one 24-byte element after the same checks.
	/// </summary>
	internal unsafe static std.bj* const_iterator_increment(std.bj* p0)
	{
		if (!nr((std._Iterator_base_aux*)p0))
		{
			_invalid_parameter_noinfo();
		}
		if ((uint)(*(int*)((nint)p0 + 4)) >= (uint)(*(int*)((nint)np((std._Iterator_base_aux*)p0) + 16)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)((nint)p0 + 4) = *(int*)((nint)p0 + 4) + 24;
		std.bj* result = p0;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool const_iterator_equal(std.bj* p0, std.bj* _Right)
	{
		if (!nr((std._Iterator_base_aux*)p0) || !nq((std._Iterator_base_aux*)p0, (std._Iterator_base_aux*)_Right))
		{
			_invalid_parameter_noinfo();
		}
		int result;
		if (*(int*)((nint)p0 + 4) == *(int*)((nint)_Right + 4))
		{
			int num = 1;
			result = num;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	internal unsafe static std.bv* iterator_ctor(std.bv* p0, DAGraph.Units* _Ptr, std._Container_base_aux* _Pvector)
	{
		const_iterator_ctor((std.bi*)p0, _Ptr, _Pvector);
		return p0;
	}

	/// <summary>
	/// 84-byte element version; wv clears the container word before the range check.
	/// </summary>
	internal unsafe static std.bi* const_iterator_ctor(std.bi* p0, DAGraph.Units* _Ptr, std._Container_base_aux* _Pvector)
	{
		wv((std.dn*)p0);
		if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 12)) > (nuint)_Ptr || !((nuint)_Ptr <= (uint)(*(int*)((nint)_Pvector + 16))))
		{
			_invalid_parameter_noinfo();
		}
		no((std._Iterator_base_aux*)p0, _Pvector);
		*(int*)((nint)p0 + 4) = (int)_Ptr;
		return p0;
	}

	internal unsafe static std.ca* iterator_ctor(std.ca* p0, DAGraph.Statistic* _Ptr, std._Container_base_aux* _Pvector)
	{
		const_iterator_ctor((std.bk*)p0, _Ptr, _Pvector);
		return p0;
	}

	/// <summary>
	/// Statistic version; ww clears the container word before the range check.
	/// </summary>
	internal unsafe static std.bk* const_iterator_ctor(std.bk* p0, DAGraph.Statistic* _Ptr, std._Container_base_aux* _Pvector)
	{
		ww((std.dp*)p0);
		if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 12)) > (nuint)_Ptr || !((nuint)_Ptr <= (uint)(*(int*)((nint)_Pvector + 16))))
		{
			_invalid_parameter_noinfo();
		}
		no((std._Iterator_base_aux*)p0, _Pvector);
		*(int*)((nint)p0 + 4) = (int)_Ptr;
		return p0;
	}

	/// <summary>
	/// Returns the byte at +4 of the sentry as a bool.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ws(std.w.sentry* p0)
	{
		bool result = *(byte*)((nint)p0 + 4) != 0;
		return result;
	}

	/// <summary>
	/// wt, wu, wv and ww chain through wx, wy, wz and xa down to nn, so each ends by zeroing the
	/// iterator's container word.
	/// </summary>
	internal unsafe static std.dl* wt(std.dl* p0)
	{
		wx((std.dq*)p0);
		return p0;
	}

	internal unsafe static std.dm* wu(std.dm* p0)
	{
		wy((std.dr*)p0);
		return p0;
	}

	internal unsafe static std.dn* wv(std.dn* p0)
	{
		wz((std.ds*)p0);
		return p0;
	}

	internal unsafe static std.dp* ww(std.dp* p0)
	{
		xa((std.dt*)p0);
		return p0;
	}

	internal unsafe static std.dq* wx(std.dq* p0)
	{
		nn((std._Iterator_base_aux*)p0);
		return p0;
	}

	internal unsafe static std.dr* wy(std.dr* p0)
	{
		nn((std._Iterator_base_aux*)p0);
		return p0;
	}

	internal unsafe static std.ds* wz(std.ds* p0)
	{
		nn((std._Iterator_base_aux*)p0);
		return p0;
	}

	internal unsafe static std.dt* xa(std.dt* p0)
	{
		nn((std._Iterator_base_aux*)p0);
		return p0;
	}

	/// <summary>
	/// Forwards to zn with the allocator at +8; vector_Buy compares requested capacities against
	/// the result.
	/// </summary>
	internal unsafe static uint vector_max_size(std.bn* p0)
	{
		uint result = zn((std.ce*)((nint)p0 + 8));
		return result;
	}

	/// <summary>
	/// Gets storage for _Count elements from acf, passing 0 as its second argument.
	/// </summary>
	internal unsafe static std.r* xg(std.ce* p0, uint _Count)
	{
		std.r* result = acf(_Count, 0);
		return result;
	}

	/// <summary>
	/// Releases with delete and ignores count.
	/// </summary>
	internal unsafe static void xh(std.du* p0, std._Aux_cont* _Ptr, uint count)
	{
		delete(_Ptr);
	}

	internal unsafe static std.bv* vector_begin(std.bu* p0, std.bv* p1)
	{
		iterator_ctor(p1, (DAGraph.Units*)(*(int*)((nint)p0 + 12)), (std._Container_base_aux*)p0);
		std.bv* result = p1;
		return result;
	}

	internal unsafe static uint vector_max_size(std.bu* p0)
	{
		uint result = zq((std.ci*)((nint)p0 + 8));
		return result;
	}

	internal unsafe static DAGraph.Units* xn(std.ci* p0, uint _Count)
	{
		DAGraph.Units* result = ack(_Count, 0);
		return result;
	}

	internal unsafe static uint vector_max_size(std.bw* p0)
	{
		uint result = zs((std.cm*)((nint)p0 + 8));
		return result;
	}

	internal unsafe static std.br* xt(std.cm* p0, uint _Count)
	{
		std.br* result = acp(_Count, 0);
		return result;
	}

	internal unsafe static uint vector_max_size(std.bz* p0)
	{
		uint result = zu((std.cq*)((nint)p0 + 8));
		return result;
	}

	internal unsafe static DAGraph.Statistic* xz(std.cq* p0, uint _Count)
	{
		DAGraph.Statistic* result = acu(_Count, 0);
		return result;
	}

	/// <summary>
	/// Checks as const_iterator_equal does, then divides the pointer distance by 28, so p0 at first
	/// + 84 and _Right at first give 3.
	/// </summary>
	internal unsafe static int const_iterator_difference(std.bh* p0, std.bh* _Right)
	{
		if (!nr((std._Iterator_base_aux*)p0) || !nq((std._Iterator_base_aux*)p0, (std._Iterator_base_aux*)_Right))
		{
			_invalid_parameter_noinfo();
		}
		int result = (*(int*)((nint)p0 + 4) - *(int*)((nint)_Right + 4)) / 28;
		return result;
	}

	internal unsafe static std.bb* vector_begin(std.br* p0, std.bb* p1)
	{
		const_iterator_ctor(p1, (float*)(*(int*)((nint)p0 + 12)), (std._Container_base_aux*)p0);
		std.bb* result = p1;
		return result;
	}

	internal unsafe static std.bb* vector_end(std.br* p0, std.bb* p1)
	{
		const_iterator_ctor(p1, (float*)(*(int*)((nint)p0 + 16)), (std._Container_base_aux*)p0);
		std.bb* result = p1;
		return result;
	}

	internal unsafe static uint vector_max_size(std.br* p0)
	{
		uint result = zw((std.cu*)((nint)p0 + 8));
		return result;
	}

	internal unsafe static float* yg(std.cu* p0, uint _Count)
	{
		float* result = acz(_Count, 0);
		return result;
	}

	/// <summary>
	/// Float version of the checked constructor; zi clears the container word first.
	/// </summary>
	internal unsafe static std.bb* const_iterator_ctor(std.bb* p0, float* _Ptr, std._Container_base_aux* _Pvector)
	{
		zi((std.dv*)p0);
		if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 12)) > (nuint)_Ptr || !((nuint)_Ptr <= (uint)(*(int*)((nint)_Pvector + 16))))
		{
			_invalid_parameter_noinfo();
		}
		no((std._Iterator_base_aux*)p0, _Pvector);
		*(int*)((nint)p0 + 4) = (int)_Ptr;
		return p0;
	}

	/// <summary>
	/// Float distance: the byte difference shifted right by 2, so 20 bytes give 5.
	/// </summary>
	internal unsafe static int const_iterator_difference(std.bb* p0, std.bb* _Right)
	{
		if (!nr((std._Iterator_base_aux*)p0) || !nq((std._Iterator_base_aux*)p0, (std._Iterator_base_aux*)_Right))
		{
			_invalid_parameter_noinfo();
		}
		int result = *(int*)((nint)p0 + 4) - *(int*)((nint)_Right + 4) >> 2;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool const_iterator_not_equal(std.bb* p0, std.bb* _Right)
	{
		int result;
		if (!const_iterator_equal(p0, _Right))
		{
			int num = 1;
			result = num;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	internal unsafe static uint vector_max_size(std.bo* p0)
	{
		uint result = allocator_max_size((std.ac*)((nint)p0 + 8));
		return result;
	}

	internal unsafe static void vector_Destroy(std.bo* p0, sbyte* _First, sbyte* _Last)
	{
		ada(_First, _Last, (std.ac*)((nint)p0 + 8));
	}

	/// <summary>
	/// Second byte-vector form; storage comes from aab, and an oversized request calls aaa.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool vector_Buy(std.cc* p0, uint _Capacity)
	{
		*(int*)((nint)p0 + 12) = 0;
		*(int*)((nint)p0 + 16) = 0;
		*(int*)((nint)p0 + 20) = 0;
		bool result;
		if (_Capacity == 0)
		{
			result = false;
		}
		else
		{
			if (vector_max_size(p0) < _Capacity)
			{
				aaa();
			}
			else
			{
				*(int*)((nint)p0 + 12) = (int)aab((std.cz*)((nint)p0 + 8), _Capacity);
				*(int*)((nint)p0 + 16) = *(int*)((nint)p0 + 12);
				*(int*)((nint)p0 + 20) = *(int*)((nint)p0 + 12) + (int)_Capacity;
			}
			result = true;
		}
		return result;
	}

	internal unsafe static void vector_Destroy(std.cc* p0, byte* _First, byte* _Last)
	{
		adc(_First, _Last, (std.cz*)((nint)p0 + 8));
	}

	internal unsafe static byte* vector_Ufill(std.cc* p0, byte* _Ptr, uint _Count, byte* _Val)
	{
		ade(_Ptr, _Count, _Val, (std.cz*)((nint)p0 + 8));
		byte* result = (byte*)((nint)_Ptr + (int)_Count);
		return result;
	}

	internal unsafe static void yu(std.cz* p0, byte* _Ptr, uint count)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Divides by 24 for inner float vectors; a 48-byte gap gives 2.
	/// </summary>
	internal unsafe static int const_iterator_difference(std.bj* p0, std.bj* _Right)
	{
		if (!nr((std._Iterator_base_aux*)p0) || !nq((std._Iterator_base_aux*)p0, (std._Iterator_base_aux*)_Right))
		{
			_invalid_parameter_noinfo();
		}
		int result = (*(int*)((nint)p0 + 4) - *(int*)((nint)_Right + 4)) / 24;
		return result;
	}

	/// <summary>
	/// Divides by 84 for Units records; a 168-byte gap gives 2.
	/// </summary>
	internal unsafe static int const_iterator_difference(std.bi* p0, std.bi* _Right)
	{
		if (!nr((std._Iterator_base_aux*)p0) || !nq((std._Iterator_base_aux*)p0, (std._Iterator_base_aux*)_Right))
		{
			_invalid_parameter_noinfo();
		}
		int result = (*(int*)((nint)p0 + 4) - *(int*)((nint)_Right + 4)) / 84;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool const_iterator_not_equal(std.bk* p0, std.bk* _Right)
	{
		int result;
		if (!const_iterator_equal(p0, _Right))
		{
			int num = 1;
			result = num;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	/// <summary>
	/// Byte version of the checked constructor; zj clears the container word first.
	/// </summary>
	internal unsafe static std.bl* const_iterator_ctor(std.bl* p0, sbyte* _Ptr, std._Container_base_aux* _Pvector)
	{
		zj((std.dw*)p0);
		if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 12)) > (nuint)_Ptr || !((nuint)_Ptr <= (uint)(*(int*)((nint)_Pvector + 16))))
		{
			_invalid_parameter_noinfo();
		}
		no((std._Iterator_base_aux*)p0, _Pvector);
		*(int*)((nint)p0 + 4) = (int)_Ptr;
		return p0;
	}

	/// <summary>
	/// For bytes the pointer difference is already the element count.
	/// </summary>
	internal unsafe static int const_iterator_difference(std.bl* p0, std.bl* _Right)
	{
		if (!nr((std._Iterator_base_aux*)p0) || !nq((std._Iterator_base_aux*)p0, (std._Iterator_base_aux*)_Right))
		{
			_invalid_parameter_noinfo();
		}
		int result = *(int*)((nint)p0 + 4) - *(int*)((nint)_Right + 4);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool const_iterator_not_equal(std.bl* p0, std.bl* _Right)
	{
		int result;
		if (!const_iterator_equal(p0, _Right))
		{
			int num = 1;
			result = num;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	internal unsafe static std.di* iterator_ctor(std.di* p0, sbyte* _Ptr, std._Container_base_aux* _Pvector)
	{
		const_iterator_ctor((std.bl*)p0, _Ptr, _Pvector);
		return p0;
	}

	internal unsafe static std.di* iterator_add_assign(std.di* p0, int _Off)
	{
		const_iterator_add_assign((std.bl*)p0, _Off);
		std.di* result = p0;
		return result;
	}

	internal unsafe static std.dv* zi(std.dv* p0)
	{
		zk((std.dx*)p0);
		return p0;
	}

	internal unsafe static std.dw* zj(std.dw* p0)
	{
		zl((std.dy*)p0);
		return p0;
	}

	internal unsafe static std.dx* zk(std.dx* p0)
	{
		nn((std._Iterator_base_aux*)p0);
		return p0;
	}

	internal unsafe static std.dy* zl(std.dy* p0)
	{
		nn((std._Iterator_base_aux*)p0);
		return p0;
	}

	/// <summary>
	/// The test 0u &lt; num always holds for this constant, so the constant is returned. zq, zs,
	/// zu, zw and aal follow the same shape with their own constants.
	/// </summary>
	internal unsafe static uint zn(std.ce* p0)
	{
		uint num = 153391689u;
		uint result;
		uint num2;
		if (0u < num)
		{
			num2 = num;
		}
		else
		{
			num2 = 1u;
		}
		result = num2;
		return result;
	}

	internal unsafe static std._Aux_cont* zo(std.du* p0, uint _Count)
	{
		std._Aux_cont* result = adg(_Count, 0);
		return result;
	}

	internal unsafe static uint zq(std.ci* p0)
	{
		uint num = 51130563u;
		uint result;
		uint num2;
		if (0u < num)
		{
			num2 = num;
		}
		else
		{
			num2 = 1u;
		}
		result = num2;
		return result;
	}

	internal unsafe static uint zs(std.cm* p0)
	{
		uint num = 178956970u;
		uint result;
		uint num2;
		if (0u < num)
		{
			num2 = num;
		}
		else
		{
			num2 = 1u;
		}
		result = num2;
		return result;
	}

	internal unsafe static DAGraph.Statistic* vector_Ufill(std.bz* p0, DAGraph.Statistic* _Ptr, uint _Count, DAGraph.Statistic* _Val)
	{
		adh(_Ptr, _Count, _Val, (std.cq*)((nint)p0 + 8));
		DAGraph.Statistic* result = (DAGraph.Statistic*)((nint)_Ptr + (int)(_Count * 24));
		return result;
	}

	internal unsafe static uint zu(std.cq* p0)
	{
		uint num = 178956970u;
		uint result;
		uint num2;
		if (0u < num)
		{
			num2 = num;
		}
		else
		{
			num2 = 1u;
		}
		result = num2;
		return result;
	}

	internal unsafe static std.bt* iterator_add_assign(std.bt* p0, int _Off)
	{
		const_iterator_add_assign((std.bh*)p0, _Off);
		std.bt* result = p0;
		return result;
	}

	internal unsafe static uint zw(std.cu* p0)
	{
		uint num = 1073741823u;
		uint result;
		uint num2;
		if (0u < num)
		{
			num2 = num;
		}
		else
		{
			num2 = 1u;
		}
		result = num2;
		return result;
	}

	internal unsafe static std.cb* iterator_add_assign(std.cb* p0, int _Off)
	{
		const_iterator_add_assign((std.bb*)p0, _Off);
		std.cb* result = p0;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool const_iterator_equal(std.bb* p0, std.bb* _Right)
	{
		if (!nr((std._Iterator_base_aux*)p0) || !nq((std._Iterator_base_aux*)p0, (std._Iterator_base_aux*)_Right))
		{
			_invalid_parameter_noinfo();
		}
		int result;
		if (*(int*)((nint)p0 + 4) == *(int*)((nint)_Right + 4))
		{
			int num = 1;
			result = num;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	internal unsafe static uint vector_max_size(std.cc* p0)
	{
		uint result = aal((std.cz*)((nint)p0 + 8));
		return result;
	}

	internal unsafe static byte* aab(std.cz* p0, uint _Count)
	{
		byte* result = adi(_Count, 0);
		return result;
	}

	internal unsafe static std.bx* iterator_add_assign(std.bx* p0, int _Off)
	{
		const_iterator_add_assign((std.bj*)p0, _Off);
		std.bx* result = p0;
		return result;
	}

	internal unsafe static std.bv* iterator_add_assign(std.bv* p0, int _Off)
	{
		const_iterator_add_assign((std.bi*)p0, _Off);
		std.bv* result = p0;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool const_iterator_not_equal(std.bi* p0, std.bi* _Right)
	{
		int result;
		if (!const_iterator_equal(p0, _Right))
		{
			int num = 1;
			result = num;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	internal unsafe static std.ca* iterator_add_assign(std.ca* p0, int _Off)
	{
		const_iterator_add_assign((std.bk*)p0, _Off);
		std.ca* result = p0;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool const_iterator_equal(std.bk* p0, std.bk* _Right)
	{
		if (!nr((std._Iterator_base_aux*)p0) || !nq((std._Iterator_base_aux*)p0, (std._Iterator_base_aux*)_Right))
		{
			_invalid_parameter_noinfo();
		}
		int result;
		if (*(int*)((nint)p0 + 4) == *(int*)((nint)_Right + 4))
		{
			int num = 1;
			result = num;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	/// <summary>
	/// Moves _Off bytes after checking that the target stays within [first, last]; end itself is
	/// allowed. The target is compared as unsigned, so one that lands below first fails the lower
	/// test.
	/// </summary>
	internal unsafe static std.bl* const_iterator_add_assign(std.bl* p0, int _Off)
	{
		if (!nr((std._Iterator_base_aux*)p0))
		{
			_invalid_parameter_noinfo();
		}
		if ((uint)(*(int*)((nint)p0 + 4) + _Off) > (uint)(*(int*)((nint)np((std._Iterator_base_aux*)p0) + 16)) || (uint)(*(int*)((nint)p0 + 4) + _Off) < (uint)(*(int*)((nint)np((std._Iterator_base_aux*)p0) + 12)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)((nint)p0 + 4) = *(int*)((nint)p0 + 4) + _Off;
		std.bl* result = p0;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool const_iterator_equal(std.bl* p0, std.bl* _Right)
	{
		if (!nr((std._Iterator_base_aux*)p0) || !nq((std._Iterator_base_aux*)p0, (std._Iterator_base_aux*)_Right))
		{
			_invalid_parameter_noinfo();
		}
		int result;
		if (*(int*)((nint)p0 + 4) == *(int*)((nint)_Right + 4))
		{
			int num = 1;
			result = num;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	/// <summary>
	/// Scales _Off by 28 before the same range check, so -1 from end moves to the last element and
	/// +1 from the last element reaches end.
	/// </summary>
	internal unsafe static std.bh* const_iterator_add_assign(std.bh* p0, int _Off)
	{
		if (!nr((std._Iterator_base_aux*)p0))
		{
			_invalid_parameter_noinfo();
		}
		if ((uint)(*(int*)((nint)p0 + 4) + _Off * 28) > (uint)(*(int*)((nint)np((std._Iterator_base_aux*)p0) + 16)) || (uint)(*(int*)((nint)p0 + 4) + _Off * 28) < (uint)(*(int*)((nint)np((std._Iterator_base_aux*)p0) + 12)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)((nint)p0 + 4) = *(int*)((nint)p0 + 4) + _Off * 28;
		std.bh* result = p0;
		return result;
	}

	/// <summary>
	/// Float version: _Off is scaled by 4 before the range check.
	/// </summary>
	internal unsafe static std.bb* const_iterator_add_assign(std.bb* p0, int _Off)
	{
		if (!nr((std._Iterator_base_aux*)p0))
		{
			_invalid_parameter_noinfo();
		}
		if ((uint)(*(int*)((nint)p0 + 4) + _Off * 4) > (uint)(*(int*)((nint)np((std._Iterator_base_aux*)p0) + 16)) || (uint)(*(int*)((nint)p0 + 4) + _Off * 4) < (uint)(*(int*)((nint)np((std._Iterator_base_aux*)p0) + 12)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)((nint)p0 + 4) = *(int*)((nint)p0 + 4) + _Off * 4;
		std.bb* result = p0;
		return result;
	}

	/// <summary>
	/// For one-byte elements the limit is uint.MaxValue.
	/// </summary>
	internal unsafe static uint aal(std.cz* p0)
	{
		uint num = uint.MaxValue;
		uint result;
		uint num2;
		if (0u < num)
		{
			num2 = num;
		}
		else
		{
			num2 = 1u;
		}
		result = num2;
		return result;
	}

	/// <summary>
	/// 24-byte version of the checked move.
	/// </summary>
	internal unsafe static std.bj* const_iterator_add_assign(std.bj* p0, int _Off)
	{
		if (!nr((std._Iterator_base_aux*)p0))
		{
			_invalid_parameter_noinfo();
		}
		if ((uint)(*(int*)((nint)p0 + 4) + _Off * 24) > (uint)(*(int*)((nint)np((std._Iterator_base_aux*)p0) + 16)) || (uint)(*(int*)((nint)p0 + 4) + _Off * 24) < (uint)(*(int*)((nint)np((std._Iterator_base_aux*)p0) + 12)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)((nint)p0 + 4) = *(int*)((nint)p0 + 4) + _Off * 24;
		std.bj* result = p0;
		return result;
	}

	/// <summary>
	/// 84-byte version of the checked move.
	/// </summary>
	internal unsafe static std.bi* const_iterator_add_assign(std.bi* p0, int _Off)
	{
		if (!nr((std._Iterator_base_aux*)p0))
		{
			_invalid_parameter_noinfo();
		}
		if ((uint)(*(int*)((nint)p0 + 4) + _Off * 84) > (uint)(*(int*)((nint)np((std._Iterator_base_aux*)p0) + 16)) || (uint)(*(int*)((nint)p0 + 4) + _Off * 84) < (uint)(*(int*)((nint)np((std._Iterator_base_aux*)p0) + 12)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)((nint)p0 + 4) = *(int*)((nint)p0 + 4) + _Off * 84;
		std.bi* result = p0;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool const_iterator_equal(std.bi* p0, std.bi* _Right)
	{
		if (!nr((std._Iterator_base_aux*)p0) || !nq((std._Iterator_base_aux*)p0, (std._Iterator_base_aux*)_Right))
		{
			_invalid_parameter_noinfo();
		}
		int result;
		if (*(int*)((nint)p0 + 4) == *(int*)((nint)_Right + 4))
		{
			int num = 1;
			result = num;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	internal unsafe static std.bk* const_iterator_add_assign(std.bk* p0, int _Off)
	{
		if (!nr((std._Iterator_base_aux*)p0))
		{
			_invalid_parameter_noinfo();
		}
		if ((uint)(*(int*)((nint)p0 + 4) + _Off * 24) > (uint)(*(int*)((nint)np((std._Iterator_base_aux*)p0) + 16)) || (uint)(*(int*)((nint)p0 + 4) + _Off * 24) < (uint)(*(int*)((nint)np((std._Iterator_base_aux*)p0) + 12)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)((nint)p0 + 4) = *(int*)((nint)p0 + 4) + _Off * 24;
		std.bk* result = p0;
		return result;
	}

	/// <summary>
	/// Swaps the 32-bit words behind p0 and _Right; when both are the same address, nothing
	/// changes.
	/// </summary>
	internal unsafe static void aaq(std._Aux_cont** p0, std._Aux_cont** _Right)
	{
		if ((nint)p0 != (nint)_Right)
		{
			std._Aux_cont* ptr = (std._Aux_cont*)(*(int*)p0);
			*(int*)p0 = (int)(*(int*)_Right);
			*(int*)_Right = (int)ptr;
		}
	}

	/// <summary>
	/// Each element type has two vector_Ucopy forms: one takes checked iterators by value, the
	/// other raw pointers. Both forward to a helper with the allocator at +8, and vector_assign
	/// stores the returned pointer as the new last.
	/// </summary>
	internal unsafe static std.r* vector_Ucopy(std.bn* p0, std.bh _First, std.bh _Last, std.r* _Ptr)
	{
		std.r* result = adr(_First, _Last, _Ptr, (std.ce*)((nint)p0 + 8));
		return result;
	}

	internal unsafe static std.r* vector_Ucopy(std.bn* p0, std.r* _First, std.r* _Last, std.r* _Ptr)
	{
		std.r* result = adw(_First, _Last, _Ptr, (std.ce*)((nint)p0 + 8));
		return result;
	}

	internal unsafe static DAGraph.Units* vector_Ucopy(std.bu* p0, std.bi _First, std.bi _Last, DAGraph.Units* _Ptr)
	{
		DAGraph.Units* result = adx(_First, _Last, _Ptr, (std.ci*)((nint)p0 + 8));
		return result;
	}

	internal unsafe static DAGraph.Units* vector_Ucopy(std.bu* p0, DAGraph.Units* _First, DAGraph.Units* _Last, DAGraph.Units* _Ptr)
	{
		DAGraph.Units* result = aec(_First, _Last, _Ptr, (std.ci*)((nint)p0 + 8));
		return result;
	}

	internal unsafe static std.br* vector_Ucopy(std.bw* p0, std.bj _First, std.bj _Last, std.br* _Ptr)
	{
		std.br* result = aed(_First, _Last, _Ptr, (std.cm*)((nint)p0 + 8));
		return result;
	}

	internal unsafe static std.br* vector_Ucopy(std.bw* p0, std.br* _First, std.br* _Last, std.br* _Ptr)
	{
		std.br* result = aei(_First, _Last, _Ptr, (std.cm*)((nint)p0 + 8));
		return result;
	}

	internal unsafe static DAGraph.Statistic* vector_Ucopy(std.bz* p0, std.bk _First, std.bk _Last, DAGraph.Statistic* _Ptr)
	{
		DAGraph.Statistic* result = aej(_First, _Last, _Ptr, (std.cq*)((nint)p0 + 8));
		return result;
	}

	internal unsafe static DAGraph.Statistic* vector_Ucopy(std.bz* p0, DAGraph.Statistic* _First, DAGraph.Statistic* _Last, DAGraph.Statistic* _Ptr)
	{
		DAGraph.Statistic* result = aeo(_First, _Last, _Ptr, (std.cq*)((nint)p0 + 8));
		return result;
	}

	internal unsafe static float* vector_Ucopy(std.br* p0, float* _First, float* _Last, float* _Ptr)
	{
		float* result = aet(_First, _Last, _Ptr, (std.cu*)((nint)p0 + 8));
		return result;
	}

	internal unsafe static sbyte* vector_Ucopy(std.bo* p0, std.bl _First, std.bl _Last, sbyte* _Ptr)
	{
		sbyte* result = aeu(_First, _Last, _Ptr, (std.ac*)((nint)p0 + 8));
		return result;
	}

	internal unsafe static float* vector_Ucopy(std.br* p0, std.bb _First, std.bb _Last, float* _Ptr)
	{
		float* result = aey(_First, _Last, _Ptr, (std.cu*)((nint)p0 + 8));
		return result;
	}

	internal unsafe static sbyte* vector_Ucopy(std.bo* p0, sbyte* _First, sbyte* _Last, sbyte* _Ptr)
	{
		sbyte* result = afe(_First, _Last, _Ptr, (std.ac*)((nint)p0 + 8));
		return result;
	}

	/// <summary>
	/// The vector_Umove forms forward the source range, the destination and the allocator at +8 to
	/// afj, afn, afr, afv or afz.
	/// </summary>
	internal unsafe static std.r* vector_Umove(std.bn* p0, std.r* _First, std.r* _Last, std.r* _Ptr)
	{
		std.r* result = afj(_First, _Last, _Ptr, (std.ce*)((nint)p0 + 8));
		return result;
	}

	/// <summary>
	/// ace, acj, aco, act, acy, adb and adf ignore the allocator and return p0.
	/// </summary>
	internal unsafe static std.du* ace(std.du* p0, std.ce* _Al)
	{
		return p0;
	}

	internal unsafe static DAGraph.Units* vector_Umove(std.bu* p0, DAGraph.Units* _First, DAGraph.Units* _Last, DAGraph.Units* _Ptr)
	{
		DAGraph.Units* result = afn(_First, _Last, _Ptr, (std.ci*)((nint)p0 + 8));
		return result;
	}

	internal unsafe static std.du* acj(std.du* p0, std.ci* _Al)
	{
		return p0;
	}

	internal unsafe static std.br* vector_Umove(std.bw* p0, std.br* _First, std.br* _Last, std.br* _Ptr)
	{
		std.br* result = afr(_First, _Last, _Ptr, (std.cm*)((nint)p0 + 8));
		return result;
	}

	internal unsafe static std.du* aco(std.du* p0, std.cm* _Al)
	{
		return p0;
	}

	internal unsafe static DAGraph.Statistic* vector_Umove(std.bz* p0, DAGraph.Statistic* _First, DAGraph.Statistic* _Last, DAGraph.Statistic* _Ptr)
	{
		DAGraph.Statistic* result = afv(_First, _Last, _Ptr, (std.cq*)((nint)p0 + 8));
		return result;
	}

	internal unsafe static std.du* act(std.du* p0, std.cq* _Al)
	{
		return p0;
	}

	internal unsafe static float* vector_Umove(std.br* p0, float* _First, float* _Last, float* _Ptr)
	{
		float* result = afz(_First, _Last, _Ptr, (std.cu*)((nint)p0 + 8));
		return result;
	}

	internal unsafe static std.du* acy(std.du* p0, std.cu* _Al)
	{
		return p0;
	}

	internal unsafe static std.du* adb(std.du* p0, std.ac* _Al)
	{
		return p0;
	}

	internal unsafe static std.du* adf(std.du* p0, std.cz* _Al)
	{
		return p0;
	}

	/// <summary>
	/// The iterator-category helpers return p0 unchanged, whatever the iterator passed.
	/// </summary>
	internal unsafe static std.random_access_iterator_tag* adj(std.random_access_iterator_tag* p0, std.bh* _Unnamed_parameter2)
	{
		std.random_access_iterator_tag* result = p0;
		return result;
	}

	internal unsafe static std.random_access_iterator_tag* adl(std.random_access_iterator_tag* p0, std.bi* _Unnamed_parameter2)
	{
		std.random_access_iterator_tag* result = p0;
		return result;
	}

	internal unsafe static std.random_access_iterator_tag* adn(std.random_access_iterator_tag* p0, std.bj* _Unnamed_parameter2)
	{
		std.random_access_iterator_tag* result = p0;
		return result;
	}

	internal unsafe static std.random_access_iterator_tag* adp(std.random_access_iterator_tag* p0, std.bk* _Unnamed_parameter2)
	{
		std.random_access_iterator_tag* result = p0;
		return result;
	}

	/// <summary>
	/// Forwards to the two-argument ads, which returns *_It.
	/// </summary>
	internal unsafe static std.r* ads(std.r** _It)
	{
		return ads(_It, default(std._Unchanged_checked_iterator_base_type_tag));
	}

	internal unsafe static std.random_access_iterator_tag* adt(std.random_access_iterator_tag* p0, std.r** _Unnamed_parameter2, std.r** _Unnamed_parameter3)
	{
		std.random_access_iterator_tag* result = p0;
		return result;
	}

	/// <summary>
	/// Reports the nonscalar tag, the tag type abm, abo, abq and abs take; aer and afc report the
	/// scalar tag that abu and ada take.
	/// </summary>
	internal unsafe static std._Nonscalar_ptr_iterator_tag adu(std.r** _Unnamed_parameter1, std.r** _Unnamed_parameter2)
	{
		std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
		return result;
	}

	internal unsafe static DAGraph.Units* ady(DAGraph.Units** _It)
	{
		return ady(_It, default(std._Unchanged_checked_iterator_base_type_tag));
	}

	internal unsafe static std.random_access_iterator_tag* adz(std.random_access_iterator_tag* p0, DAGraph.Units** _Unnamed_parameter2, DAGraph.Units** _Unnamed_parameter3)
	{
		std.random_access_iterator_tag* result = p0;
		return result;
	}

	internal unsafe static std._Nonscalar_ptr_iterator_tag aea(DAGraph.Units** _Unnamed_parameter1, DAGraph.Units** _Unnamed_parameter2)
	{
		std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
		return result;
	}

	internal unsafe static std.br* aee(std.br** _It)
	{
		return aee(_It, default(std._Unchanged_checked_iterator_base_type_tag));
	}

	internal unsafe static std.random_access_iterator_tag* aef(std.random_access_iterator_tag* p0, std.br** _Unnamed_parameter2, std.br** _Unnamed_parameter3)
	{
		std.random_access_iterator_tag* result = p0;
		return result;
	}

	internal unsafe static std._Nonscalar_ptr_iterator_tag aeg(std.br** _Unnamed_parameter1, std.br** _Unnamed_parameter2)
	{
		std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
		return result;
	}

	internal unsafe static DAGraph.Statistic* aek(DAGraph.Statistic** _It)
	{
		return aek(_It, default(std._Unchanged_checked_iterator_base_type_tag));
	}

	internal unsafe static std.random_access_iterator_tag* ael(std.random_access_iterator_tag* p0, DAGraph.Statistic** _Unnamed_parameter2, DAGraph.Statistic** _Unnamed_parameter3)
	{
		std.random_access_iterator_tag* result = p0;
		return result;
	}

	internal unsafe static std._Nonscalar_ptr_iterator_tag aem(DAGraph.Statistic** _Unnamed_parameter1, DAGraph.Statistic** _Unnamed_parameter2)
	{
		std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
		return result;
	}

	internal unsafe static float* aep(float** _It)
	{
		return aep(_It, default(std._Unchanged_checked_iterator_base_type_tag));
	}

	internal unsafe static std.random_access_iterator_tag* aeq(std.random_access_iterator_tag* p0, float** _Unnamed_parameter2, float** _Unnamed_parameter3)
	{
		std.random_access_iterator_tag* result = p0;
		return result;
	}

	internal unsafe static std._Scalar_ptr_iterator_tag aer(float** _Unnamed_parameter1, float** _Unnamed_parameter2)
	{
		std._Scalar_ptr_iterator_tag result = default(std._Scalar_ptr_iterator_tag);
		return result;
	}

	/// <summary>
	/// Copies the float range with memmove_s, so overlapping ranges are allowed, and returns _Dest
	/// + count. The byte span is shifted right by 2, so a 12-byte range copies 3 floats and returns
	/// _Dest + 3. When the count is not positive, nothing is copied.
	/// </summary>
	internal unsafe static float* aes(float* _First, float* _Last, float* _Dest, std.random_access_iterator_tag unused, std._Scalar_ptr_iterator_tag unused1, std._Range_checked_iterator_tag unused2)
	{
		int num = (int)_Last - (int)_First >> 2;
		float* result;
		float* ptr = _Dest + num;
		if (num > 0)
		{
			memmove_s(_Dest, (uint)(num * 4), _First, (uint)(num * 4));
		}
		result = ptr;
		return result;
	}

	/// <summary>
	/// Destroys each 28-byte element from _First to _Last through allocator_destroy. _Last must be
	/// reachable from _First in 28-byte steps for the loop to end.
	/// </summary>
	internal unsafe static void abm(std.r* _First, std.r* _Last, std.ce* _Al, std._Nonscalar_ptr_iterator_tag unused)
	{
		while (_First != _Last)
		{
			allocator_destroy(_Al, _First);
			_First = (std.r*)((nint)_First + 28);
		}
	}

	/// <summary>
	/// 84-byte Units form; each record is destroyed through allocator_destroy, which reaches pk.
	/// </summary>
	internal unsafe static void abo(DAGraph.Units* _First, DAGraph.Units* _Last, std.ci* _Al, std._Nonscalar_ptr_iterator_tag unused)
	{
		while (_First != _Last)
		{
			allocator_destroy(_Al, _First);
			_First = (DAGraph.Units*)((nint)_First + 84);
		}
	}

	/// <summary>
	/// Destroys each inner float vector in turn through allocator_destroy.
	/// </summary>
	internal unsafe static void abq(std.br* _First, std.br* _Last, std.cm* _Al, std._Nonscalar_ptr_iterator_tag unused)
	{
		while (_First != _Last)
		{
			allocator_destroy(_Al, _First);
			_First = (std.br*)((nint)_First + 24);
		}
	}

	internal unsafe static void abs(DAGraph.Statistic* _First, DAGraph.Statistic* _Last, std.cq* _Al, std._Nonscalar_ptr_iterator_tag unused)
	{
		while (_First != _Last)
		{
			allocator_destroy(_Al, _First);
			_First = (DAGraph.Statistic*)((nint)_First + 24);
		}
	}

	/// <summary>
	/// Floats need no destruction, so the scalar form does nothing; ada and adc do the same for
	/// bytes.
	/// </summary>
	internal unsafe static void abu(float* _First, float* _Last, std.cu* _Al, std._Scalar_ptr_iterator_tag unused)
	{
	}

	internal unsafe static void aez(float* _First, uint _Count, float* _Val, std.cu* unused, std._Scalar_ptr_iterator_tag unused1, std._Range_checked_iterator_tag unused2)
	{
		ahy(_First, _Count, _Val);
	}

	internal unsafe static sbyte* afa(sbyte** _It)
	{
		return afa(_It, default(std._Unchanged_checked_iterator_base_type_tag));
	}

	internal unsafe static std.random_access_iterator_tag* afb(std.random_access_iterator_tag* p0, sbyte** _Unnamed_parameter2, sbyte** _Unnamed_parameter3)
	{
		std.random_access_iterator_tag* result = p0;
		return result;
	}

	internal unsafe static std._Scalar_ptr_iterator_tag afc(sbyte** _Unnamed_parameter1, sbyte** _Unnamed_parameter2)
	{
		std._Scalar_ptr_iterator_tag result = default(std._Scalar_ptr_iterator_tag);
		return result;
	}

	/// <summary>
	/// Byte form of aes: the span is the count, so a 5-byte range returns _Dest + 5.
	/// </summary>
	internal unsafe static sbyte* afd(sbyte* _First, sbyte* _Last, sbyte* _Dest, std.random_access_iterator_tag unused, std._Scalar_ptr_iterator_tag unused1, std._Range_checked_iterator_tag unused2)
	{
		int num = (int)_Last - (int)_First;
		sbyte* result;
		sbyte* ptr = _Dest + num;
		if (num > 0)
		{
			memmove_s(_Dest, (uint)num, _First, (uint)num);
		}
		result = ptr;
		return result;
	}

	/// <summary>
	/// Writes *_Val into each byte of [_First, _Last). *_Val is re-read on every pass, so if it
	/// lies inside the range, later bytes take whatever was already written there.
	/// </summary>
	internal unsafe static void aff(sbyte* _First, sbyte* _Last, sbyte* _Val)
	{
		while (_First != _Last)
		{
			*_First = *_Val;
			_First++;
		}
	}

	internal unsafe static std._Undefined_move_tag afg(sbyte** _Unnamed_parameter1)
	{
		std._Undefined_move_tag result = default(std._Undefined_move_tag);
		return result;
	}

	internal unsafe static void afi(sbyte* _First, uint _Count, sbyte* _Val, std.ac* unused, std._Scalar_ptr_iterator_tag unused1, std._Range_checked_iterator_tag unused2)
	{
		aib(_First, _Count, _Val);
	}

	/// <summary>
	/// Assigns *_Val to each 28-byte element with string_assign.
	/// </summary>
	internal unsafe static void afk(std.r* _First, std.r* _Last, std.r* _Val)
	{
		while (_First != _Last)
		{
			string_assign(_First, _Val);
			_First = (std.r*)((nint)_First + 28);
		}
	}

	internal unsafe static std._Swap_move_tag afl(std.r** _Unnamed_parameter1)
	{
		std._Swap_move_tag result = default(std._Swap_move_tag);
		return result;
	}

	/// <summary>
	/// Copies *_Val into each Units record with agg.
	/// </summary>
	internal unsafe static void afo(DAGraph.Units* _First, DAGraph.Units* _Last, DAGraph.Units* _Val)
	{
		while (_First != _Last)
		{
			agg(_First, _Val);
			_First = (DAGraph.Units*)((nint)_First + 84);
		}
	}

	internal unsafe static std._Undefined_move_tag afp(DAGraph.Units** _Unnamed_parameter1)
	{
		std._Undefined_move_tag result = default(std._Undefined_move_tag);
		return result;
	}

	/// <summary>
	/// Assigns *_Val to each inner float vector with the float vector_assign.
	/// </summary>
	internal unsafe static void afs(std.br* _First, std.br* _Last, std.br* _Val)
	{
		while (_First != _Last)
		{
			vector_assign(_First, _Val);
			_First = (std.br*)((nint)_First + 24);
		}
	}

	internal unsafe static std._Swap_move_tag aft(std.br** _Unnamed_parameter1)
	{
		std._Swap_move_tag result = default(std._Swap_move_tag);
		return result;
	}

	internal unsafe static std._Undefined_move_tag afx(DAGraph.Statistic** _Unnamed_parameter1)
	{
		std._Undefined_move_tag result = default(std._Undefined_move_tag);
		return result;
	}

	/// <summary>
	/// Float fill over [_First, _Last), stepping 4 bytes.
	/// </summary>
	internal unsafe static void aga(float* _First, float* _Last, float* _Val)
	{
		while (_First != _Last)
		{
			*_First = *_Val;
			_First = (float*)((nint)_First + 4);
		}
	}

	internal unsafe static std._Undefined_move_tag agb(float** _Unnamed_parameter1)
	{
		std._Undefined_move_tag result = default(std._Undefined_move_tag);
		return result;
	}

	internal unsafe static void ada(sbyte* _First, sbyte* _Last, std.ac* _Al, std._Scalar_ptr_iterator_tag unused)
	{
	}

	internal unsafe static std._Scalar_ptr_iterator_tag agd(byte** _Unnamed_parameter1, byte** _Unnamed_parameter2)
	{
		std._Scalar_ptr_iterator_tag result = default(std._Scalar_ptr_iterator_tag);
		return result;
	}

	internal unsafe static void adc(byte* _First, byte* _Last, std.cz* _Al, std._Scalar_ptr_iterator_tag unused)
	{
	}

	internal unsafe static void age(byte* _First, uint _Count, byte* _Val, std.cz* unused, std._Scalar_ptr_iterator_tag unused1, std._Range_checked_iterator_tag unused2)
	{
		aim(_First, _Count, _Val);
	}

	/// <summary>
	/// Copies a Units record as three string assignments at +0, +28 and +56, which together cover
	/// its 84 bytes.
	/// </summary>
	internal unsafe static DAGraph.Units* agg(DAGraph.Units* p0, DAGraph.Units* p1)
	{
		string_assign((std.r*)p0, (std.r*)p1);
		string_assign((std.r*)((nint)p0 + 28), (std.r*)((nint)p1 + 28));
		string_assign((std.r*)((nint)p0 + 56), (std.r*)((nint)p1 + 56));
		DAGraph.Units* result = p0;
		return result;
	}

	/// <summary>
	/// Steps _Last back first, stops when the pointers meet, and otherwise swaps and advances
	/// _First. For A, B, C: A and C swap, then _First and the stepped _Last both reach B and the
	/// loop stops with B in place. For an even count, the loop ends when _First reaches _Last.
	/// </summary>
	internal unsafe static void vector_Reverse(std.bn* p0, std.r* _First, std.r* _Last)
	{
		while (_First != _Last)
		{
			_Last = (std.r*)((nint)_Last - 28);
			if (_First == _Last)
			{
				break;
			}
			iter_swap(_First, _Last);
			_First = (std.r*)((nint)_First + 28);
		}
	}

	/// <summary>
	/// Construction forwards to aio. Destruction goes through aip to aiz with 0, so the string is
	/// destroyed in place and not deleted.
	/// </summary>
	internal unsafe static void allocator_construct(std.ce* p0, std.r* _Ptr, std.r* _Val)
	{
		aio(_Ptr, _Val);
	}

	internal unsafe static void allocator_destroy(std.ce* p0, std.r* _Ptr)
	{
		aip(_Ptr);
	}

	internal unsafe static void vector_Reverse(std.bu* p0, DAGraph.Units* _First, DAGraph.Units* _Last)
	{
		while (_First != _Last)
		{
			_Last = (DAGraph.Units*)((nint)_Last - 84);
			if (_First == _Last)
			{
				break;
			}
			iter_swap(_First, _Last);
			_First = (DAGraph.Units*)((nint)_First + 84);
		}
	}

	/// <summary>
	/// Units construction forwards to air, and destruction goes through ais to aja with 0.
	/// </summary>
	internal unsafe static void allocator_construct(std.ci* p0, DAGraph.Units* _Ptr, DAGraph.Units* _Val)
	{
		air(_Ptr, _Val);
	}

	internal unsafe static void allocator_destroy(std.ci* p0, DAGraph.Units* _Ptr)
	{
		ais(_Ptr);
	}

	internal unsafe static void vector_Reverse(std.bw* p0, std.br* _First, std.br* _Last)
	{
		while (_First != _Last)
		{
			_Last = (std.br*)((nint)_Last - 24);
			if (_First == _Last)
			{
				break;
			}
			iter_swap(_First, _Last);
			_First = (std.br*)((nint)_First + 24);
		}
	}

	/// <summary>
	/// Inner vector construction forwards to aiu, and destruction goes through aiv to ajb with 0.
	/// </summary>
	internal unsafe static void allocator_construct(std.cm* p0, std.br* _Ptr, std.br* _Val)
	{
		aiu(_Ptr, _Val);
	}

	internal unsafe static void allocator_destroy(std.cm* p0, std.br* _Ptr)
	{
		aiv(_Ptr);
	}

	internal unsafe static void vector_Reverse(std.bz* p0, DAGraph.Statistic* _First, DAGraph.Statistic* _Last)
	{
		while (_First != _Last)
		{
			_Last = (DAGraph.Statistic*)((nint)_Last - 24);
			if (_First == _Last)
			{
				break;
			}
			iter_swap(_First, _Last);
			_First = (DAGraph.Statistic*)((nint)_First + 24);
		}
	}

	internal unsafe static void allocator_construct(std.cq* p0, DAGraph.Statistic* _Ptr, DAGraph.Statistic* _Val)
	{
		aix(_Ptr, _Val);
	}

	internal unsafe static void allocator_destroy(std.cq* p0, DAGraph.Statistic* _Ptr)
	{
		aiy(_Ptr);
	}

	/// <summary>
	/// Unwraps a checked iterator to its raw element pointer through ajg and ajz, which read the +4
	/// word without checks.
	/// </summary>
	internal unsafe static std.r* agx(std.bh* _It)
	{
		return ajg(_It, default(std._Different_checked_iterator_base_type_tag));
	}

	internal unsafe static std._Nonscalar_ptr_iterator_tag agy(std.bh* _Unnamed_parameter1, std.r** _Unnamed_parameter2)
	{
		std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
		return result;
	}

	internal unsafe static std.r* ads(std.r** _It, std._Unchanged_checked_iterator_base_type_tag unused)
	{
		return *_It;
	}

	/// <summary>
	/// Forward element-by-element assignment with string_assign; it returns the destination
	/// position just past the last element written.
	/// </summary>
	internal unsafe static std.r* aha(std.r* _First, std.r* _Last, std.r* _Dest, std.forward_iterator_tag unused, std._Nonscalar_ptr_iterator_tag unused1, std._Range_checked_iterator_tag unused2)
	{
		while (_First != _Last)
		{
			string_assign(_Dest, _First);
			_Dest = (std.r*)((nint)_Dest + 28);
			_First = (std.r*)((nint)_First + 28);
		}
		return _Dest;
	}

	internal unsafe static DAGraph.Units* ahc(std.bi* _It)
	{
		return ajh(_It, default(std._Different_checked_iterator_base_type_tag));
	}

	internal unsafe static std._Nonscalar_ptr_iterator_tag ahd(std.bi* _Unnamed_parameter1, DAGraph.Units** _Unnamed_parameter2)
	{
		std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
		return result;
	}

	internal unsafe static DAGraph.Units* ady(DAGraph.Units** _It, std._Unchanged_checked_iterator_base_type_tag unused)
	{
		return *_It;
	}

	/// <summary>
	/// Forward copy of Units records with agg, stepping 84 bytes; it returns the destination end.
	/// </summary>
	internal unsafe static DAGraph.Units* ahf(DAGraph.Units* _First, DAGraph.Units* _Last, DAGraph.Units* _Dest, std.forward_iterator_tag unused, std._Nonscalar_ptr_iterator_tag unused1, std._Range_checked_iterator_tag unused2)
	{
		while (_First != _Last)
		{
			agg(_Dest, _First);
			_Dest = (DAGraph.Units*)((nint)_Dest + 84);
			_First = (DAGraph.Units*)((nint)_First + 84);
		}
		return _Dest;
	}

	internal unsafe static std.br* ahh(std.bj* _It)
	{
		return aji(_It, default(std._Different_checked_iterator_base_type_tag));
	}

	internal unsafe static std._Nonscalar_ptr_iterator_tag ahi(std.bj* _Unnamed_parameter1, std.br** _Unnamed_parameter2)
	{
		std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
		return result;
	}

	internal unsafe static std.br* aee(std.br** _It, std._Unchanged_checked_iterator_base_type_tag unused)
	{
		return *_It;
	}

	/// <summary>
	/// Forward copy of inner float vectors with vector_assign, stepping 24 bytes.
	/// </summary>
	internal unsafe static std.br* ahk(std.br* _First, std.br* _Last, std.br* _Dest, std.forward_iterator_tag unused, std._Nonscalar_ptr_iterator_tag unused1, std._Range_checked_iterator_tag unused2)
	{
		while (_First != _Last)
		{
			vector_assign(_Dest, _First);
			_Dest = (std.br*)((nint)_Dest + 24);
			_First = (std.br*)((nint)_First + 24);
		}
		return _Dest;
	}

	internal unsafe static DAGraph.Statistic* ahm(std.bk* _It)
	{
		return ajj(_It, default(std._Different_checked_iterator_base_type_tag));
	}

	internal unsafe static std._Nonscalar_ptr_iterator_tag ahn(std.bk* _Unnamed_parameter1, DAGraph.Statistic** _Unnamed_parameter2)
	{
		std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
		return result;
	}

	internal unsafe static DAGraph.Statistic* aek(DAGraph.Statistic** _It, std._Unchanged_checked_iterator_base_type_tag unused)
	{
		return *_It;
	}

	internal unsafe static float* aep(float** _It, std._Unchanged_checked_iterator_base_type_tag unused)
	{
		return *_It;
	}

	/// <summary>
	/// Same memmove_s copy as aes with an unsigned count: 16 bytes copy 4 floats and return _Dest +
	/// 4.
	/// </summary>
	internal unsafe static float* ahr(float* _First, float* _Last, float* _Dest, std.cu* unused, std._Scalar_ptr_iterator_tag unused1, std._Range_checked_iterator_tag unused2)
	{
		uint num = (uint)((int)_Last - (int)_First >> 2);
		float* result;
		float* ptr = (float*)((nint)_Dest + (int)(num * 4));
		if (num > 0)
		{
			memmove_s(_Dest, num * 4, _First, num * 4);
		}
		result = ptr;
		return result;
	}

	internal unsafe static sbyte* ahs(std.bl* _It)
	{
		return ajk(_It, default(std._Different_checked_iterator_base_type_tag));
	}

	internal unsafe static std._Scalar_ptr_iterator_tag aht(std.bl* _Unnamed_parameter1, sbyte** _Unnamed_parameter2)
	{
		std._Scalar_ptr_iterator_tag result = default(std._Scalar_ptr_iterator_tag);
		return result;
	}

	/// <summary>
	/// Byte copy with memmove_s, returning _Dest plus the byte count.
	/// </summary>
	internal unsafe static sbyte* ahu(sbyte* _First, sbyte* _Last, sbyte* _Dest, std.ac* unused, std._Scalar_ptr_iterator_tag unused1, std._Range_checked_iterator_tag unused2)
	{
		uint num = (uint)((int)_Last - (int)_First);
		sbyte* result;
		sbyte* ptr = _Dest + (int)num;
		if (num > 0)
		{
			memmove_s(_Dest, num, _First, num);
		}
		result = ptr;
		return result;
	}

	internal unsafe static float* ahv(std.bb* _It)
	{
		return ajl(_It, default(std._Different_checked_iterator_base_type_tag));
	}

	internal unsafe static std._Scalar_ptr_iterator_tag ahw(std.bb* _Unnamed_parameter1, float** _Unnamed_parameter2)
	{
		std._Scalar_ptr_iterator_tag result = default(std._Scalar_ptr_iterator_tag);
		return result;
	}

	internal unsafe static float* ahx(float* _First, float* _Last, float* _Dest, std.cu* unused, std._Scalar_ptr_iterator_tag unused1, std._Range_checked_iterator_tag unused2)
	{
		uint num = (uint)((int)_Last - (int)_First >> 2);
		float* result;
		float* ptr = (float*)((nint)_Dest + (int)(num * 4));
		if (num > 0)
		{
			memmove_s(_Dest, num * 4, _First, num * 4);
		}
		result = ptr;
		return result;
	}

	internal unsafe static sbyte* afa(sbyte** _It, std._Unchanged_checked_iterator_base_type_tag unused)
	{
		return *_It;
	}

	internal unsafe static sbyte* ahz(sbyte* _First, sbyte* _Last, sbyte* _Dest, std.ac* _Al, std._Undefined_move_tag unused, std._Range_checked_iterator_tag unused1)
	{
		return ajo(_First, _Last, _Dest, _Al);
	}

	/// <summary>
	/// Backward form: copies [_First, _Last) so that it ends at _Dest and returns the start of the
	/// copy, _Dest - count. A 5-byte range with _Dest at p fills p-5 through p-1 and returns p-5.
	/// </summary>
	internal unsafe static sbyte* aia(sbyte* _First, sbyte* _Last, sbyte* _Dest, std.random_access_iterator_tag unused, std._Scalar_ptr_iterator_tag unused1, std._Range_checked_iterator_tag unused2)
	{
		int num = (int)_Last - (int)_First;
		sbyte* ptr = _Dest - num;
		if (num > 0)
		{
			memmove_s(ptr, (uint)num, _First, (uint)num);
		}
		return ptr;
	}

	/// <summary>
	/// Moves backward by swapping: both ends step back 28 bytes before each swap, so the source
	/// elements end up in [_Dest - n, _Dest) and the old destination contents end up in the source
	/// slots. The returned pointer is the start of the filled range.
	/// </summary>
	internal unsafe static std.r* aid(std.r* _First, std.r* _Last, std.r* _Dest, std.forward_iterator_tag unused, std._Swap_move_tag unused1, std._Range_checked_iterator_tag unused2)
	{
		while (_First != _Last)
		{
			_Last = (std.r*)((nint)_Last - 28);
			_Dest = (std.r*)((nint)_Dest - 28);
			iter_swap(_Dest, _Last);
		}
		return _Dest;
	}

	internal unsafe static DAGraph.Units* aie(DAGraph.Units* _First, DAGraph.Units* _Last, DAGraph.Units* _Dest, std.ci* _Al, std._Undefined_move_tag unused, std._Range_checked_iterator_tag unused1)
	{
		return aec(_First, _Last, _Dest, _Al);
	}

	/// <summary>
	/// Same swap-based backward move for 24-byte inner float vectors.
	/// </summary>
	internal unsafe static std.br* aih(std.br* _First, std.br* _Last, std.br* _Dest, std.forward_iterator_tag unused, std._Swap_move_tag unused1, std._Range_checked_iterator_tag unused2)
	{
		while (_First != _Last)
		{
			_Last = (std.br*)((nint)_Last - 24);
			_Dest = (std.br*)((nint)_Dest - 24);
			iter_swap(_Dest, _Last);
		}
		return _Dest;
	}

	internal unsafe static DAGraph.Statistic* aii(DAGraph.Statistic* _First, DAGraph.Statistic* _Last, DAGraph.Statistic* _Dest, std.cq* _Al, std._Undefined_move_tag unused, std._Range_checked_iterator_tag unused1)
	{
		return aeo(_First, _Last, _Dest, _Al);
	}

	internal unsafe static float* aik(float* _First, float* _Last, float* _Dest, std.cu* _Al, std._Undefined_move_tag unused, std._Range_checked_iterator_tag unused1)
	{
		return aet(_First, _Last, _Dest, _Al);
	}

	/// <summary>
	/// Float form of aia: the count is the byte span shifted by 2, and the copy ends at _Dest.
	/// </summary>
	internal unsafe static float* ail(float* _First, float* _Last, float* _Dest, std.random_access_iterator_tag unused, std._Scalar_ptr_iterator_tag unused1, std._Range_checked_iterator_tag unused2)
	{
		int num = (int)_Last - (int)_First >> 2;
		float* ptr = _Dest - num;
		if (num > 0)
		{
			memmove_s(ptr, (uint)(num * 4), _First, (uint)(num * 4));
		}
		return ptr;
	}

	/// <summary>
	/// iter_swap forwards to swap, which calls string_swap for strings and vector_swap for float
	/// vectors.
	/// </summary>
	internal unsafe static void iter_swap(std.r* _Left, std.r* _Right)
	{
		swap(_Left, _Right);
	}

	/// <summary>
	/// Passes 0 to aiz, so the string is destroyed in place and its memory is not deleted.
	/// </summary>
	internal unsafe static void aip(std.r* _Ptr)
	{
		aiz(_Ptr, 0u);
	}

	internal unsafe static void iter_swap(DAGraph.Units* _Left, DAGraph.Units* _Right)
	{
		swap(_Left, _Right);
	}

	internal unsafe static void ais(DAGraph.Units* _Ptr)
	{
		aja(_Ptr, 0u);
	}

	internal unsafe static void iter_swap(std.br* _Left, std.br* _Right)
	{
		swap(_Left, _Right);
	}

	internal unsafe static void aiv(std.br* _Ptr)
	{
		ajb(_Ptr, 0u);
	}

	internal unsafe static void iter_swap(DAGraph.Statistic* _Left, DAGraph.Statistic* _Right)
	{
		swap(_Left, _Right);
	}

	/// <summary>
	/// Statistic records need no destruction, so this does nothing.
	/// </summary>
	internal unsafe static void aiy(DAGraph.Statistic* _Ptr)
	{
	}

	/// <summary>
	/// Runs the string destructor, then deletes _Ptr only when bit 0 of _Theap is set, and returns
	/// _Ptr either way.
	/// </summary>
	internal unsafe static void* aiz(std.r* _Ptr, uint _Theap)
	{
		string_dtor(_Ptr);
		if ((_Theap & 1) != 0)
		{
			delete(_Ptr);
		}
		return _Ptr;
	}

	/// <summary>
	/// Runs pk on the Units record, then deletes it only when bit 0 of _Theap is set.
	/// </summary>
	internal unsafe static void* aja(DAGraph.Units* _Ptr, uint _Theap)
	{
		pk(_Ptr);
		if ((_Theap & 1) != 0)
		{
			delete(_Ptr);
		}
		return _Ptr;
	}

	/// <summary>
	/// Runs vector_dtor on the inner float vector, then deletes it only when bit 0 of _Theap is
	/// set.
	/// </summary>
	internal unsafe static void* ajb(std.br* _Ptr, uint _Theap)
	{
		vector_dtor(_Ptr);
		if ((_Theap & 1) != 0)
		{
			delete(_Ptr);
		}
		return _Ptr;
	}

	/// <summary>
	/// ajg, ajh, aji, ajj, ajk and ajl each forward to the unchecked reader for their iterator
	/// type.
	/// </summary>
	internal unsafe static std.r* ajg(std.bh* _It, std._Different_checked_iterator_base_type_tag unused)
	{
		return ajz(_It);
	}

	internal unsafe static DAGraph.Units* ajh(std.bi* _It, std._Different_checked_iterator_base_type_tag unused)
	{
		return akd(_It);
	}

	internal unsafe static std.br* aji(std.bj* _It, std._Different_checked_iterator_base_type_tag unused)
	{
		return akc(_It);
	}

	internal unsafe static DAGraph.Statistic* ajj(std.bk* _It, std._Different_checked_iterator_base_type_tag unused)
	{
		return ake(_It);
	}

	internal unsafe static sbyte* ajk(std.bl* _It, std._Different_checked_iterator_base_type_tag unused)
	{
		return akg(_It);
	}

	internal unsafe static float* ajl(std.bb* _It, std._Different_checked_iterator_base_type_tag unused)
	{
		return akb(_It);
	}

	internal unsafe static std.random_access_iterator_tag* ajm(std.random_access_iterator_tag* p0, float** _Unnamed_parameter2)
	{
		std.random_access_iterator_tag* result = p0;
		return result;
	}

	internal unsafe static std.random_access_iterator_tag* ajp(std.random_access_iterator_tag* p0, sbyte** _Unnamed_parameter2)
	{
		std.random_access_iterator_tag* result = p0;
		return result;
	}

	/// <summary>
	/// Backward copy of Units records with agg: both ends step back 84 bytes before each copy, and
	/// the result is the start of the filled destination range.
	/// </summary>
	internal unsafe static DAGraph.Units* ajr(DAGraph.Units* _First, DAGraph.Units* _Last, DAGraph.Units* _Dest, std.forward_iterator_tag unused, std._Nonscalar_ptr_iterator_tag unused1, std._Range_checked_iterator_tag unused2)
	{
		while (_First != _Last)
		{
			_Last = (DAGraph.Units*)((nint)_Last - 84);
			_Dest = (DAGraph.Units*)((nint)_Dest - 84);
			agg(_Dest, _Last);
		}
		return _Dest;
	}

	internal unsafe static std.random_access_iterator_tag* ajt(std.random_access_iterator_tag* p0, byte** _Unnamed_parameter2)
	{
		std.random_access_iterator_tag* result = p0;
		return result;
	}

	internal unsafe static void swap(std.r* _Left, std.r* _Right)
	{
		string_swap(_Left, _Right);
	}

	internal unsafe static void swap(std.br* _Left, std.br* _Right)
	{
		vector_swap(_Left, _Right);
	}

	/// <summary>
	/// These readers return the raw element pointer at +4 with no attachment or range check.
	/// </summary>
	internal unsafe static std.r* ajz(std.bh* _It)
	{
		return (std.r*)(*(int*)((nint)_It + 4));
	}

	internal unsafe static float* akb(std.bb* _It)
	{
		return (float*)(*(int*)((nint)_It + 4));
	}

	internal unsafe static std.br* akc(std.bj* _It)
	{
		return (std.br*)(*(int*)((nint)_It + 4));
	}

	internal unsafe static DAGraph.Units* akd(std.bi* _It)
	{
		return (DAGraph.Units*)(*(int*)((nint)_It + 4));
	}

	internal unsafe static DAGraph.Statistic* ake(std.bk* _It)
	{
		return (DAGraph.Statistic*)(*(int*)((nint)_It + 4));
	}

	internal unsafe static int const_iterator_difference(std.bk* p0, std.bk* _Right)
	{
		if (!nr((std._Iterator_base_aux*)p0) || !nq((std._Iterator_base_aux*)p0, (std._Iterator_base_aux*)_Right))
		{
			_invalid_parameter_noinfo();
		}
		int result = (*(int*)((nint)p0 + 4) - *(int*)((nint)_Right + 4)) / 24;
		return result;
	}

	internal unsafe static sbyte* akg(std.bl* _It)
	{
		return (sbyte*)(*(int*)((nint)_It + 4));
	}

	/// <summary>
	/// Writes *_Val into _Count floats starting at _First; a count of 0 writes nothing.
	/// </summary>
	internal unsafe static void ajn(float* _First, uint _Count, float* _Val, std._Range_checked_iterator_tag unused)
	{
		while (_Count > 0)
		{
			_Count--;
			*_First = *_Val;
			_First = (float*)((nint)_First + 4);
		}
	}

	internal unsafe static sbyte* akh(sbyte* _First, sbyte* _Last, sbyte* _Dest, std.ac* unused, std._Scalar_ptr_iterator_tag unused1, std._Range_checked_iterator_tag unused2)
	{
		uint num = (uint)((int)_Last - (int)_First);
		sbyte* result;
		sbyte* ptr = _Dest + (int)num;
		if (num > 0)
		{
			memmove_s(_Dest, num, _First, num);
		}
		result = ptr;
		return result;
	}

	/// <summary>
	/// Byte form of the counted fill; aju does the same for unsigned bytes.
	/// </summary>
	internal unsafe static void ajq(sbyte* _First, uint _Count, sbyte* _Val, std._Range_checked_iterator_tag unused)
	{
		while (_Count > 0)
		{
			_Count--;
			*_First = *_Val;
			_First = (sbyte*)((nint)_First + 1);
		}
	}

	internal unsafe static byte* aki(byte** _It)
	{
		return aki(_It, default(std._Unchanged_checked_iterator_base_type_tag));
	}

	internal unsafe static void aju(byte* _First, uint _Count, byte* _Val, std._Range_checked_iterator_tag unused)
	{
		while (_Count > 0)
		{
			_Count--;
			*_First = *_Val;
			_First = (byte*)((nint)_First + 1);
		}
	}

	/// <summary>
	/// Returns true for any pair of allocators.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool allocator_equal(std.cu* p0, std.cu* _Allocator2)
	{
		return true;
	}

	/// <summary>
	/// Swaps the two 32-bit words behind _Left and _Right; when both are the same address, nothing
	/// changes.
	/// </summary>
	internal unsafe static void akk(float** _Left, float** _Right)
	{
		if ((nint)_Left != (nint)_Right)
		{
			float* ptr = (float*)(*(int*)_Left);
			*(int*)_Left = (int)(*(int*)_Right);
			*(int*)_Right = (int)ptr;
		}
	}

	internal unsafe static byte* aki(byte** _It, std._Unchanged_checked_iterator_base_type_tag unused)
	{
		return *_It;
	}

	/// <summary>
	/// Inserts 1 as the argument before nsample and forwards to the overload that takes both
	/// counts. The float form and the Y-only forms below follow the same pattern.
	/// </summary>
	internal unsafe static void Graph([MarshalAs(UnmanagedType.U1)] bool syn, double* X, double* Y, int nsample, sbyte* title)
	{
		Graph(syn, X, Y, 1, nsample, title);
	}

	internal unsafe static void Graph([MarshalAs(UnmanagedType.U1)] bool syn, float* X, float* Y, int nsample, sbyte* title)
	{
		Graph(syn, X, Y, 1, nsample, title);
	}

	internal unsafe static void Graph([MarshalAs(UnmanagedType.U1)] bool syn, double* Y, int nsample, sbyte* title)
	{
		Graph(syn, Y, 1, nsample, title);
	}

	internal unsafe static void Graph([MarshalAs(UnmanagedType.U1)] bool syn, float* Y, int nsample, sbyte* title)
	{
		Graph(syn, Y, 1, nsample, title);
	}

	internal unsafe static void Graph([MarshalAs(UnmanagedType.U1)] bool syn, double** X, int row, int col, double* extrem, int len, sbyte* title)
	{
	}

	internal unsafe static void Graph([MarshalAs(UnmanagedType.U1)] bool syn, float** X, int row, int col, float* extrem, int len, sbyte* title)
	{
	}

	internal unsafe static void Graph([MarshalAs(UnmanagedType.U1)] bool syn, double** X, double* coord1, int row, double* coord2, int col, sbyte* title)
	{
	}

	internal unsafe static void Graph([MarshalAs(UnmanagedType.U1)] bool syn, float** X, float* coord1, int row, float* coord2, int col, sbyte* title)
	{
	}

	internal unsafe static void Graph([MarshalAs(UnmanagedType.U1)] bool syn, sbyte* fileName, int type)
	{
	}

	internal unsafe static void GraphAdaption2D(double** xSample, double** ySample, double** zSample, int* nSample, int passi, double* coefOld, double* coefNew, double* coefSample, int nCoef, int ordine, int* story, int nStory, double minX, double maxX, double minY, double maxY)
	{
	}
}
