// Stand-in for the MSVC C++ library (namespace std) that src/Module1.cs was compiled against:
// the types it names, laid out as the 32-bit offsets in Module1 show, with no members of their own.
using System.Runtime.InteropServices;

namespace std
{
	namespace _Tree_nod
	{
		/// <summary>
		/// A map node: left, parent and right links, the value (NodeHead), colour and nil flag.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 48)] internal struct _Node { }
	}

	/// <summary>
	/// The map: its allocator at offset 12, the head node at 24 and the size at 28.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	internal struct TreeMap
	{
		/// <summary>The container link at offset 0, the node at offset 4.</summary>
		[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct iterator { }
		[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct const_iterator { }
	}

	/// <summary>An iterator's link to its container.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Iterator_base_aux { }
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Container_base_aux { }
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct EntryIteratorBase { }
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IteratorBaseRef { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct SequenceIterator { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct SequenceIteratorWrapper { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct EntryIterator { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct EntryIteratorWrapper { }

	/// <summary>
	/// A std::string: the text in the 16-byte buffer at offset 4 while the capacity at offset 24
	/// is below 16, else a pointer to it there; the length at offset 20.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct StorageBlock { }

	/// <summary>A map node's value: the key string, then a 4-byte value.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 32)] internal struct NodeHead { }

	/// <summary>Vectors: the allocator at offset 8, first, last and end at 12, 16 and 20.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct AnimCurveList { }
	[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct NodeElement { }
	[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct EntryVectorAllocator { }

	[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct OffsetPair { }

	// Allocators: empty
	internal struct NodeAllocator { }
	internal struct NodePointerAllocator { }
	internal struct MoveHelper { }
	internal struct ContainerAllocator { }
	internal struct CopyHelper { }
	internal struct BufferBlock { }
	internal struct LinkBlock { }
	internal struct LabelBlock { }

	// Tags that choose an algorithm's overload
	internal struct random_access_iterator_tag { }
	internal struct forward_iterator_tag { }
	internal struct _Nonscalar_ptr_iterator_tag { }
	internal struct _Swap_move_tag { }
	internal struct _Undefined_move_tag { }
	internal struct _Unchanged_checked_iterator_base_type_tag { }
	internal struct _Range_checked_iterator_tag { }
}
