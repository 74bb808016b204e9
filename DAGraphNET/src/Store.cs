using System;
using System.Runtime.InteropServices;
using System.Text;

// The native store's half that the managed DAGraphNET reaches: the DAGraph record (see Module1.AssignGraph for
// its layout) is built, filled and read here with Module1's own readers.
internal partial class Module1
{
	// Size of the plot panel last drawn (Axes.DrawSeries), shared by all charts.
	internal static int lastPlotWidth, lastPlotHeight;

	// The records keep pointers in 32-bit ints (Size, At...), so every block of the store comes from
	// memory mapped below 2 GiB: chunks asked for at a low address hint, handed out in power-of-two
	// blocks (class in the 8 bytes before the block) that go back to a free list per class.
	const int Chunk = 64 << 20;
	static nint lowNext, lowEnd, lowHint = 0x10000000;
	static readonly nint[] lowFree = new nint[32];
	static readonly object lowLock = new object();

	[DllImport("libc")]
	static extern nint mmap(nint addr, nuint length, int prot, int flags, int fd, nint offset);

	[DllImport("libc")]
	static extern int munmap(nint addr, nuint length);

	static nint LowMap(int size)
	{
		for (; lowHint + size <= int.MaxValue; lowHint += size)
		{
			// PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS; the address is only a hint
			nint m = mmap(lowHint, (nuint)size, 3, 0x22, -1, 0);
			if (m != -1 && m + size <= int.MaxValue)
			{
				lowHint = m + size;
				return m;
			}
			if (m != -1)
			{
				munmap(m, (nuint)size);
			}
		}
		throw new OutOfMemoryException("DAGraph: no memory left below 2 GiB");
	}

	/// <summary>
	/// A zeroed block of at least size bytes below 2 GiB.
	/// </summary>
	internal unsafe static void* LowAlloc(int size)
	{
		int k = 4;
		while ((1 << k) < size + 8)
		{
			k++;
		}
		nint b;
		lock (lowLock)
		{
			b = lowFree[k];
			if (b != 0)
			{
				lowFree[k] = *(nint*)(b + 8);
			}
			else
			{
				if (lowNext + (1 << k) > lowEnd)
				{
					int n = Math.Max(Chunk, 1 << k);
					lowNext = LowMap(n);
					lowEnd = lowNext + n;
				}
				b = lowNext;
				lowNext += 1 << k;
			}
		}
		*(int*)b = k;
		Zero((byte*)(b + 8), size);
		return (void*)(b + 8);
	}

	internal unsafe static void LowFree(void* p)
	{
		nint b = (nint)p - 8;
		lock (lowLock)
		{
			*(nint*)p = lowFree[*(int*)b];
			lowFree[*(int*)b] = b;
		}
	}

	static unsafe void Zero(byte* p, int n)
	{
		for (int i = 0; i < n; i++)
		{
			p[i] = 0;
		}
	}

	/// <summary>
	/// Appends n zeroed elements of size bytes to a vector (first, last and end of storage at +12,
	/// +16 and +20), moving it to a block twice as large when full; returns the first new element.
	/// </summary>
	internal unsafe static byte* VecAppend(void* v, int size, int n)
	{
		int* q = (int*)((nint)v + 12);
		int used = q[1] - q[0];
		if (q[1] + size * n > q[2])
		{
			int cap = Math.Max(2 * used, used + size * n);
			byte* b = (byte*)LowAlloc(cap);
			if (q[0] != 0)
			{
				Buffer.MemoryCopy((void*)q[0], b, cap, used);
				LowFree((void*)q[0]);
			}
			q[0] = (int)b;
			q[1] = (int)b + used;
			q[2] = (int)b + cap;
		}
		byte* r = (byte*)q[1];
		q[1] += size * n;
		Zero(r, size * n);
		return r;
	}

	internal unsafe static void VecFree(void* v)
	{
		int* q = (int*)((nint)v + 12);
		if (q[0] != 0)
		{
			LowFree((void*)q[0]);
		}
		q[0] = q[1] = q[2] = 0;
	}

	static unsafe void VecCopy(std.br* dest, std.br* src)
	{
		*(int*)((nint)dest + 16) = *(int*)((nint)dest + 12);
		float* d = (float*)VecAppend(dest, 4, (int)Size(src));
		for (uint i = 0; i < Size(src); i++)
		{
			d[i] = *At(src, i);
		}
	}

	/// <summary>
	/// Copies a float vector out and frees its storage.
	/// </summary>
	internal unsafe static float[] ToArray(std.br* v)
	{
		float[] a = new float[Size(v)];
		for (uint i = 0; i < a.Length; i++)
		{
			a[i] = *At(v, i);
		}
		VecFree(v);
		return a;
	}

