/*
 * Drives the module's red-black tree maps and doubly linked list by laying out nodes by hand at
 * fixed offsets and reading them back the same way. Trees use a head sentinel whose parent is the
 * root and whose left and right are the minimum and maximum, with the node count in the
 * container's second word. Heap use read from libc's mallinfo shows that destroying a container
 * frees the large strings its nodes own.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class TreesAndListsTests
{
    private struct MallInfo
    {
        public fixed int Fields[10];
    }

    [DllImport("libc")]
    private static extern MallInfo mallinfo();

    // Bytes the C heap has handed out and not had back (uordblks and hblkhd).
    internal static long InUse()
    {
        MallInfo info = mallinfo();
        // Both counters are read as unsigned before being added as longs, so a count above 2 GB is
        // not taken as negative.
        return (long)(uint)info.Fields[7] + (uint)info.Fields[4];
    }

    // The link word at an offset of a node (0 left or next, 4 parent or previous, 8 right).
    private static void** Link(void* node, int offset) => (void**)((byte*)node + offset);

    /// <summary>
    /// Byte 13 marks the head sentinel; byte 12 holds the colour, which Build sets to 1 for the
    /// black root.
    /// </summary>
    private static bool IsHead(void* node) => *((sbyte*)node + 13) != 0;

    private static std.ParameterNode* Node(std.ParameterMap* map, void* parent, string key, string value)
    {
        // Leaf links point at the head, which the map's first word must already hold, so Build
        // stores the head before making any node; the short at 12 clears colour and head flag
        // together, and the key and value strings start at 16 and 40.
        std.ParameterNode* node = Module1.AllocateElements((std.ParameterNodeAllocator*)map, 1);
        *Link(node, 0) = *Link(node, 8) = *(void**)map;
        *Link(node, 4) = parent;
        *(short*)Link(node, 12) = 0;
        WideStringsTests.Init((std.wstring*)Link(node, 16), key);
        WideStringsTests.Init((std.wstring*)Link(node, 40), value);
        return node;
    }

    // The map a=<value>, b=2, c=3: b black over red a and c, with the module's helpers.
    private static void Build(std.ParameterMap* map, string value)
    {
        std.ParameterNode* head = Module1.CreateHeadNode((std.ParameterNodeAllocator*)map);
        *(void**)map = head;
        std.ParameterNode* b = Node(map, head, "b", "2");
        *((sbyte*)b + 12) = 1;
        *Link(head, 0) = *Link(b, 0) = Node(map, b, "a", value);
        *Link(head, 8) = *Link(b, 8) = Node(map, b, "c", "3");
        *Link(head, 4) = b;
        *(int*)Link(map, 4) = 3;
    }

    // The entries in order, checking the parent links, the size and the head's extremes.
    private static string Contents(std.ParameterMap* map)
    {
        void* head = *(void**)map;
        string Walk(void* node, void* parent)
        {
            Assert.True(IsHead(node) || *Link(node, 4) == parent);
            string value = IsHead(node) ? "" : WideStringsTests.Text((std.wstring*)Link(node, 40));
            // In-order walk that stops at the head; values over nine characters print as their
            // length, so the 100000-character value reads as 100000.
            return IsHead(node) ? "" : Walk(*Link(node, 0), node) + WideStringsTests.Text((std.wstring*)Link(node, 16)) + "=" +
                (value.Length > 9 ? value.Length.ToString() : value) + ";" + Walk(*Link(node, 8), node);
        }

        string text = Walk(*Link(head, 4), head);
        // Every entry ends with ';', so the piece count less one is the entry count, which is 0
        // for an empty text.
        Assert.Equal(text.Split(';').Length - 1, *(int*)Link(map, 4));
        void* min = *Link(head, 4), max = min;
        while (!IsHead(*Link(min, 0))) min = *Link(min, 0);
        while (!IsHead(*Link(max, 8))) max = *Link(max, 8);
        Assert.True(*Link(head, 0) == min && *Link(head, 8) == max);
        return text;
    }

    [Fact]
    public void TreesAndLists()
    {
        const string entries = "a=100000;b=2;c=3;";
        std.ParameterMap map, copy;
        Build(&map, new string('x', 100000));
        *(void**)&copy = Module1.CreateHeadNode((std.ParameterNodeAllocator*)&copy);
        *(int*)Link(&copy, 4) = 0;
        Module1.AssignParameters(&copy, &map);
        Assert.Equal(entries, Contents(&copy));

        // Cleared: the head linked to itself, size 0; the copy keeps its own entries.
        Module1.ClearParameterTree((std.ParameterTree*)&map);
        void* head = *(void**)&map;
        Assert.True(*Link(head, 0) == head && *Link(head, 4) == head && *Link(head, 8) == head);
        Assert.Equal("", Contents(&map));
        Assert.Equal(entries, Contents(&copy));

        void* copyHead = *(void**)&copy;
        // The heads trade places and the sizes go with them, since Contents checks each map's
        // count against its entries.
        Module1.SwapParameterTrees((std.ParameterTree*)&map, (std.ParameterTree*)&copy);
        Assert.True(*(void**)&map == copyHead && *(void**)&copy == head);
        Assert.Equal(entries, Contents(&map));
        Assert.Equal("", Contents(&copy));
        Module1.DestroyContainer(&copy);

        // Assigning over entries replaces them.
        Build(&copy, "1");
        Module1.AssignParameters(&copy, &map);
        Assert.Equal(entries, Contents(&copy));

        // A guard whose tree was handed on frees nothing; with the tree it destroys it. Both maps
        // hold the 200 KB value: destroying them returns both.
        long built = InUse();
        std.ParameterTreeGuard guard;
        *(void**)&guard = &map;
        *Link(&guard, 4) = null;
        Module1.DestroyTreeGuard(&guard);
        *Link(&guard, 4) = &map;
        Module1.DestroyTreeGuard(&guard);
        Module1.DestroyContainer(&copy);
        // Each 100000-character value is 200000 bytes of UTF-16, 400000 for both, which the range
        // brackets.
        Assert.InRange(built - InUse(), 300000, 500000);
    }

    [Fact]
    public void LowerBoundMatchesRealNodesNotAboveTheKey()
    {
        std.CStringKeyedMap tree;
        std.CStringKeyedNode* head = Module1.CreateHeadNode((std.CStringKeyedNodeAllocator*)&tree);
        // A single black node (colour byte 1, head byte 0) is at once root, minimum and maximum,
        // and every one of its links leads to the head.
        std.CStringKeyedNode* node = Module1.AllocateElements((std.CStringKeyedNodeAllocator*)&tree, 1);
        *(void**)&tree = head;
        *(int*)Link(&tree, 4) = 1;
        *Link(head, 0) = *Link(head, 4) = *Link(head, 8) = node;
        *Link(node, 0) = *Link(node, 4) = *Link(node, 8) = head;
        *(short*)Link(node, 12) = 1;
        string key = "k" + new string('y', 50000);
        fixed (char* p = key)
        {
            Module1.ConstructString((ATL.CStringT*)Link(node, 16), p);
        }

        // A search equal to the node's key, or ordering after it, matches; "k" is a proper prefix
        // of the key and orders before it, so it does not match; the head never matches.
        foreach (var (search, matches) in new[] { (key, true), ("l", true), ("k", false) })
        {
            ATL.CStringT text;
            fixed (char* p = search)
            {
                Module1.ConstructString(&text, p);
            }

            Assert.Equal(matches, Module1.LowerBoundMatches((std.kw*)&tree, node, &text));
            Assert.False(Module1.LowerBoundMatches((std.kw*)&tree, head, &text));
            Module1.DestroyString(&text);
        }

        long built = InUse();
        Module1.DestroyContainer(&tree); // frees the 100 KB key with its node
        // The key is 50001 characters, about 100 KB in UTF-16, so at least 80000 bytes must come
        // back.
        Assert.True(built - InUse() >= 80000);
    }

    [Fact]
    public void InsertNodeLinksBetweenNeighbours()
    {
        std.gi list;
        std.gt builder;
        std.go* head = Module1.AllocateElements((std.gq*)&list, 1);
        *Link(head, 0) = *Link(head, 4) = *(void**)&list = head;
        *(void**)&builder = &list;
        // The builder's first word is the list and its second is the node waiting to be linked;
        // InsertNode returns that node and clears the slot.
        var nodes = new IntPtr[2000];
        for (int i = 0; i < nodes.Length; i++)
        {
            // Two nodes after the head, then each one between the first and the one after it.
            std.go* node = Module1.AllocateElements((std.gq*)&list, 1);
            *Link(&builder, 4) = node;
            nodes[i] = (IntPtr)node;
            // Each node goes in before the given position: n0 and n1 go before the head, at the
            // end, then n2 to n1999 each go just before n1, giving head, n0, n2 … n1999, n1.
            Assert.True(Module1.InsertNode(&builder, i < 2 ? head : (std.go*)nodes[1]) == node && *Link(&builder, 4) == null);
        }

        *(int*)Link(&list, 4) = nodes.Length;
        void* first = (void*)nodes[0], second = (void*)nodes[1], last = (void*)nodes[1999];
        Assert.True(*Link(head, 0) == first && *Link(first, 0) == (void*)nodes[2] && *Link(last, 0) == second && *Link(second, 0) == head);
        Assert.True(*Link(head, 4) == second && *Link(second, 4) == last && *Link((void*)nodes[2], 4) == first && *Link(first, 4) == head);
        long built = InUse();
        Module1.DestroyContainer(&list);
        Assert.True(built - InUse() >= 2000 * 16);
    }
}
