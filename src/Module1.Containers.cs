using System;
using System.Runtime.InteropServices;

// Lists (head at 0, size at +4; node: next 0, previous +4) and vectors (first 0, last +4, end +8)
// whose element contents the module does not know: only their memory is freed.
internal unsafe partial class Module1
{
    internal static unsafe void FreeList(std.ca* self)
    {
        FreeListNodes(self, 48U);
    }

    internal static unsafe void FreeVector(std.bo* self)
    {
        FreeVector((std.ByteVector*)self);
    }

    internal static unsafe void FreeVector(std.ByteVector* self)
    {
        sbyte* first = *(sbyte**)self;
        if (first != null)
        {
            // The block spans first to end, the byte count AllocateElements took it with.
            FreeElements(first, (uint)(*(sbyte**)((byte*)self + 8) - first));
            *(int*)self = 0;
            *(int*)((byte*)self + 4) = 0;
            *(int*)((byte*)self + 8) = 0;
        }
    }

    internal static unsafe void FreeVector(int block)
    {
        FreeVector((std.ByteVector*)block);
    }

    internal static unsafe void FreeVector(std.df* self)
    {
        FreeVector((std.ByteVector*)self);
    }

    internal static unsafe void FreeVector(std.dh* self)
    {
        FreeVector((std.ByteVector*)self);
    }

    internal static unsafe void FreeList(std.gi* self)
    {
        FreeListNodes(self, 16U);
    }

    internal static unsafe void FreeList(std.SearchResultList* self)
    {
        FreeListNodes(self, 16U);
    }

    internal static unsafe void FreeList(std.jd* self)
    {
        FreeListNodes(self, 16U);
    }

    internal static unsafe void FreeList(std.jh* self)
    {
        FreeListNodes(self, 16U);
    }

    internal static unsafe void FreeList(std.hk* self)
    {
        FreeListNodes(self, 12U);
    }

    internal static unsafe void FreeList(std.iw* self)
    {
        FreeListNodes(self, 24U);
    }

    internal static unsafe void FreeList(std.iu* self)
    {
        FreeListNodes(self, 32U);
    }

    internal static unsafe void DestroyTree(std.CStringKeyedTree* self)
    {
        // A tree of CString-keyed nodes: every node from the root, then the head.
        std.CStringKeyedNode* head = *(std.CStringKeyedNode**)self;
        EraseSubtree((std.CStringKeyedTreeValue*)self, (std.CStringKeyedNodeAllocator*)self, *(std.CStringKeyedNode**)((byte*)head + 4));
        FreeElements(head, 28U);
    }

    internal static unsafe void FreeList(std.mg* self)
    {
        FreeListNodes(self, 16U);
    }

    /// <summary>
    /// Frees every node of a list from the head's next round to the head, then the head itself.
    /// </summary>
    internal static unsafe void FreeListNodes(void* self, uint nodeBytes)
    {
        void* head = *(void**)self;
        void* node = *(void**)head;
        while (node != head)
        {
            void* next = *(void**)node;
            FreeElements(node, nodeBytes);
            node = next;
        }

        FreeElements(head, nodeBytes);
    }
}
