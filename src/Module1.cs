/*
 * Helpers that work on raw 32-bit memory layouts through fixed byte offsets. They cover a binary
 * tree whose nodes have parent, left and right slots and a nil flag, checked iterators over arrays
 * of 80-byte sequences, 28-byte storage blocks and 108-byte curves, reference-counted handles, and
 * accessors for XML nodes and attributes. The tree code finds the root, rotates, steps to
 * neighbouring nodes and frees subtrees through the node allocator. Each iterator holds a
 * container link and a current pointer at offset 4, and every move or comparison checks that link
 * before it acts. Many wrappers only forward to another helper and return their first argument, so
 * calls can be chained.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Niflib;

internal partial class Module1
{
    /// <summary>
    /// The map keeps a node pointer at offset 24, and that node's parent slot holds the root.
    /// Writing through the returned slot therefore replaces the root.
    /// </summary>
    internal static unsafe std._Tree_nod._Node** RootSlot(std.TreeMap* c)
    {
        return ParentSlot(*(std._Tree_nod._Node**)((byte*)c + 24));
    }
    /// <summary>
    /// Rotates right around _Wherenode: its left child, node, takes its place. Take A with left
    /// child B, where B's right child is C: afterwards B sits where A was, A is B's right child and
    /// C is A's left child. The inner subtree moves first because node's right slot is overwritten
    /// at the end.
    /// </summary>
    internal static unsafe void RotateRight(std.TreeMap* c, std._Tree_nod._Node* _Wherenode)
    {
        std._Tree_nod._Node* node = *LeftChildSlot(_Wherenode);
        *LeftChildSlot(_Wherenode) = *RightChildSlot(node);
        // Only a non-nil moved subtree gets its parent slot pointed at _Wherenode. Nil nodes keep
        // theirs.
        if (*NodeIsNilFlag(*RightChildSlot(node)) == 0)
        {
            *ParentSlot(*RightChildSlot(node)) = _Wherenode;
        }
        *ParentSlot(node) = *ParentSlot(_Wherenode);
        // The link from above is redirected to node. That is the root slot when _Wherenode was the
        // root, otherwise whichever child slot of its parent held _Wherenode.
        if (_Wherenode == *RootSlot(c))
        {
            *RootSlot(c) = node;
        }
        else if (_Wherenode == *RightChildSlot(*ParentSlot(_Wherenode)))
        {
            *RightChildSlot(*ParentSlot(_Wherenode)) = node;
        }
        else
        {
            *LeftChildSlot(*ParentSlot(_Wherenode)) = node;
        }
        *RightChildSlot(node) = _Wherenode;
        *ParentSlot(_Wherenode) = node;
    }
    /// <summary>
    /// Steps back in place through the const-iterator routine and returns the same pointer for
    /// chaining.
    /// </summary>
    internal static unsafe std.TreeMap.iterator* DecrementIterator(std.TreeMap.iterator* c)
    {
        DecrementConstIterator((std.TreeMap.const_iterator*)c);
        return c;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ConstIteratorNotEquals(std.TreeMap.const_iterator* c, std.TreeMap.const_iterator* _Right)
    {
        return !ConstIteratorEquals(c, _Right);
    }
    /// <summary>
    /// Moves a const iterator to the in-order predecessor of its node. The node pointer lives at
    /// offset 4 of the iterator and is rewritten in place.
    /// </summary>
    internal static unsafe void MoveToPrevious(std.TreeMap.const_iterator* c)
    {
        std._Tree_nod._Node** current = (std._Tree_nod._Node**)((byte*)c + 4);
        if (!HasIteratorContainer((std._Iterator_base_aux*)c))
        {
            _invalid_parameter_noinfo();
        }
        // From the nil position, the step goes to the node in the nil node's right slot. If that
        // node is nil too, there is nothing to step back to and the invalid-parameter handler is
        // called.
        if (*NodeIsNilFlag(*current) != 0)
        {
            *current = *RightChildSlot(*current);
            if (*NodeIsNilFlag(*current) != 0)
            {
                _invalid_parameter_noinfo();
            }
        }
        else if (*NodeIsNilFlag(*LeftChildSlot(*current)) == 0)
        {
            *current = MaxNode(*LeftChildSlot(*current));
        }
        else
        {
            // With no left subtree, the predecessor is the first ancestor reached from a right
            // child. The loop climbs while current is the left child of a non-nil parent, then
            // takes that parent. Example: root R has right child S, and S has left child T.
            // Stepping back from T climbs to S, then stops because S is R's right child, and
            // yields R.
            std._Tree_nod._Node* pNode;
            while (true)
            {
                pNode = *ParentSlot(*current);
                if (*NodeIsNilFlag(pNode) != 0 || *current != *LeftChildSlot(pNode))
                {
                    break;
                }
                *current = pNode;
            }
            if (*NodeIsNilFlag(*current) != 0)
            {
                _invalid_parameter_noinfo();
                return;
            }
            *current = pNode;
        }
    }
    /// <summary>
    /// Mirrors MoveToPrevious. A nil position cannot advance, and a node with a right subtree moves
    /// to that subtree's minimum. Otherwise the walk climbs while current is a right child, ending
    /// at the first ancestor reached from a left child or at a nil-flagged parent.
    /// </summary>
    internal static unsafe void MoveToNext(std.TreeMap.const_iterator* c)
    {
        std._Tree_nod._Node** current = (std._Tree_nod._Node**)((byte*)c + 4);
        if (!HasIteratorContainer((std._Iterator_base_aux*)c))
        {
            _invalid_parameter_noinfo();
        }
        if (*NodeIsNilFlag(*current) != 0)
        {
            _invalid_parameter_noinfo();
        }
        else if (*NodeIsNilFlag(*RightChildSlot(*current)) == 0)
        {
            *current = MinNode(*RightChildSlot(*current));
        }
        else
        {
            // Example: root R has left child L, and L has right child M. Advancing from M climbs
            // to L, stops because L is R's left child, and yields R. From the largest node the
            // climb reaches the root and takes its nil-flagged parent.
            std._Tree_nod._Node* pNode;
            while (true)
            {
                pNode = *ParentSlot(*current);
                if (*NodeIsNilFlag(pNode) != 0 || *current != *RightChildSlot(pNode))
                {
                    break;
                }
                *current = pNode;
            }
            *current = pNode;
        }
    }

    /// <summary>
    /// Negates SequenceIteratorEquals, so the same attachment and same-container checks run first.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SequenceIteratorNotEquals(std.SequenceIterator* c, std.SequenceIterator* _Right)
    {
        return !SequenceIteratorEquals(c, _Right);
    }
    /// <summary>
    /// Moves the wrapped iterator in place by _Off elements through the checked routine and returns
    /// it for chaining.
    /// </summary>
    internal static unsafe std.SequenceIteratorWrapper* AddToSequenceIterator(std.SequenceIteratorWrapper* c, int _Off)
    {
        AdvanceSequenceIterator((std.SequenceIterator*)c, _Off);
        return c;
    }
    /// <summary>
    /// Builds the underlying entry iterator in place; the range check against _Pvector happens in
    /// ConstructEntryIterator.
    /// </summary>
    internal static unsafe std.EntryIteratorWrapper* ConstructEntryIteratorWrapper(std.EntryIteratorWrapper* c, std.StorageBlock* _Ptr, std._Container_base_aux* _Pvector)
    {
        ConstructEntryIterator((std.EntryIterator*)c, _Ptr, _Pvector);
        return c;
    }
    /// <summary>
    /// Advances in place by _Off 28-byte entries through the checked routine.
    /// </summary>
    internal static unsafe std.EntryIteratorWrapper* AddToEntryIteratorWrapper(std.EntryIteratorWrapper* c, int _Off)
    {
        AdvanceEntryIterator((std.EntryIterator*)c, _Off);
        return c;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EntryIteratorNotEquals(std.EntryIterator* c, std.EntryIterator* _Right)
    {
        return !EntryIteratorEquals(c, _Right);
    }
    /// <summary>
    /// Frees every node in the subtree rooted at _Rootnode, using the allocator at offset 12 of the
    /// map. Right subtrees are handled by recursion and the left spine by the loop, so recursion
    /// depth grows only with right turns along a path. The left child is read into ptr before the
    /// node is destroyed and freed.
    /// </summary>
    internal static unsafe void EraseSubtree(std.TreeMap* c, std._Tree_nod._Node* _Rootnode)
    {
        std.NodeAllocator* allocator = (std.NodeAllocator*)((byte*)c + 12);
        std._Tree_nod._Node* ptr = _Rootnode;
        while (*NodeIsNilFlag(ptr) == 0)
        {
            EraseSubtree(c, *RightChildSlot(ptr));
            ptr = *LeftChildSlot(ptr);
            // DestroyNode only runs the destructor; FreeNode then releases the memory of one node.
            DestroyNode(allocator, _Rootnode);
            FreeNode(allocator, _Rootnode, 1u);
            _Rootnode = ptr;
        }
    }
    /// <summary>
    /// Follows right slots until the next one is nil; if _Pnode has no right child, _Pnode itself
    /// is returned.
    /// </summary>
    internal static unsafe std._Tree_nod._Node* MaxNode(std._Tree_nod._Node* _Pnode)
    {
        while (*NodeIsNilFlag(*RightChildSlot(_Pnode)) == 0)
        {
            _Pnode = *RightChildSlot(_Pnode);
        }
        return _Pnode;
    }
    /// <summary>
    /// Follows left slots to the smallest node under _Pnode, which is _Pnode when its left child is
    /// nil.
    /// </summary>
    internal static unsafe std._Tree_nod._Node* MinNode(std._Tree_nod._Node* _Pnode)
    {
        while (*NodeIsNilFlag(*LeftChildSlot(_Pnode)) == 0)
        {
            _Pnode = *LeftChildSlot(_Pnode);
        }
        return _Pnode;
    }
    internal static unsafe uint MaxSize(std.MoveHelper* c)
    {
        uint num = 39768215u;
        if (0u >= num)
        {
            num = 1u;
        }
        return num;
    }
    /// <summary>
    /// The allocator argument is not read; the count is passed straight to AllocateNodeMemory with
    /// null as the second argument.
    /// </summary>
    internal static unsafe std._Tree_nod._Node* AllocateNodes(std.NodeAllocator* c, uint _Count)
    {
        return AllocateNodeMemory(_Count, null);
    }
    internal static unsafe void DestroyNode(std.NodeAllocator* c, std._Tree_nod._Node* _Ptr)
    {
        DestroyNodeObject(_Ptr);
    }
    internal static unsafe void ConstructNodePointer(std.NodePointerAllocator* c, std._Tree_nod._Node** _Ptr, std._Tree_nod._Node** _Val)
    {
        ConstructNodePointerAt(_Ptr, _Val);
    }
    internal static unsafe std.SequenceIterator* AdvanceSequenceIterator(std.SequenceIterator* c, int _Off)
    {
        if (!HasIteratorContainer((std._Iterator_base_aux*)c))
        {
            _invalid_parameter_noinfo();
        }
        // Elements are 80 bytes, so an _Off of 3 moves the pointer at offset 4 by 240 bytes. The
        // new position must lie between the pointers at offsets 12 and 16 of what IteratorContainer returns, and
        // the end itself is allowed. Comparisons are unsigned 32-bit, matching the 32-bit pointer
        // layout used throughout.
        if ((uint)(*(int*)((byte*)c + 4) + _Off * 80) > *(uint*)((byte*)IteratorContainer((std._Iterator_base_aux*)c) + 16) || (uint)(*(int*)((byte*)c + 4) + _Off * 80) < *(uint*)((byte*)IteratorContainer((std._Iterator_base_aux*)c) + 12))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)((byte*)c + 4) += _Off * 80;
        return c;
    }

    /// <summary>
    /// Two iterators are equal when their pointers at offset 4 match. The left one must be attached
    /// and both must share one container; otherwise the handler is called before comparing.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SequenceIteratorEquals(std.SequenceIterator* c, std.SequenceIterator* _Right)
    {
        if (!HasIteratorContainer((std._Iterator_base_aux*)c) || !SameIteratorContainer((std._Iterator_base_aux*)c, (std._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((byte*)c + 4) == *(int*)((byte*)_Right + 4);
    }
    /// <summary>
    /// Clears the container link first. _Ptr is accepted only when _Pvector is non-null and _Ptr
    /// lies between the begin and end pointers at offsets 12 and 16 of the container, end included.
    /// Only after that check is the iterator attached and given its position.
    /// </summary>
    internal static unsafe std.EntryIterator* ConstructEntryIterator(std.EntryIterator* c, std.StorageBlock* _Ptr, std._Container_base_aux* _Pvector)
    {
        ConstructEntryIteratorBase((std.EntryIteratorBase*)c);
        if (_Pvector == null || *(uint*)((byte*)_Pvector + 12) > (uint)_Ptr || (uint)_Ptr > *(uint*)((byte*)_Pvector + 16))
        {
            _invalid_parameter_noinfo();
        }
        SetIteratorContainer((std._Iterator_base_aux*)c, _Pvector);
        *(std.StorageBlock**)((byte*)c + 4) = _Ptr;
        return c;
    }
    /// <summary>
    /// Uses the same checks as AdvanceSequenceIterator with 28-byte elements. An _Off of -2 moves
    /// back 56 bytes, and the result may not fall below the begin pointer at offset 12 or pass the
    /// end pointer at offset 16.
    /// </summary>
    internal static unsafe std.EntryIterator* AdvanceEntryIterator(std.EntryIterator* c, int _Off)
    {
        if (!HasIteratorContainer((std._Iterator_base_aux*)c))
        {
            _invalid_parameter_noinfo();
        }
        if ((uint)(*(int*)((byte*)c + 4) + _Off * 28) > *(uint*)((byte*)IteratorContainer((std._Iterator_base_aux*)c) + 16) || (uint)(*(int*)((byte*)c + 4) + _Off * 28) < *(uint*)((byte*)IteratorContainer((std._Iterator_base_aux*)c) + 12))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)((byte*)c + 4) += _Off * 28;
        return c;
    }

    /// <summary>
    /// Follows the same rule as SequenceIteratorEquals: attached, same container, then equal
    /// pointers at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EntryIteratorEquals(std.EntryIterator* c, std.EntryIterator* _Right)
    {
        if (!HasIteratorContainer((std._Iterator_base_aux*)c) || !SameIteratorContainer((std._Iterator_base_aux*)c, (std._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((byte*)c + 4) == *(int*)((byte*)_Right + 4);
    }
    /// <summary>
    /// Building an iterator base only clears its container link, so the iterator stays detached
    /// until SetIteratorContainer runs.
    /// </summary>
    internal static unsafe std.EntryIteratorBase* ConstructEntryIteratorBase(std.EntryIteratorBase* c)
    {
        ConstructIteratorBaseRef((std.IteratorBaseRef*)c);
        return c;
    }
    internal static unsafe std.IteratorBaseRef* ConstructIteratorBaseRef(std.IteratorBaseRef* c)
    {
        ResetIteratorContainer((std._Iterator_base_aux*)c);
        return c;
    }

    /// <summary>
    /// Copies a handle, whose first 32-bit word is the object pointer. A non-zero copy gains its
    /// own reference through AddRef, which DestroyRef later drops with Release.
    /// </summary>
    [SpecialName]
    internal unsafe static Niflib.RefHandle* ConstructRef(Niflib.RefHandle* c, Niflib.RefHandle* ref_to_copy)
    {
        *(int*)c = *(int*)ref_to_copy;
        if (*(int*)c != 0)
        {
            AddRef(*(Niflib.RefObject**)c);
        }
        return c;
    }
    /// <summary>
    /// Wrapping a raw object also calls AddRef when it is non-null, so each handle built here holds
    /// its own reference.
    /// </summary>
    internal unsafe static Niflib.RefHandle* ConstructRef(Niflib.RefHandle* c, Niflib.NiObject* @object)
    {
        *(int*)c = (int)@object;
        if (*(int*)c != 0)
        {
            AddRef(*(Niflib.RefObject**)c);
        }
        return c;
    }
    /// <summary>
    /// Releases the held reference; a null handle is left alone. The stored word is not cleared.
    /// </summary>
    internal unsafe static void DestroyRef(Niflib.RefHandle* c)
    {
        if (*(int*)c != 0)
        {
            Release(*(Niflib.RefObject**)c);
        }
    }

    /// <summary>
    /// Compares the stored pointer with the object without touching the reference count.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool RefEquals(Niflib.RefHandle* c, Niflib.NiObject* @object)
    {
        return *(int*)c == (int)@object;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool RefNotEquals(Niflib.RefHandle* c, Niflib.NiObject* @object)
    {
        return *(int*)c != (int)@object;
    }
    /// <summary>
    /// Returns the stored pointer without adding a reference.
    /// </summary>
    internal unsafe static Niflib.NiObject* GetRefObject(Niflib.RefHandle* c)
    {
        return *(Niflib.NiObject**)c;
    }
    internal unsafe static Niflib.NiSequenceStreamHelper* GetSequenceHelper(Niflib.SequenceHelperRef* c)
    {
        return *(Niflib.NiSequenceStreamHelper**)c;
    }
    internal static unsafe Niflib.NiNode* GetNiNode(Niflib.NiNodeRef* c)
    {
        return *(Niflib.NiNode**)c;
    }
    /// <summary>
    /// Copies curves into uninitialized memory at _Ptr using the allocator part at offset 8 of the
    /// list, and returns what the copy helper returns.
    /// </summary>
    internal static unsafe AnimCurve* CopyAnimCurveRange(std.AnimCurveList* c, AnimCurve* _First, AnimCurve* _Last, AnimCurve* _Ptr)
    {
        return UninitializedCopyAnimCurves(_First, _Last, _Ptr, (std.BufferBlock*)((byte*)c + 8));
    }
    internal static unsafe AnimUI.Sequence* CopySequenceRange(std.NodeElement* c, AnimUI.Sequence* _First, AnimUI.Sequence* _Last, AnimUI.Sequence* _Ptr)
    {
        return UninitializedCopySequences(_First, _Last, _Ptr, (std.LinkBlock*)((byte*)c + 8));
    }
    /// <summary>
    /// These allocator conversion constructors read nothing from their source and return c
    /// unchanged; the same holds at the other overloads below.
    /// </summary>
    internal static unsafe std.ContainerAllocator* ConstructAllocatorFromLabelBlock(std.ContainerAllocator* c, std.LabelBlock* d)
    {
        return c;
    }
    internal static unsafe AnimUI.Sequence* MoveSequenceRange(std.NodeElement* c, AnimUI.Sequence* _First, AnimUI.Sequence* _Last, AnimUI.Sequence* _Ptr)
    {
        return UninitializedMoveSequences(_First, _Last, _Ptr, (std.LinkBlock*)((byte*)c + 8));
    }
    internal static unsafe std.StorageBlock* CopyStorageRange(std.EntryVectorAllocator* c, std.StorageBlock* _First, std.StorageBlock* _Last, std.StorageBlock* _Ptr)
    {
        return UninitializedCopyStorage(_First, _Last, _Ptr, (std.CopyHelper*)((byte*)c + 8));
    }
    internal static unsafe std.ContainerAllocator* ConstructAllocatorFromCopyHelper(std.ContainerAllocator* c, std.CopyHelper* d)
    {
        return c;
    }
    /// <summary>
    /// A stored node pointer needs no cleanup, so destroying one does nothing.
    /// </summary>
    internal static unsafe void DestroyNodePointer(std._Tree_nod._Node** _Ptr)
    {
    }
    internal static unsafe std.NodePointerAllocator* ConstructNodePointerAllocator(std.NodePointerAllocator* c, std.MoveHelper* d)
    {
        return c;
    }
    internal static unsafe std.NodeAllocator* ConstructNodeAllocator(std.NodeAllocator* c, std.MoveHelper* d)
    {
        return c;
    }
    /// <summary>
    /// Passing 0 runs the node destructor but leaves its memory allocated; EraseSubtree frees it
    /// separately with FreeNode.
    /// </summary>
    internal static unsafe void DestroyNodeObject(std._Tree_nod._Node* _Ptr)
    {
        NodeScalarDelete(_Ptr, 0u);
    }
    internal static unsafe void ConstructNodePointerAt(std._Tree_nod._Node** _Ptr, std._Tree_nod._Node** _Val)
    {
        std._Tree_nod._Node** ptr = (std._Tree_nod._Node**)@new(4u, _Ptr);
        if (ptr != null)
        {
            *ptr = *_Val;
        }
    }
    internal static unsafe std.ContainerAllocator* ConstructAllocatorFromMoveHelper(std.ContainerAllocator* c, std.MoveHelper* d)
    {
        return c;
    }
    /// <summary>
    /// Bit 0 of d chooses whether memory is freed after the destructor: 1 destroys and deletes, 0
    /// only destroys. The pointer is returned either way.
    /// </summary>
    internal static unsafe void* NodeScalarDelete(std._Tree_nod._Node* c, uint d)
    {
        NodeDestructor(c);
        if ((d & 1u) != 0u)
        {
            delete(c);
        }
        return c;
    }
    /// <summary>
    /// The node's value starts at offset 12, and only that part is destroyed here.
    /// </summary>
    internal static unsafe void NodeDestructor(std._Tree_nod._Node* c)
    {
        DestroyNodeValue((std.NodeHead*)((byte*)c + 12));
    }
    /// <summary>
    /// Unwraps a pointer iterator through the tagged overload, which just dereferences it.
    /// </summary>
    internal static unsafe AnimUI.Sequence* UncheckedSequenceBase(AnimUI.Sequence** _It)
    {
        return UncheckedSequenceBase(_It, default(std._Unchanged_checked_iterator_base_type_tag));
    }
    /// <summary>
    /// Tag helpers like this read nothing and return c or a default tag value.
    /// </summary>
    internal static unsafe std.random_access_iterator_tag* SequenceIteratorCategory(std.random_access_iterator_tag* c, AnimUI.Sequence** d, AnimUI.Sequence** e)
    {
        return c;
    }
    /// <summary>
    /// Assigns *_Val to each 80-byte element up to _Last. _Last must be reachable in whole 80-byte
    /// steps, or the != test never stops the loop.
    /// </summary>
    internal static unsafe void FillSequences(AnimUI.Sequence* _First, AnimUI.Sequence* _Last, AnimUI.Sequence* _Val)
    {
        for (; _First != _Last; _First = (AnimUI.Sequence*)((byte*)_First + 80))
        {
            AssignSequence(_First, _Val);
        }
    }
    internal static unsafe std._Undefined_move_tag SequenceMoveCategory(AnimUI.Sequence** c)
    {
        return default(std._Undefined_move_tag);
    }
    internal static unsafe std.StorageBlock* UncheckedStorageBase(std.StorageBlock** _It)
    {
        return UncheckedStorageBase(_It, default(std._Unchanged_checked_iterator_base_type_tag));
    }
    internal static unsafe std.random_access_iterator_tag* StorageIteratorCategory(std.random_access_iterator_tag* c, std.StorageBlock** d, std.StorageBlock** e)
    {
        return c;
    }
    internal static unsafe std._Nonscalar_ptr_iterator_tag StoragePointerCategory(std.StorageBlock** c, std.StorageBlock** d)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    /// <summary>
    /// Destroys each 28-byte block from _First up to _Last in place; no memory is freed.
    /// </summary>
    internal static unsafe void DestroyStorageRange(std.StorageBlock* _First, std.StorageBlock* _Last, std.CopyHelper* _Al, std._Nonscalar_ptr_iterator_tag pointerCategory)
    {
        while (_First != _Last)
        {
            DestroyStorage(_Al, _First);
            _First = (std.StorageBlock*)((byte*)_First + 28);
        }
    }
    /// <summary>
    /// Assigns *_Val to each 28-byte block; the same whole-step rule as FillSequences holds.
    /// </summary>
    internal static unsafe void FillStorage(std.StorageBlock* _First, std.StorageBlock* _Last, std.StorageBlock* _Val)
    {
        while (_First != _Last)
        {
            AssignStorage(_First, _Val);
            _First = (std.StorageBlock*)((byte*)_First + 28);
        }
    }
    internal static unsafe std._Swap_move_tag StorageMoveCategory(std.StorageBlock** c)
    {
        return default(std._Swap_move_tag);
    }
    /// <summary>
    /// Builds a copy of *_Val at _Ptr; the allocator argument is not read.
    /// </summary>
    internal static unsafe void ConstructStorage(std.CopyHelper* c, std.StorageBlock* _Ptr, std.StorageBlock* _Val)
    {
        CopyConstructStorage(_Ptr, _Val);
    }
    internal static unsafe void DestroyStorage(std.CopyHelper* c, std.StorageBlock* _Ptr)
    {
        DestroyStorageObject(_Ptr);
    }
    internal static unsafe AnimUI.Sequence* UncheckedSequenceBase(AnimUI.Sequence** _It, std._Unchanged_checked_iterator_base_type_tag baseTag)
    {
        return *_It;
    }
    /// <summary>
    /// Assigns from low to high addresses and returns the position after the last element written.
    /// For three elements, _Dest ends 240 bytes past where it started. Forward order works for
    /// overlapping ranges when the destination starts before the source.
    /// </summary>
    internal static unsafe AnimUI.Sequence* CopySequencesForward(AnimUI.Sequence* _First, AnimUI.Sequence* _Last, AnimUI.Sequence* _Dest, std.forward_iterator_tag iteratorCategory, std._Nonscalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag rangeCheck)
    {
        while (_First != _Last)
        {
            AssignSequence(_Dest, _First);
            _Dest = (AnimUI.Sequence*)((byte*)_Dest + 80);
            _First = (AnimUI.Sequence*)((byte*)_First + 80);
        }
        return _Dest;
    }
    /// <summary>
    /// The move category is undefined for sequences, so moving falls back to the uninitialized
    /// copy.
    /// </summary>
    internal static unsafe AnimUI.Sequence* UninitializedMoveSequenceRange(AnimUI.Sequence* _First, AnimUI.Sequence* _Last, AnimUI.Sequence* _Dest, std.LinkBlock* _Al, std._Undefined_move_tag moveCategory, std._Range_checked_iterator_tag rangeCheck)
    {
        return UninitializedCopySequences(_First, _Last, _Dest, _Al);
    }
    internal static unsafe std.StorageBlock* UncheckedStorageBase(std.StorageBlock** _It, std._Unchanged_checked_iterator_base_type_tag baseTag)
    {
        return *_It;
    }
    /// <summary>
    /// Forward copy over 28-byte blocks. It returns _Dest advanced by 28 bytes per element, so two
    /// blocks give _Dest plus 56.
    /// </summary>
    internal static unsafe std.StorageBlock* CopyStorageForward(std.StorageBlock* _First, std.StorageBlock* _Last, std.StorageBlock* _Dest, std.forward_iterator_tag iteratorCategory, std._Nonscalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag rangeCheck)
    {
        while (_First != _Last)
        {
            AssignStorage(_Dest, _First);
            _Dest = (std.StorageBlock*)((byte*)_Dest + 28);
            _First = (std.StorageBlock*)((byte*)_First + 28);
        }
        return _Dest;
    }
    /// <summary>
    /// Walks from the end backwards, swapping each source block with its destination instead of
    /// assigning, and returns the first destination block. For two blocks, _Dest ends 56 bytes
    /// before where it started. Backward order lets the destination lie after the source in an
    /// overlapping range.
    /// </summary>
    internal static unsafe std.StorageBlock* SwapStorageBackward(std.StorageBlock* _First, std.StorageBlock* _Last, std.StorageBlock* _Dest, std.forward_iterator_tag iteratorCategory, std._Swap_move_tag moveCategory, std._Range_checked_iterator_tag rangeCheck)
    {
        while (_First != _Last)
        {
            _Last = (std.StorageBlock*)((byte*)_Last - 28);
            _Dest = (std.StorageBlock*)((byte*)_Dest - 28);
            SwapStorage(_Dest, _Last);
        }
        return _Dest;
    }
    internal static unsafe void DestroyStorageObject(std.StorageBlock* _Ptr)
    {
        StorageScalarDelete(_Ptr, 0u);
    }
    /// <summary>
    /// Same rule as NodeScalarDelete: bit 0 of d decides whether the block is deleted after its
    /// destructor runs.
    /// </summary>
    internal static unsafe void* StorageScalarDelete(std.StorageBlock* c, uint d)
    {
        StorageDestructor(c);
        if ((d & 1u) != 0u)
        {
            delete(c);
        }
        return c;
    }
    /// <summary>
    /// Backward assignment over 80-byte sequences, starting from the last element. It returns the
    /// first destination written, for example _Dest minus 160 for two elements.
    /// </summary>
    internal static unsafe AnimUI.Sequence* CopySequencesBackward(AnimUI.Sequence* _First, AnimUI.Sequence* _Last, AnimUI.Sequence* _Dest, std.forward_iterator_tag iteratorCategory, std._Nonscalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag rangeCheck)
    {
        while (_First != _Last)
        {
            _Last = (AnimUI.Sequence*)((byte*)_Last - 80);
            _Dest = (AnimUI.Sequence*)((byte*)_Dest - 80);
            AssignSequence(_Dest, _Last);
        }
        return _Dest;
    }
    internal static unsafe void SwapStorage(std.StorageBlock* _Left, std.StorageBlock* _Right)
    {
        SwapStorageContents(_Left, _Right);
    }
    /// <summary>
    /// Math.Abs of -2.5f gives 2.5f; abs below forwards here.
    /// </summary>
    internal static float fabsf(float _X)
    {
        return Math.Abs(_X);
    }
    internal static float abs(float _X)
    {
        return fabsf(_X);
    }
    internal unsafe static AnimCurve* AnimCurveAt(std.AnimCurveList* c, uint _Pos)
    {
        // Positions not below AnimCurveCount(c) are reported. Elements are 108 bytes, so position 2 starts
        // 216 bytes past the pointer at offset 12.
        if (_Pos >= AnimCurveCount(c))
        {
            _invalid_parameter_noinfo();
        }
        return (AnimCurve*)(*(byte**)((byte*)c + 12) + _Pos * 108u);
    }
    /// <summary>
    /// The file count is the 32-bit word at offset 152 of the archive.
    /// </summary>
    internal static unsafe uint GetArchiveFileCount(TES_BSA.TES3BSA_Archive* c)
    {
        return *(uint*)((int)c + 152);
    }

    /// <summary>
    /// Orders hashes by their first 32-bit word, then by the second, both compared unsigned. So (1,
    /// 9) comes before (2, 0), and (3, 4) before (3, 7). A first word with the top bit set sorts
    /// after small ones.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HashLessThan(TES_BSA.BSAHash3* c, TES_BSA.BSAHash3* rhs)
    {
        return *(uint*)c < *(uint*)rhs || (*(int*)c == *(int*)rhs && *(uint*)((int)c + 4) < *(uint*)((int)rhs + 4));
    }

    /// <summary>
    /// Two hashes are equal only when both 32-bit words match.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HashEquals(TES_BSA.BSAHash3* c, TES_BSA.BSAHash3* rhs)
    {
        return *(int*)c == *(int*)rhs && *(int*)((int)c + 4) == *(int*)((int)rhs + 4);
    }
    /// <summary>
    /// Adds the int at offset 0 to the low 32 bits of the 64-bit value at offset 8: 10 and 5 give
    /// 15.
    /// </summary>
    internal static unsafe int OffsetPairTotal(std.OffsetPair* c)
    {
        return *(int*)(c) + (int)(*(long*)((int)c + 8));
    }
    internal static unsafe TiXmlCursor* ConstructCursor(TiXmlCursor* c)
    {
        ClearCursor(c);
        return c;
    }
    /// <summary>
    /// Both cursor words are set to -1, which ConstructCursor uses as its initial state.
    /// </summary>
    internal static unsafe void ClearCursor(TiXmlCursor* c)
    {
        *(int*)((int)c + 4) = -1;
        *(int*)c = -1;
    }

    /// <summary>
    /// These default visitor callbacks return true for every node kind without reading the node.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool VisitEnter(TiXmlVisitor* c, TiXmlDocument* document)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool VisitExit(TiXmlVisitor* c, TiXmlDocument* document)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool VisitEnter(TiXmlVisitor* c, TiXmlElement* element, TiXmlAttribute* firstAttribute)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool VisitExit(TiXmlVisitor* c, TiXmlElement* element)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool Visit(TiXmlVisitor* c, TiXmlDeclaration* declaration)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool Visit(TiXmlVisitor* c, TiXmlText* text)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool Visit(TiXmlVisitor* c, TiXmlComment* comment)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool Visit(TiXmlVisitor* c, TiXmlUnknown* unknown)
    {
        return true;
    }
    /// <summary>
    /// The node's value string lives at offset 32. NodeValue returns its text, NodeValueString the
    /// string object, and SetNodeValue assigns into it.
    /// </summary>
    internal static unsafe sbyte* NodeValue(TiXmlNode* c)
    {
        return StorageText((std.StorageBlock*)((byte*)c + 32));
    }
    internal static unsafe std.StorageBlock* NodeValueString(TiXmlNode* c)
    {
        return (std.StorageBlock*)((byte*)c + 32);
    }
    internal static unsafe void SetNodeValue(TiXmlNode* c, sbyte* _value)
    {
        AssignStorage((std.StorageBlock*)((byte*)c + 32), _value);
    }
    /// <summary>
    /// The first child, last child and next sibling pointers live at offsets 24, 28 and 64. The
    /// const variants read the same slots.
    /// </summary>
    internal static unsafe TiXmlNode* FirstChild(TiXmlNode* c)
    {
        return *(TiXmlNode**)((byte*)c + 24);
    }
    internal static unsafe TiXmlNode* FirstChildConst(TiXmlNode* c)
    {
        return *(TiXmlNode**)((byte*)c + 24);
    }
    /// <summary>
    /// Overloads taking a name forward to the matching search routine instead of reading a slot
    /// directly.
    /// </summary>
    internal static unsafe TiXmlNode* FirstChild(TiXmlNode* c, sbyte* _value)
    {
        return FindFirstChild(c, _value);
    }
    internal static unsafe TiXmlNode* LastChild(TiXmlNode* c)
    {
        return *(TiXmlNode**)((byte*)c + 28);
    }
    internal static unsafe TiXmlNode* NextSibling(TiXmlNode* c)
    {
        return *(TiXmlNode**)((byte*)c + 64);
    }
    internal static unsafe TiXmlNode* NextSiblingConst(TiXmlNode* c)
    {
        return *(TiXmlNode**)((byte*)c + 64);
    }
    internal static unsafe TiXmlNode* NextSibling(TiXmlNode* c, sbyte* _next)
    {
        return FindNextSibling(c, _next);
    }
    internal static unsafe TiXmlElement* NextSiblingElement(TiXmlNode* c)
    {
        return FindNextSiblingElement(c);
    }
    internal static unsafe TiXmlElement* NextSiblingElement(TiXmlNode* c, sbyte* _next)
    {
        return FindNextSiblingElement(c, _next);
    }
    internal static unsafe TiXmlElement* FirstChildElement(TiXmlNode* c)
    {
        return FindFirstChildElement(c);
    }
    internal static unsafe TiXmlElement* FirstChildElement(TiXmlNode* c, sbyte* _value)
    {
        return FindFirstChildElement(c, _value);
    }
    /// <summary>
    /// The node type is the int at offset 20.
    /// </summary>
    internal static unsafe int NodeType(TiXmlNode* c)
    {
        return *(int*)((int)c + 20);
    }
    internal static unsafe TiXmlDocument* GetDocument(TiXmlNode* c)
    {
        return FindDocument(c);
    }
    /// <summary>
    /// The base-node conversions always return null, while the typed overloads further down return
    /// their argument. The result therefore depends on the pointer's static type at the call.
    /// </summary>
    internal static unsafe TiXmlDocument* ToDocument(TiXmlNode* node)
    {
        return null;
    }
    internal static unsafe TiXmlElement* ToElement(TiXmlNode* node)
    {
        return null;
    }
    internal static unsafe TiXmlComment* ToComment(TiXmlNode* node)
    {
        return null;
    }
    internal static unsafe TiXmlUnknown* ToUnknown(TiXmlNode* node)
    {
        return null;
    }
    internal static unsafe TiXmlText* ToText(TiXmlNode* node)
    {
        return null;
    }
    internal static unsafe TiXmlDeclaration* ToDeclaration(TiXmlNode* node)
    {
        return null;
    }
    internal static unsafe TiXmlDocument* ToDocumentConst(TiXmlNode* node)
    {
        return null;
    }
    internal static unsafe TiXmlElement* ToElementConst(TiXmlNode* node)
    {
        return null;
    }
    internal static unsafe TiXmlComment* ToCommentConst(TiXmlNode* node)
    {
        return null;
    }
    internal static unsafe TiXmlUnknown* ToUnknownConst(TiXmlNode* node)
    {
        return null;
    }
    internal static unsafe TiXmlText* ToTextConst(TiXmlNode* node)
    {
        return null;
    }
    internal static unsafe TiXmlDeclaration* ToDeclarationConst(TiXmlNode* node)
    {
        return null;
    }
    /// <summary>
    /// The attribute name is stored at offset 20 and the value at offset 48; both are read through
    /// StorageText and written through AssignStorage.
    /// </summary>
    internal static unsafe sbyte* AttributeName(TiXmlAttribute* c)
    {
        return StorageText((std.StorageBlock*)((byte*)c + 20));
    }
    internal static unsafe sbyte* AttributeValue(TiXmlAttribute* c)
    {
        return StorageText((std.StorageBlock*)((byte*)c + 48));
    }
    internal static unsafe std.StorageBlock* AttributeValueString(TiXmlAttribute* c)
    {
        return (std.StorageBlock*)((byte*)c + 48);
    }
    internal static unsafe void SetAttributeValue(TiXmlAttribute* c, sbyte* _value)
    {
        AssignStorage((std.StorageBlock*)((byte*)c + 48), _value);
    }
    internal static unsafe void SetAttributeValue(TiXmlAttribute* c, std.StorageBlock* _value)
    {
        AssignStorage((std.StorageBlock*)((byte*)c + 48), _value);
    }
    internal static unsafe void PrintAttribute(TiXmlAttribute* c, _iobuf* cfile, int depth)
    {
        PrintAttributeText(c, cfile, depth, null);
    }
    /// <summary>
    /// An attribute set whose word at offset 80 points back at the set itself is empty, and null is
    /// returned. Otherwise that word is the first attribute. The const version is identical.
    /// </summary>
    internal static unsafe TiXmlAttribute* FirstAttribute(TiXmlAttributeSet* c)
    {
        TiXmlAttribute* result;
        if ((TiXmlAttributeSet*)(*(int*)((int)c + 80)) == c)
        {
            result = null;
        }
        else
        {
            result = *(TiXmlAttribute**)((int)c + 80);
        }
        return result;
    }
    internal static unsafe TiXmlAttribute* FirstAttributeConst(TiXmlAttributeSet* c)
    {
        TiXmlAttribute* result;
        if ((TiXmlAttributeSet*)(*(int*)((int)c + 80)) == c)
        {
            result = null;
        }
        else
        {
            result = *(TiXmlAttribute**)((int)c + 80);
        }
        return result;
    }
    internal static unsafe TiXmlAttribute* FindAttribute(TiXmlAttributeSet* c, std.StorageBlock* _name)
    {
        return FindAttributeByName(c, _name);
    }
    /// <summary>
    /// Typed conversions return the pointer unchanged, unlike the base-node versions, which return
    /// null.
    /// </summary>
    internal static unsafe TiXmlElement* ToElement(TiXmlElement* c)
    {
        return c;
    }
    internal static unsafe TiXmlElement* ToElementConst(TiXmlElement* c)
    {
        return c;
    }
    internal static unsafe TiXmlComment* ToComment(TiXmlComment* c)
    {
        return c;
    }
    internal static unsafe TiXmlComment* ToCommentConst(TiXmlComment* c)
    {
        return c;
    }

    /// <summary>
    /// The CDATA flag is the byte at offset 68; any non-zero value counts as true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCData(TiXmlText* c)
    {
        return *(sbyte*)((int)c + 68) != 0;
    }
    internal static unsafe TiXmlText* ToText(TiXmlText* c)
    {
        return c;
    }
    internal static unsafe TiXmlText* ToTextConst(TiXmlText* c)
    {
        return c;
    }
    internal static unsafe TiXmlDeclaration* ToDeclaration(TiXmlDeclaration* c)
    {
        return c;
    }
}