	/// <summary>
	/// basic_string: the text at +4 up to 15 bytes, else a pointer to it there; length at +20,
	/// capacity at +24. A zeroed record is an empty string.
	/// </summary>
	internal unsafe static string StrGet(std.r* s)
	{
		sbyte* t = *(int*)((nint)s + 24) > 15 ? (sbyte*)*(int*)((nint)s + 4) : (sbyte*)((nint)s + 4);
		return new string(t, 0, *(int*)((nint)s + 20), Encoding.UTF8);
	}

	internal unsafe static void StrSet(std.r* s, string text)
	{
		StrFree(s);
		byte[] b = Encoding.UTF8.GetBytes(text ?? "");
		byte* t = (byte*)((nint)s + 4);
		if (b.Length > 15)
		{
			t = (byte*)LowAlloc(b.Length + 1);
			*(int*)((nint)s + 4) = (int)t;
		}
		Marshal.Copy(b, 0, (IntPtr)t, b.Length);
		t[b.Length] = 0;
		*(int*)((nint)s + 20) = b.Length;
		*(int*)((nint)s + 24) = Math.Max(b.Length, 15);
	}

	internal unsafe static void StrFree(std.r* s)
	{
		if (*(int*)((nint)s + 24) > 15)
		{
			LowFree((void*)*(int*)((nint)s + 4));
		}
		*(int*)((nint)s + 4) = 0;
		*(int*)((nint)s + 20) = 0;
		*(int*)((nint)s + 24) = 0;
	}

	/// <summary>
	/// Returns the text of a temporary string and frees it.
	/// </summary>
	internal unsafe static string StrTake(std.r* s)
	{
		string t = StrGet(s);
		StrFree(s);
		return t;
	}

	/// <summary>
	/// DAGraph(int, bool) on a zeroed record: no signals, empty title; the int goes to +244 and the
	/// flag to +248 (pg, ph).
	/// </summary>
	internal unsafe static void InitGraph(DAGraph* thiz, int p1, bool p2)
	{
		*(int*)((nint)thiz + 244) = p1;
		*(byte*)((nint)thiz + 248) = (byte)(p2 ? 1 : 0);
	}

	/// <summary>
	/// Brings the per-signal vectors up to one element per name: units at +60, and the six 24-byte
	/// element vectors from +84 to +204 (samples and statistics), new ones empty.
	/// </summary>
	internal unsafe static void FitSignalVectors(DAGraph* thiz)
	{
		int n = (int)Size((std.bn*)((nint)thiz + 36));
		std.bu* units = (std.bu*)((nint)thiz + 60);
		if (Size(units) < n)
		{
			VecAppend(units, 84, n - (int)Size(units));
		}
		for (int o = 84; o <= 204; o += 24)
		{
			std.bw* v = (std.bw*)((nint)thiz + o);
			if (Size(v) < n)
			{
				VecAppend(v, 24, n - (int)Size(v));
			}
		}
	}

	/// <summary>
	/// Index of the signal with that name, -1 when there is none.
	/// </summary>
	internal unsafe static int FindIndex(DAGraph* thiz, std.r* signalName)
	{
		string name = StrGet(signalName);
		std.bn* names = (std.bn*)((nint)thiz + 36);
		for (uint i = 0; i < Size(names); i++)
		{
			if (StrGet(At(names, i)) == name)
			{
				return (int)i;
			}
		}
		return -1;
	}

	internal unsafe static void AddSignal(DAGraph* thiz, string name, string xUnit, string yUnit, string zUnit)
	{
		std.bn* names = (std.bn*)((nint)thiz + 36);
		StrSet((std.r*)VecAppend(names, 28, 1), name);
		FitSignalVectors(thiz);
		DAGraph.Units* u = At((std.bu*)((nint)thiz + 60), Size(names) - 1);
		StrSet((std.r*)u, xUnit);
		StrSet((std.r*)((nint)u + 28), yUnit);
		StrSet((std.r*)((nint)u + 56), zUnit);
	}

	static unsafe void Append(DAGraph* thiz, int offset, int index, float value)
	{
		*(float*)VecAppend(At((std.bw*)((nint)thiz + offset), (uint)index), 4, 1) = value;
	}

	/// <summary>
	/// Adds points to a signal, filed as AddStatistics files their statistics: x at +132, the last coordinate
	/// (y, or z for three) at +84, y of three at +180.
	/// </summary>
	internal unsafe static void Put(DAGraph* thiz, int index, float x, float y)
	{
		Append(thiz, 132, index, x);
		Append(thiz, 84, index, y);
		AddStatistics(thiz, index, x, y);
	}

	internal unsafe static void Put(DAGraph* thiz, int index, float x, float y, float z)
	{
		Append(thiz, 132, index, x);
		Append(thiz, 180, index, y);
		Append(thiz, 84, index, z);
		AddStatistics(thiz, index, x, y, z);
	}

