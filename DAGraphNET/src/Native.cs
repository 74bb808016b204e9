/*
 * Declares the native C++ objects that Module1's pointer code works on as empty structs, whose
 * StructLayout Size alone sets their byte size. It also declares the native routines Module1 calls
 * as extern methods of the same partial class. C# pointer arithmetic, sizeof and stack copies all
 * take these sizes, so each one has to equal the native object it is read and written as.
 * MethodImplOptions.Unmanaged marks the externs as implemented in unmanaged code, with no library
 * named. Overloads that differ only in a struct pointer type are told apart by those distinct
 * struct types.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The native types Module1 names: plain structs of the sizes its offsets use (32-bit Visual C++ 2008
// layout: strings of 28 bytes, vectors of 24 with the first element at +12, iterators of 8).
// Types only handled through pointers carry no size.

[StructLayout(LayoutKind.Sequential, Size = 256)]
internal struct DAGraph
{
	// count, mean of squares, mean, maximum, minimum, standard deviation (see Module1.AddSample)
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	internal struct Statistic { }

	// x, y and z unit strings at 0, 28 and 56
	[StructLayout(LayoutKind.Sequential, Size = 84)]
	internal struct Units { }
}

/// <summary>
/// None of these structs declares a field, so members are reached only by byte offsets from a
/// pointer. Under LayoutKind.Sequential, Size is a minimum: a field that did not fit would grow the
/// struct and move every offset and stride computed from it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 272)]
internal struct DAException { }

/// <summary>
/// A local of this type reserves exactly 528 bytes, and an array of them steps 528 bytes per
/// element.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 528)]
internal struct DAGraphException { }

/// <summary>
/// A gcroot in C++/CLI holds one GC handle, and four bytes match a 32-bit handle.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct gcroot { }

/// <summary>
/// zlib's stream struct on a 32-bit layout has fourteen fields of four bytes each: 14 × 4 = 56.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 56)]
internal struct z_stream_s { }

/// <summary>
/// Without a Size, an empty C# struct has sizeof 1, so these may only be pointed to. Stepping such
/// a pointer moves one byte, not one native object.
/// </summary>
internal struct _EXCEPTION_POINTERS { }

internal struct _s__ThrowInfo { }

/// <summary>
/// A static field of this type starts at __uninitialized, the first member with value 0, because
/// static fields are zeroed.
/// </summary>
internal enum __enative_startup_state { __uninitialized, __initializing, __initialized }

// The native functions and CRT fields Module1 names that nothing defines: template instances of the
// C++ library, the DAGraph drawing entry points and the mixed-mode start-up code of the native image.
internal partial class Module1
{
	/// <summary>
	/// Unmanaged declares each marked extern as implemented in unmanaged code, and PreserveSig
	/// keeps its signature exactly as declared, with no HRESULT rewriting. One constant keeps every
	/// declaration below identical in these flags.
	/// </summary>
	const MethodImplOptions N = MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig;

	internal static bool fc, fe, fi;
	internal static int ff;
	internal static uint __exit_list_size_m;
	/// <summary>
	/// Each points to an element that is itself an unmanaged parameterless function pointer, so
	/// incrementing one moves IntPtr.Size bytes, 4 in a 32-bit process. Both stay null until
	/// assigned.
	/// </summary>
	internal unsafe static delegate*<void>* __onexitbegin_m, __onexitend_m;
	/// <summary>
	/// Both start at uint.MaxValue rather than the default 0, so a comparison with 0 or any small
	/// real value fails until something is stored.
	/// </summary>
	internal static uint __native_dllmain_reason = uint.MaxValue, __native_vcclrit_reason = uint.MaxValue;
	internal static __enative_startup_state __native_startup_state;

	[MethodImpl(N)] internal static extern void _app_exit_callback();
	[MethodImpl(N)] internal static extern void _exit_callback();
	[MethodImpl(N)] internal static extern bool ll();
	[MethodImpl(N)] internal static extern bool lm();
	[MethodImpl(N)] internal static extern void lo();
	[MethodImpl(N)] internal unsafe static extern void mc(CrtImplementationDetails.LanguageSupport* thiz);
	[MethodImpl(N)] internal static extern void mf();
	[MethodImpl(N)] internal static extern void mz(object o);
	[MethodImpl(N)] internal static extern object na();
	[MethodImpl(N)] internal static extern void nb();

	/// <summary>
	/// The four Graph overloads are chosen by argument types: double* or float* data, with or
	/// without an X array. The arrays and the sbyte* title cross as raw addresses. Managed arrays
	/// must be pinned, for example with fixed, and the title converted to a byte buffer that
	/// outlives the call.
	/// </summary>
	[MethodImpl(N)] internal unsafe static extern void Graph(bool syn, double* X, double* Y, int row, int col, sbyte* title);
	[MethodImpl(N)] internal unsafe static extern void Graph(bool syn, float* X, float* Y, int row, int col, sbyte* title);
	[MethodImpl(N)] internal unsafe static extern void Graph(bool syn, double* Y, int row, int col, sbyte* title);
	[MethodImpl(N)] internal unsafe static extern void Graph(bool syn, float* Y, int row, int col, sbyte* title);

	// allocation (_Allocate), length errors (_Xlen), container and iterator helpers
	[MethodImpl(N)] internal unsafe static extern std.r* acf(uint _Count, int p1);
	/// <summary>
	/// Each returned pointer is typed by its element, so C# steps it by the declared size. p + 1
	/// lands 84 bytes on for DAGraph.Units*, 24 for DAGraph.Statistic*, 4 for float* and 1 for
	/// byte*.
	/// </summary>
	[MethodImpl(N)] internal unsafe static extern DAGraph.Units* ack(uint _Count, int p1);
	[MethodImpl(N)] internal unsafe static extern std.br* acp(uint _Count, int p1);
	[MethodImpl(N)] internal unsafe static extern DAGraph.Statistic* acu(uint _Count, int p1);
	[MethodImpl(N)] internal unsafe static extern float* acz(uint _Count, int p1);
	[MethodImpl(N)] internal unsafe static extern std._Aux_cont* adg(uint _Count, int p1);
	[MethodImpl(N)] internal unsafe static extern byte* adi(uint _Count, int p1);
	[MethodImpl(N)] internal static extern void aaa();
	[MethodImpl(N)] internal static extern void xe();
	[MethodImpl(N)] internal static extern void xl();
	[MethodImpl(N)] internal static extern void xr();
	[MethodImpl(N)] internal static extern void xx();
	[MethodImpl(N)] internal static extern void ye();
	[MethodImpl(N)] internal static extern void yo();
	[MethodImpl(N)] internal static extern void aar(int p0, int p1);
	[MethodImpl(N)] internal unsafe static extern std._Container_base_aux* np(std._Iterator_base_aux* p0);
	[MethodImpl(N)] internal unsafe static extern void pk(DAGraph.Units* thiz);
	[MethodImpl(N)] internal unsafe static extern void vector_dtor(std.br* thiz);
	/// <summary>
	/// The five vector_clear overloads differ only in the pointer type of p0, so the struct a
	/// pointer is cast to selects which native instance runs. Casting to another vector struct
	/// still compiles, since all are 24 bytes, and calls a different instance.
	/// </summary>
	[MethodImpl(N)] internal unsafe static extern void vector_clear(std.bz* p0);
	[MethodImpl(N)] internal unsafe static extern void vector_clear(std.br* p0);
	[MethodImpl(N)] internal unsafe static extern void vector_clear(std.bn* p0);
	[MethodImpl(N)] internal unsafe static extern void vector_clear(std.bu* p0);
	[MethodImpl(N)] internal unsafe static extern void vector_clear(std.bw* p0);
	/// <summary>
	/// Elements added past the old size each take _Val, passed by value as a float, as
	/// std::vector::resize does.
	/// </summary>
	[MethodImpl(N)] internal unsafe static extern void vector_resize(std.br* p0, uint _Newsize, float _Val);
	[MethodImpl(N)] internal unsafe static extern void tk(std.dd* thiz);
	[MethodImpl(N)] internal unsafe static extern void tv(std.de* thiz);
	[MethodImpl(N)] internal unsafe static extern void ug(std.df* thiz);
	[MethodImpl(N)] internal unsafe static extern void uq(std.dg* thiz);
	[MethodImpl(N)] internal unsafe static extern void vh(std.dh* thiz);
	[MethodImpl(N)] internal unsafe static extern void vz(std.dj* thiz);
	[MethodImpl(N)] internal unsafe static extern void we(std.dk* thiz);

	// _Destroy_range
	[MethodImpl(N)] internal unsafe static extern void abm(std.r* _First, std.r* _Last, std.ce* _Al);
	/// <summary>
	/// Ranges are half-open, [_First, _Last), as in the C++ library. C# pointer subtraction gives
	/// the element count, so two DAGraph.Units pointers 168 bytes apart cover 168 / 84 = 2
	/// elements.
	/// </summary>
	[MethodImpl(N)] internal unsafe static extern void abo(DAGraph.Units* _First, DAGraph.Units* _Last, std.ci* _Al);
	[MethodImpl(N)] internal unsafe static extern void abq(std.br* _First, std.br* _Last, std.cm* _Al);
	[MethodImpl(N)] internal unsafe static extern void abs(DAGraph.Statistic* _First, DAGraph.Statistic* _Last, std.cq* _Al);
	[MethodImpl(N)] internal unsafe static extern void abu(float* _First, float* _Last, std.cu* _Al);
	[MethodImpl(N)] internal unsafe static extern void ada(sbyte* _First, sbyte* _Last, std.ac* _Al);
	[MethodImpl(N)] internal unsafe static extern void adc(byte* _First, byte* _Last, std.cz* _Al);

	// _Uninitialized_fill_n and fill_n
	[MethodImpl(N)] internal unsafe static extern void abn(std.r* _Ptr, uint _Count, std.r* _Val, std.ce* _Al);
	/// <summary>
	/// _Val points to one element that is copied _Count times from _Ptr on. For example, three
	/// DAGraph.Units fill 3 × 84 = 252 bytes, which must already be allocated.
	/// </summary>
	[MethodImpl(N)] internal unsafe static extern void abp(DAGraph.Units* _Ptr, uint _Count, DAGraph.Units* _Val, std.ci* _Al);
	[MethodImpl(N)] internal unsafe static extern void abr(std.br* _Ptr, uint _Count, std.br* _Val, std.cm* _Al);
	[MethodImpl(N)] internal unsafe static extern void abv(float* _Ptr, uint _Count, float* _Val, std.cu* _Al);
	[MethodImpl(N)] internal unsafe static extern void aca(sbyte* _Ptr, uint _Count, sbyte* _Val, std.ac* _Al);
	[MethodImpl(N)] internal unsafe static extern void ade(byte* _Ptr, uint _Count, byte* _Val, std.cz* _Al);
	[MethodImpl(N)] internal unsafe static extern void adh(DAGraph.Statistic* _Ptr, uint _Count, DAGraph.Statistic* _Val, std.cq* _Al);
	/// <summary>
	/// These three take no allocator and fill elements that already exist rather than raw storage.
	/// </summary>
	[MethodImpl(N)] internal unsafe static extern void ahy(float* _First, uint _Count, float* _Val);
	[MethodImpl(N)] internal unsafe static extern void aib(sbyte* _First, uint _Count, sbyte* _Val);
	[MethodImpl(N)] internal unsafe static extern void aim(byte* _First, uint _Count, byte* _Val);

	// copy, uninitialized copy and move of ranges
	[MethodImpl(N)] internal unsafe static extern std.r* aay(std.r* _First, std.r* _Last, std.r* _Dest);
	/// <summary>
	/// The copies return the end of the written range, as C++ copy does: copying four
	/// DAGraph.Statistic elements to _Dest returns _Dest + 4, 96 bytes on.
	/// </summary>
	[MethodImpl(N)] internal unsafe static extern DAGraph.Units* abb(DAGraph.Units* _First, DAGraph.Units* _Last, DAGraph.Units* _Dest);
	[MethodImpl(N)] internal unsafe static extern std.br* abe(std.br* _First, std.br* _Last, std.br* _Dest);
	[MethodImpl(N)] internal unsafe static extern DAGraph.Statistic* abh(DAGraph.Statistic* _First, DAGraph.Statistic* _Last, DAGraph.Statistic* _Dest);
	[MethodImpl(N)] internal unsafe static extern float* abj(float* _First, float* _Last, float* _Dest);
	/// <summary>
	/// adr, adx, aed, aej, aeu and aey take their source bounds as 8-byte iterator structs passed
	/// by value, each a copy, instead of raw element pointers.
	/// </summary>
	[MethodImpl(N)] internal unsafe static extern std.r* adr(std.bh _First, std.bh _Last, std.r* _Ptr, std.ce* _Al);
	[MethodImpl(N)] internal unsafe static extern std.r* adw(std.r* _First, std.r* _Last, std.r* _Ptr, std.ce* _Al);
	[MethodImpl(N)] internal unsafe static extern DAGraph.Units* adx(std.bi _First, std.bi _Last, DAGraph.Units* _Ptr, std.ci* _Al);
	[MethodImpl(N)] internal unsafe static extern DAGraph.Units* aec(DAGraph.Units* _First, DAGraph.Units* _Last, DAGraph.Units* _Ptr, std.ci* _Al);
	[MethodImpl(N)] internal unsafe static extern std.br* aed(std.bj _First, std.bj _Last, std.br* _Ptr, std.cm* _Al);
	[MethodImpl(N)] internal unsafe static extern std.br* aei(std.br* _First, std.br* _Last, std.br* _Ptr, std.cm* _Al);
	[MethodImpl(N)] internal unsafe static extern DAGraph.Statistic* aej(std.bk _First, std.bk _Last, DAGraph.Statistic* _Ptr, std.cq* _Al);
	[MethodImpl(N)] internal unsafe static extern DAGraph.Statistic* aeo(DAGraph.Statistic* _First, DAGraph.Statistic* _Last, DAGraph.Statistic* _Ptr, std.cq* _Al);
	[MethodImpl(N)] internal unsafe static extern float* aet(float* _First, float* _Last, float* _Ptr, std.cu* _Al);
	[MethodImpl(N)] internal unsafe static extern sbyte* aeu(std.bl _First, std.bl _Last, sbyte* _Ptr, std.ac* _Al);
	[MethodImpl(N)] internal unsafe static extern float* aey(std.bb _First, std.bb _Last, float* _Ptr, std.cu* _Al);
	[MethodImpl(N)] internal unsafe static extern sbyte* afe(sbyte* _First, sbyte* _Last, sbyte* _Ptr, std.ac* _Al);
	[MethodImpl(N)] internal unsafe static extern std.r* afj(std.r* _First, std.r* _Last, std.r* _Ptr, std.ce* _Al);
	[MethodImpl(N)] internal unsafe static extern DAGraph.Units* afn(DAGraph.Units* _First, DAGraph.Units* _Last, DAGraph.Units* _Ptr, std.ci* _Al);
	[MethodImpl(N)] internal unsafe static extern std.br* afr(std.br* _First, std.br* _Last, std.br* _Ptr, std.cm* _Al);
	[MethodImpl(N)] internal unsafe static extern DAGraph.Statistic* afv(DAGraph.Statistic* _First, DAGraph.Statistic* _Last, DAGraph.Statistic* _Ptr, std.cq* _Al);
	[MethodImpl(N)] internal unsafe static extern float* afz(float* _First, float* _Last, float* _Ptr, std.cu* _Al);
	[MethodImpl(N)] internal unsafe static extern sbyte* ajo(sbyte* _First, sbyte* _Last, sbyte* _Dest, std.ac* _Al);

	// construct and swap
	[MethodImpl(N)] internal unsafe static extern void aio(std.r* _Ptr, std.r* _Val);
	/// <summary>
	/// Each constructs one element at _Ptr as a copy of *_Val, so _Ptr must point to storage that
	/// holds no live object yet.
	/// </summary>
	[MethodImpl(N)] internal unsafe static extern void air(DAGraph.Units* _Ptr, DAGraph.Units* _Val);
	[MethodImpl(N)] internal unsafe static extern void aiu(std.br* _Ptr, std.br* _Val);
	[MethodImpl(N)] internal unsafe static extern void aix(DAGraph.Statistic* _Ptr, DAGraph.Statistic* _Val);
	/// <summary>
	/// swap and vector_swap are chosen by pointer type, like the overloads above, and both
	/// arguments share one struct type.
	/// </summary>
	[MethodImpl(N)] internal unsafe static extern void swap(DAGraph.Units* _Left, DAGraph.Units* _Right);
	[MethodImpl(N)] internal unsafe static extern void swap(DAGraph.Statistic* _Left, DAGraph.Statistic* _Right);
	[MethodImpl(N)] internal unsafe static extern void vector_swap(std.br* _Left, std.br* _Right);
}

namespace CrtImplementationDetails
{
	/// <summary>
	/// Four bytes, and mc's thiz parameter is a pointer to one.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct LanguageSupport { }

	internal struct Progress
	{
		/// <summary>
		/// Its one member has value 0, so a field of this type defaults to InitialUnknown.
		/// </summary>
		internal enum State { InitialUnknown }
	}

	internal class ThisModule { }
}

namespace std
{
	// basic_string<char>
	[StructLayout(LayoutKind.Sequential, Size = 28)]
	internal struct r { }

	// vectors: of string, char, float, double, unsigned char
	[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct bn { }
	/// <summary>
	/// All vector structs share the 24-byte size and differ only as types. That type is what
	/// selects an overload such as vector_clear.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct bo { }
	[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct br { }
	[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct bs { }
	[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct cc { }
	// vectors of DAGraph.Units, of vector<float>, of DAGraph.Statistic
	[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct bu { }
	[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct bw { }
	[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct bz { }

	// iterators: container at +0, element pointer at +4
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct bb { }
	/// <summary>
	/// Passed by value, each of these copies exactly 8 bytes into the call.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct bh { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct bi { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct bj { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct bk { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct bl { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct bt { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct bv { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct bx { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ca { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct cb { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct di { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct dl { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct dm { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct dn { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct dp { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct dv { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct dw { }
	/// <summary>
	/// Each of these is four bytes, so a pointer to one steps 4 bytes per element.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct dq { }
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct dr { }
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ds { }
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct dt { }
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct dx { }
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct dy { }
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Aux_cont { }
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Container_base_aux { }
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Iterator_base_aux { }

	// allocators, vector bases and tags: empty
	internal struct ac { }
	/// <summary>
	/// Without a Size each has sizeof 1 in C#, and a pointer to a value of the matching type fills
	/// an _Al parameter.
	/// </summary>
	internal struct ce { }
	internal struct ci { }
	internal struct cm { }
	internal struct cq { }
	internal struct cu { }
	internal struct cz { }
	internal struct du { }
	internal struct ch { }
	internal struct cl { }
	internal struct cp { }
	internal struct ct { }
	internal struct cx { }
	internal struct cy { }
	internal struct dc { }
	internal struct dd { }
	internal struct de { }
	internal struct df { }
	internal struct dg { }
	internal struct dh { }
	internal struct dj { }
	internal struct dk { }
	/// <summary>
	/// Tag types carry no data, and only their distinct types matter.
	/// </summary>
	internal struct forward_iterator_tag { }
	internal struct random_access_iterator_tag { }
	internal struct _Nonscalar_ptr_iterator_tag { }
	internal struct _Scalar_ptr_iterator_tag { }
	internal struct _Range_checked_iterator_tag { }
	internal struct _Different_checked_iterator_base_type_tag { }
	internal struct _Unchanged_checked_iterator_base_type_tag { }
	internal struct _Swap_move_tag { }
	internal struct _Undefined_move_tag { }

	// exceptions and streams
	[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct exception { }
	/// <summary>
	/// 40 is 12, the size of exception above, plus one 28-byte string.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct logic_error { }
	internal struct ios_base { }
	internal struct aa { }
	internal struct ab { }
	internal struct u { }
	/// <summary>
	/// The nested sentry is 8 bytes, so a local of it reserves that much.
	/// </summary>
	internal struct w { [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct sentry { } }
	internal struct bp { }
	internal struct bq { }
	internal struct ei { }
}
