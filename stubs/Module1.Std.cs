// Stand-in for the MSVC C++ library and CRT functions that src/Module1.cs calls: tree links,
// checked-iterator links, allocation, raw-memory copies and std::string, on the 32-bit layout of
// stubs/Std.cs.
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    private const int NODE_SIZE = 48;
    private const int STRING_SIZE = 28;
    private const int STRING_BUFFER = 16;

    // Tree node links
    internal static unsafe std._Tree_nod._Node** LeftChildSlot(std._Tree_nod._Node* node)
    {
        return (std._Tree_nod._Node**)((byte*)node + 0);
    }
    internal static unsafe std._Tree_nod._Node** ParentSlot(std._Tree_nod._Node* node)
    {
        return (std._Tree_nod._Node**)((byte*)node + 4);
    }
    internal static unsafe std._Tree_nod._Node** RightChildSlot(std._Tree_nod._Node* node)
    {
        return (std._Tree_nod._Node**)((byte*)node + 8);
    }
    internal static unsafe sbyte* NodeIsNilFlag(std._Tree_nod._Node* node)
    {
        return (sbyte*)((byte*)node + 45);
    }
    internal static unsafe void FreeNode(std.NodeAllocator* c, std._Tree_nod._Node* _Ptr, uint _Count)
    {
        delete(_Ptr);
    }
    internal static unsafe std._Tree_nod._Node* AllocateNodeMemory(uint _Count, void* hint)
    {
        return (std._Tree_nod._Node*)Marshal.AllocHGlobal(checked((int)(_Count * NODE_SIZE)));
    }
    internal static unsafe void DestroyNodeValue(std.NodeHead* _Ptr)
    {
        // The key string is the first part of the value.
        StorageDestructor((std.StorageBlock*)_Ptr);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ConstIteratorEquals(std.TreeMap.const_iterator* c, std.TreeMap.const_iterator* _Right)
    {
        if (!HasIteratorContainer((std._Iterator_base_aux*)c) || !SameIteratorContainer((std._Iterator_base_aux*)c, (std._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((byte*)c + 4) == *(int*)((byte*)_Right + 4);
    }
    internal static unsafe std.TreeMap.const_iterator* DecrementConstIterator(std.TreeMap.const_iterator* c)
    {
        MoveToPrevious(c);
        return c;
    }

    // Checked-iterator links: the iterator's first word holds its container
    internal static unsafe void ResetIteratorContainer(std._Iterator_base_aux* c)
    {
        *(int*)c = 0;
    }
    internal static unsafe void SetIteratorContainer(std._Iterator_base_aux* c, std._Container_base_aux* container)
    {
        *(int*)c = (int)container;
    }
    internal static unsafe std._Container_base_aux* IteratorContainer(std._Iterator_base_aux* c)
    {
        return (std._Container_base_aux*)(*(int*)c);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SameIteratorContainer(std._Iterator_base_aux* c, std._Iterator_base_aux* other)
    {
        return *(int*)c == *(int*)other;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasIteratorContainer(std._Iterator_base_aux* c)
    {
        return *(int*)c != 0;
    }

    // CRT
    internal static void _invalid_parameter_noinfo()
    {
        // The CRT's _invalid_parameter_noinfo calls the invalid parameter handler, which by
        // default ends the process. This stub throws an ArgumentException instead, which callers
        // can catch.
        throw new ArgumentException("An invalid parameter was passed to a C runtime function.");
    }
    internal static unsafe void* @new(uint size, void* where)
    {
        return where;
    }
    internal static unsafe void delete(void* p)
    {
        if (p != null)
        {
            Marshal.FreeHGlobal((IntPtr)p);
        }
    }

    // Copies into raw memory; the element types hold no owned memory, so bytes are copied
    private static unsafe byte* CopyBytes(void* _First, void* _Last, void* _Dest)
    {
        long length = (byte*)_Last - (byte*)_First;
        Buffer.MemoryCopy(_First, _Dest, length, length);
        return (byte*)_Dest + length;
    }
    internal static unsafe AnimCurve* UninitializedCopyAnimCurves(AnimCurve* _First, AnimCurve* _Last, AnimCurve* _Dest, std.BufferBlock* _Al)
    {
        return (AnimCurve*)CopyBytes(_First, _Last, _Dest);
    }
    internal static unsafe AnimUI.Sequence* UninitializedCopySequences(AnimUI.Sequence* _First, AnimUI.Sequence* _Last, AnimUI.Sequence* _Dest, std.LinkBlock* _Al)
    {
        return (AnimUI.Sequence*)CopyBytes(_First, _Last, _Dest);
    }
    internal static unsafe AnimUI.Sequence* UninitializedMoveSequences(AnimUI.Sequence* _First, AnimUI.Sequence* _Last, AnimUI.Sequence* _Dest, std.LinkBlock* _Al)
    {
        return (AnimUI.Sequence*)CopyBytes(_First, _Last, _Dest);
    }
    internal static unsafe void AssignSequence(AnimUI.Sequence* _Left, AnimUI.Sequence* _Right)
    {
        CopyBytes(_Right, (byte*)_Right + 80, _Left);
    }
    internal static unsafe std.StorageBlock* UninitializedCopyStorage(std.StorageBlock* _First, std.StorageBlock* _Last, std.StorageBlock* _Dest, std.CopyHelper* _Al)
    {
        for (; _First != _Last; _First = (std.StorageBlock*)((byte*)_First + STRING_SIZE))
        {
            CopyConstructStorage(_Dest, _First);
            _Dest = (std.StorageBlock*)((byte*)_Dest + STRING_SIZE);
        }
        return _Dest;
    }
    internal static unsafe uint AnimCurveCount(std.AnimCurveList* c)
    {
        return (uint)((*(byte**)((byte*)c + 16) - *(byte**)((byte*)c + 12)) / 108);
    }

    // std::string
    private static unsafe uint* StringLength(std.StorageBlock* s)
    {
        return (uint*)((byte*)s + 20);
    }
    private static unsafe uint* StringCapacity(std.StorageBlock* s)
    {
        return (uint*)((byte*)s + 24);
    }
    private static unsafe void MakeEmpty(std.StorageBlock* s)
    {
        *StringLength(s) = 0;
        *StringCapacity(s) = STRING_BUFFER - 1;
        *((byte*)s + 4) = 0;
    }
    /// <summary>
    /// This Assign always frees any heap text and allocates anew, even when the old buffer is large
    /// enough, whereas std::string keeps and reuses such a buffer.
    /// </summary>
    private static unsafe void Assign(std.StorageBlock* s, sbyte* text, uint length)
    {
        // The text is copied aside first, since it may lie inside s.
        byte* copy = (byte*)Marshal.AllocHGlobal((int)length + 1);
        Buffer.MemoryCopy(text, copy, length, length);
        copy[length] = 0;
        StorageDestructor(s);
        if (length < STRING_BUFFER)
        {
            Buffer.MemoryCopy(copy, (byte*)s + 4, STRING_BUFFER, length + 1);
            Marshal.FreeHGlobal((IntPtr)copy);
        }
        else
        {
            *(byte**)((byte*)s + 4) = copy;
            *StringCapacity(s) = length;
        }
        *StringLength(s) = length;
    }
    internal static unsafe sbyte* StorageText(std.StorageBlock* s)
    {
        return *StringCapacity(s) < STRING_BUFFER ? (sbyte*)((byte*)s + 4) : *(sbyte**)((byte*)s + 4);
    }
    internal static unsafe void CopyConstructStorage(std.StorageBlock* s, std.StorageBlock* _Right)
    {
        MakeEmpty(s);
        AssignStorage(s, _Right);
    }
    internal static unsafe void StorageDestructor(std.StorageBlock* s)
    {
        if (*StringCapacity(s) >= STRING_BUFFER)
        {
            Marshal.FreeHGlobal((IntPtr)(*(byte**)((byte*)s + 4)));
        }
        MakeEmpty(s);
    }
    internal static unsafe void AssignStorage(std.StorageBlock* s, sbyte* _Ptr)
    {
        uint length = 0;
        while (_Ptr[length] != 0)
        {
            length++;
        }
        Assign(s, _Ptr, length);
    }
    internal static unsafe void AssignStorage(std.StorageBlock* s, std.StorageBlock* _Right)
    {
        if (s != _Right)
        {
            Assign(s, StorageText(_Right), *StringLength(_Right));
        }
    }
    internal static unsafe void SwapStorageContents(std.StorageBlock* s, std.StorageBlock* _Right)
    {
        byte* temp = stackalloc byte[STRING_SIZE];
        Buffer.MemoryCopy(s, temp, STRING_SIZE, STRING_SIZE);
        Buffer.MemoryCopy(_Right, s, STRING_SIZE, STRING_SIZE);
        Buffer.MemoryCopy(temp, _Right, STRING_SIZE, STRING_SIZE);
    }
}
