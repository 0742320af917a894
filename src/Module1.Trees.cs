/*
 * Frees the nodes and head blocks of three kinds of node trees, and copies a parameter tree whole.
 * A tree value holds its head node at 0 and its count at 4. The head's +4 holds the root, and its
 * 0 and +8 hold the leftmost and rightmost nodes. Each node keeps left, parent and right links at
 * 0, 4 and 8, a colour byte at 12 and a head flag at 13.
 */
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Both strings go back to the empty inline state first, because freeing the 64-byte block
    /// alone would not free the heap buffer of a long string.
    /// </summary>
    internal static unsafe void FreeNode(std.ParameterNodeAllocator* allocator, std.ParameterNode* node)
    {
        ReleaseString((std.wstring*)((byte*)node + 16));
        ReleaseString((std.wstring*)((byte*)node + 40));
        FreeElements(node, 64U);
    }

    /// <summary>
    /// Works as the overload above, but with one string at +16 and a 44-byte block.
    /// </summary>
    internal static unsafe void FreeNode(std.WideStringKeyedNodeAllocator* allocator, std.WideStringKeyedNode* node)
    {
        ReleaseString((std.wstring*)((byte*)node + 16));
        FreeElements(node, 44U);
    }

    /// <summary>
    /// The CString at +16 goes through DestroyString before the 28-byte block is freed.
    /// </summary>
    internal static unsafe void FreeNode(std.CStringKeyedNodeAllocator* allocator, std.CStringKeyedNode* node)
    {
        DestroyString((ATL.CStringT*)((byte*)node + 16));
        FreeElements(node, 28U);
    }

    /// <summary>
    /// EraseSubtree gets the root from the head's +4. The head itself is then freed as a 64-byte
    /// node.
    /// </summary>
    internal static unsafe void DestroyTree(std.ParameterTreeValue* tree, std.ParameterNodeAllocator* allocator)
    {
        std.ParameterNode* head = *(std.ParameterNode**)tree;
        EraseSubtree(tree, allocator, *(std.ParameterNode**)((byte*)head + 4));
        FreeElements(head, 64U);
    }

    internal static unsafe void DestroyTree(std.WideStringKeyedTreeValue* tree, std.WideStringKeyedNodeAllocator* allocator)
    {
        std.WideStringKeyedNode* head = *(std.WideStringKeyedNode**)tree;
        EraseSubtree(tree, allocator, *(std.WideStringKeyedNode**)((byte*)head + 4));
        FreeElements(head, 44U);
    }

    internal static unsafe void CopyParameterTree(std.ParameterTree* self, std.ParameterTree* right)
    {
        // The copy is built beside the map, swapped in, and the old contents destroyed with it.
        std.ParameterNodeAllocator* allocator = (std.ParameterNodeAllocator*)self;
        // Copied leaves point their missing children back at this new head.
        std.ParameterNode* head = CreateHeadNode(allocator);
        // The source root is read from the source head's +4, and the new root's parent is the new
        // head.
        std.ParameterNode* root = CopyNodes(*(std.ParameterNode**)((byte*)*(std.ParameterNode**)right + 4), head, head, allocator);
        std.ParameterNode* leftmost = root;
        std.ParameterNode* rightmost = root;
        // Walks left until the left link leads to a node with its +13 flag set, which for copied
        // nodes is the head.
        while (*(sbyte*)((byte*)*(std.ParameterNode**)leftmost + 13) == 0)
        {
            leftmost = *(std.ParameterNode**)leftmost;
        }

        // Mirrors the leftmost walk, following the right links at +8.
        while (*(sbyte*)((byte*)*(std.ParameterNode**)((byte*)rightmost + 8) + 13) == 0)
        {
            rightmost = *(std.ParameterNode**)((byte*)rightmost + 8);
        }

        *(std.ParameterNode**)head = leftmost;
        *(std.ParameterNode**)((byte*)head + 4) = root;
        *(std.ParameterNode**)((byte*)head + 8) = rightmost;
        // The local tree holds the new head and the source's count, so the swap exchanges both
        // words with self.
        std.ParameterTree copy;
        *(std.ParameterNode**)&copy = head;
        *(int*)((byte*)&copy + 4) = *(int*)((byte*)right + 4);
        // Self's contents change only once the whole copy exists. After the swap the local holds
        // the old head, so destroying it frees the old nodes.
        SwapParameterTrees(self, &copy);
        DestroyTree((std.ParameterTreeValue*)&copy, allocator);

        // Copies a subtree node by node, keeping its shape and colours; a sentinel gives the head.
        static std.ParameterNode* CopyNodes(std.ParameterNode* source, std.ParameterNode* parent, std.ParameterNode* head, std.ParameterNodeAllocator* allocator)
        {
            // A flagged source node is the source head, which stands for a missing child; it maps
            // to the new head.
            if (*(sbyte*)((byte*)source + 13) != 0)
            {
                return head;
            }

            // Each node is allocated before its children, and its links are filled by recursion,
            // so stack depth follows the source tree's height.
            std.ParameterNode* node = AllocateElements(allocator, 1U);
            *(std.ParameterNode**)((byte*)node + 4) = parent;
            *(short*)((byte*)node + 12) = *(short*)((byte*)source + 12);
            // The strings sit at +16 and +40: offset runs 16, then 40, and 64 ends the loop.
            for (int offset = 16; offset <= 40; offset += 24)
            {
                // Each string is set to the empty inline form ReleaseString leaves (size 0,
                // capacity 7, zero first char), so AssignString starts from a valid string and not
                // raw memory.
                std.wstring* text = (std.wstring*)((byte*)node + offset);
                *(int*)((byte*)text + 16) = 0;
                *(int*)((byte*)text + 20) = 7;
                *(char*)text = '\0';
                AssignString(text, (std.wstring*)((byte*)source + offset), default);
            }

            *(std.ParameterNode**)node = CopyNodes(*(std.ParameterNode**)source, node, head, allocator);
            *(std.ParameterNode**)((byte*)node + 8) = CopyNodes(*(std.ParameterNode**)((byte*)source + 8), node, head, allocator);
            return node;
        }
    }

    /// <summary>
    /// Returns a block the way AllocateElements took it: blocks of 4096 bytes or more through
    /// AdjustAlignedPointer first.
    /// </summary>
    internal static unsafe void FreeElements(void* block, uint bytes)
    {
        // A 64-byte node goes straight to delete. A 4096-byte block first has both block and bytes
        // rewritten through their addresses.
        if (bytes >= 4096U)
        {
            AdjustAlignedPointer(&block, &bytes);
        }

        delete(block, bytes);
    }
}
