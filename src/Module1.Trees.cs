using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    internal static unsafe void FreeNode(std.co* allocator, std.ci* node)
    {
        ReleaseString((std.bj*)((byte*)node + 16));
        ReleaseString((std.bj*)((byte*)node + 40));
        FreeElements(node, 64U);
    }

    internal static unsafe void FreeNode(std.cm* allocator, std.dc* node)
    {
        ReleaseString((std.bj*)((byte*)node + 16));
        FreeElements(node, 44U);
    }

    internal static unsafe void FreeNode(std.lb* allocator, std.kz* node)
    {
        DestroyString((ATL.gm*)((byte*)node + 16));
        FreeElements(node, 28U);
    }

    internal static unsafe void DestroyTree(std.cj* tree, std.co* allocator)
    {
        std.ci* head = *(std.ci**)tree;
        EraseSubtree(tree, allocator, *(std.ci**)((byte*)head + 4));
        FreeElements(head, 64U);
    }

    internal static unsafe void DestroyTree(std.cl* tree, std.cm* allocator)
    {
        std.dc* head = *(std.dc**)tree;
        EraseSubtree(tree, allocator, *(std.dc**)((byte*)head + 4));
        FreeElements(head, 44U);
    }

    internal static unsafe void CopyParameterTree(std.bf* self, std.bf* right)
    {
        // The copy is built beside the map, swapped in, and the old contents destroyed with it.
        std.co* allocator = (std.co*)self;
        std.ci* head = CreateHeadNode(allocator);
        std.ci* root = CopyNodes(*(std.ci**)((byte*)*(std.ci**)right + 4), head, head, allocator);
        std.ci* leftmost = root;
        std.ci* rightmost = root;
        while (*(sbyte*)((byte*)*(std.ci**)leftmost + 13) == 0)
        {
            leftmost = *(std.ci**)leftmost;
        }

        while (*(sbyte*)((byte*)*(std.ci**)((byte*)rightmost + 8) + 13) == 0)
        {
            rightmost = *(std.ci**)((byte*)rightmost + 8);
        }

        *(std.ci**)head = leftmost;
        *(std.ci**)((byte*)head + 4) = root;
        *(std.ci**)((byte*)head + 8) = rightmost;
        std.bf copy;
        *(std.ci**)&copy = head;
        *(int*)((byte*)&copy + 4) = *(int*)((byte*)right + 4);
        SwapParameterTrees(self, &copy);
        DestroyTree((std.cj*)&copy, allocator);

        // Copies a subtree node by node, keeping its shape and colours; a sentinel gives the head.
        static std.ci* CopyNodes(std.ci* source, std.ci* parent, std.ci* head, std.co* allocator)
        {
            if (*(sbyte*)((byte*)source + 13) != 0)
            {
                return head;
            }

            std.ci* node = AllocateElements(allocator, 1U);
            *(std.ci**)((byte*)node + 4) = parent;
            *(short*)((byte*)node + 12) = *(short*)((byte*)source + 12);
            for (int offset = 16; offset <= 40; offset += 24)
            {
                std.bj* text = (std.bj*)((byte*)node + offset);
                *(int*)((byte*)text + 16) = 0;
                *(int*)((byte*)text + 20) = 7;
                *(char*)text = '\0';
                AssignString(text, (std.bj*)((byte*)source + offset), default);
            }

            *(std.ci**)node = CopyNodes(*(std.ci**)source, node, head, allocator);
            *(std.ci**)((byte*)node + 8) = CopyNodes(*(std.ci**)((byte*)source + 8), node, head, allocator);
            return node;
        }
    }

    /// <summary>
    /// Returns a block the way AllocateElements took it: blocks of 4096 bytes or more through
    /// AdjustAlignedPointer first.
    /// </summary>
    internal static unsafe void FreeElements(void* block, uint bytes)
    {
        if (bytes >= 4096U)
        {
            AdjustAlignedPointer(&block, &bytes);
        }

        delete(block, bytes);
    }
}
