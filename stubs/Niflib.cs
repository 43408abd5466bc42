// Stand-in for niflib (the NIF file library) as src/Module1.cs uses it: the reference-counted
// object types on their 32-bit layout, and AddRef and Release.
using System.Runtime.InteropServices;

namespace Niflib
{
	/// <summary>A counted handle: the object pointer at offset 0.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct RefHandle { }
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct SequenceHelperRef { }
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct NiNodeRef { }

	/// <summary>A counted object: the virtual table at offset 0, the count at offset 4.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct RefObject { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct NiObject { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct NiSequenceStreamHelper { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct NiNode { }
}

internal partial class Module1
{
    internal static unsafe void AddRef(Niflib.RefObject* c)
    {
        ++*(int*)((byte*)c + 4);
    }
    /// <summary>
    /// The object is freed when its last reference is given back.
    /// </summary>
    internal static unsafe void Release(Niflib.RefObject* c)
    {
        if (--*(int*)((byte*)c + 4) == 0)
        {
            delete(c);
        }
    }
}