	internal unsafe static void Put(DAGraph* thiz, int index, std.br* x, std.br* y)
	{
		for (uint i = 0; i < Size(x); i++)
		{
			Put(thiz, index, *At(x, i), *At(y, i));
		}
	}

	internal unsafe static void Put(DAGraph* thiz, int index, std.br* x, std.br* y, std.br* z)
	{
		for (uint i = 0; i < Size(x); i++)
		{
			Put(thiz, index, *At(x, i), *At(y, i), *At(z, i));
		}
	}

	internal unsafe static void Put(DAGraph* thiz, int index, std.bs* x, std.bs* y, std.bs* z)
	{
		for (uint i = 0; i < Size(x); i++)
		{
			Put(thiz, index, (float)*At(x, i), (float)*At(y, i), (float)*At(z, i));
		}
	}

	/// <summary>
	/// True for an x-y-z signal: one with samples of y at +180.
	/// </summary>
	internal unsafe static bool HasZ(DAGraph* thiz, int index)
	{
		return Size(At((std.bw*)((nint)thiz + 180), (uint)index)) != 0;
	}

	internal unsafe static void GetSignal(DAGraph* thiz, int index, std.br* xSignal, std.br* ySignal)
	{
		VecCopy(xSignal, At((std.bw*)((nint)thiz + 132), (uint)index));
		VecCopy(ySignal, At((std.bw*)((nint)thiz + 84), (uint)index));
	}

	internal unsafe static void GetSignal(DAGraph* thiz, int index, std.br* xSignal, std.br* ySignal, std.br* zSignal)
	{
		VecCopy(xSignal, At((std.bw*)((nint)thiz + 132), (uint)index));
		VecCopy(ySignal, At((std.bw*)((nint)thiz + 180), (uint)index));
		VecCopy(zSignal, At((std.bw*)((nint)thiz + 84), (uint)index));
	}

	internal unsafe static void GetSignal(DAGraph* thiz, int index, std.br* xSignal, std.r* xUnit, std.br* ySignal, std.r* yUnit)
	{
		GetSignal(thiz, index, xSignal, ySignal);
		GetSignalUnits(thiz, index, xUnit, yUnit);
	}

	internal unsafe static void GetSignal(DAGraph* thiz, int index, std.br* xSignal, std.r* xUnit, std.br* ySignal, std.r* yUnit, std.br* zSignal, std.r* zUnit)
	{
		GetSignal(thiz, index, xSignal, ySignal, zSignal);
		GetSignalUnits(thiz, index, xUnit, yUnit, zUnit);
	}

	/// <summary>
	/// Units of an x-y signal: x and the last slot, where AddSignal(name, xUnit, yUnit) puts y's.
	/// </summary>
	internal unsafe static void GetSignalUnits(DAGraph* thiz, int index, std.r* xUnit, std.r* yUnit)
	{
		DAGraph.Units* u = At((std.bu*)((nint)thiz + 60), (uint)index);
		StrSet(xUnit, StrGet((std.r*)u));
		StrSet(yUnit, StrGet((std.r*)((nint)u + 56)));
	}

	internal unsafe static void GetSignalUnits(DAGraph* thiz, int index, std.r* xUnit, std.r* yUnit, std.r* zUnit)
	{
		DAGraph.Units* u = At((std.bu*)((nint)thiz + 60), (uint)index);
		StrSet(xUnit, StrGet((std.r*)u));
		StrSet(yUnit, StrGet((std.r*)((nint)u + 28)));
		StrSet(zUnit, StrGet((std.r*)((nint)u + 56)));
	}

	internal unsafe static std.r* TitleOf(DAGraph* thiz)
	{
		return (std.r*)((nint)thiz + 8);
	}

	/// <summary>
	/// ~DAGraph and delete: gives back every block of the record.
	/// </summary>
	internal unsafe static void FreeGraph(DAGraph* thiz)
	{
		StrFree(TitleOf(thiz));
		std.bn* names = (std.bn*)((nint)thiz + 36);
		for (uint i = 0; i < Size(names); i++)
		{
			StrFree(At(names, i));
		}
		std.bu* units = (std.bu*)((nint)thiz + 60);
		for (uint i = 0; i < Size(units); i++)
		{
			for (int o = 0; o <= 56; o += 28)
			{
				StrFree((std.r*)((nint)At(units, i) + o));
			}
		}
		for (int o = 84; o <= 180; o += 48)
		{
			std.bw* v = (std.bw*)((nint)thiz + o);
			for (uint i = 0; i < Size(v); i++)
			{
				VecFree(At(v, i));
			}
		}
		for (int o = 36; o <= 204; o += 24)
		{
			VecFree((void*)((nint)thiz + o));
		}
		LowFree(thiz);
	}
}
