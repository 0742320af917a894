/*
 * Tests error and success signals laid out by hand inside a zeroed 148-byte holder. It adds error
 * messages with parameter maps, clears them and destroys the holders. Map builds a one-entry map
 * with the module's head-node and node allocators, and the WideStringsTests helpers create and
 * read the strings. Heap use measured with TreesAndListsTests.InUse around each module call shows
 * the memory each step takes or returns. Each 100000-character string takes 200000 bytes, which
 * dwarfs the other allocations.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class SignalsTests
{
    // A parameter map of one entry, key=value, with the module's helpers.
    private static void Map(std.ParameterMap* map, string key, string value)
    {
        std.ParameterNode* head = Module1.CreateHeadNode((std.ParameterNodeAllocator*)map);
        // A node holds three links, a flag at +12, a 24-byte key string at +16 and a value at +40.
        std.ParameterNode* node = Module1.AllocateElements((std.ParameterNodeAllocator*)map, 1);
        *(void**)node = *(void**)((byte*)node + 4) = *(void**)((byte*)node + 8) = head;
        *(short*)((byte*)node + 12) = 1;
        WideStringsTests.Init((std.wstring*)((byte*)node + 16), key);
        WideStringsTests.Init((std.wstring*)((byte*)node + 40), value);
        *(void**)head = *(void**)((byte*)head + 4) = *(void**)((byte*)head + 8) = node;
        *(void**)map = head;
        *(int*)((byte*)map + 4) = 1;
    }

    [Fact]
    public void Signals()
    {
        // Messages and values of 200 KB: the heap figures, read around the module's calls alone, show
        // their memory taken and returned, give or take half of one.
        const int big = 100000;
        std.wstring* message = WideStringsTests.Make(new string('m', big));
        std.ParameterMap parameters;
        Map(&parameters, "track", new string('v', big));
        byte* holder = (byte*)Marshal.AllocHGlobal(148);
        // The holder starts zeroed, so every field the test does not set reads as empty.
        Module1.ConstructBytes((sbyte*)holder, 148U, null);
        UDEErrorSignal* error = (UDEErrorSignal*)(holder + 16);
        // The error signal sits at +16 of the holder and its signal part 24 bytes further on. The
        // area detail goes to +20 and the active flag to +104.
        UDESignal* signal = (UDESignal*)((byte*)error + 24);
        Module1.SetAreaDetail(signal, 5U);
        *((byte*)signal + 104) = 1;
        Assert.Equal(5, *(int*)((byte*)signal + 20));
        Assert.True(Module1.IsSignalActive(signal));
        Assert.False(Module1.HasErrorEntries(error));

        // Capacities 1, 2, 3, 4: each message past the first reallocates the entries.
        long before = TreesAndListsTests.InUse();
        for (int i = 0; i < 4; i++)
        {
            Module1.SetErrorMessage(error, message, &parameters);
        }

        // Each entry copies the 200000-byte message and the 200000-byte value, which is 4 * big.
        // Four entries come to 16 * big, and up to one more big allows for other allocation.
        Assert.InRange(TreesAndListsTests.InUse() - before, 16 * big, 17 * big);
        Assert.True(Module1.HasErrorEntries(error));
        byte* first = *(byte**)((byte*)error + 8);
        // Entries are 32 bytes each, a message string then a map head and a count, so four of them
        // end 128 bytes after begin.
        Assert.True(*(byte**)((byte*)error + 12) == first + 128);
        for (byte* entry = first; entry < first + 128; entry += 32)
        {
            Assert.Equal(big, WideStringsTests.Text((std.wstring*)entry).Length);
            // Follows the entry's map head at +24 to the node its link at +4 points to.
            byte* node = *(byte**)(*(byte**)(entry + 24) + 4);
            Assert.Equal((1, "track", big), (*(int*)(entry + 28), WideStringsTests.Text((std.wstring*)(node + 16)),
                WideStringsTests.Text((std.wstring*)(node + 40)).Length));
        }

        // Cleared: no entries, the block and its capacity kept, the messages' memory returned.
        before = TreesAndListsTests.InUse();
        Module1.ClearErrors(error);
        // Clearing frees the four entries' strings while begin and the capacity end at +16 stay as
        // they were.
        Assert.InRange(before - TreesAndListsTests.InUse(), 15 * big, 17 * big);
        Assert.False(Module1.HasErrorEntries(error));
        Assert.True(*(byte**)((byte*)error + 8) == first && *(byte**)((byte*)error + 16) == first + 128);

        Module1.SetErrorMessage(error, message, &parameters);
        before = TreesAndListsTests.InUse();
        Module1.DestroySignalHolder((std.ErrorSignalHolder*)holder);
        // Destroying the holder frees the one entry's 4 * big, give or take one big, and zeroes
        // begin and end.
        Assert.InRange(before - TreesAndListsTests.InUse(), 3 * big, 5 * big);
        Assert.False(Module1.IsSignalActive(signal));
        Assert.Equal(0L, *(long*)((byte*)error + 8));

        // A success signal: its parameters cleared, then torn down with a copy of the long value.
        UDESuccessSignal* success = (UDESuccessSignal*)(holder + 16);
        std.ParameterMap* own = (std.ParameterMap*)((byte*)success + 8);
        Map(own, "track", "7");
        // Clearing leaves the map head linked to itself and the count at 0.
        Module1.ClearParameters(success);
        byte* head = *(byte**)own;
        Assert.True(*(byte**)(head + 4) == head && *(int*)((byte*)own + 4) == 0);
        Module1.AssignParameters(own, &parameters);
        *((byte*)success + 16 + 104) = 1;
        before = TreesAndListsTests.InUse();
        Module1.DestroySignalHolder((std.SuccessSignalHolder*)holder);
        // Destroying the success holder frees the copied map with its 2 * big value, give or take
        // one big.
        Assert.InRange(before - TreesAndListsTests.InUse(), big, 3 * big);
        Assert.False(Module1.IsSignalActive((UDESignal*)((byte*)success + 16)));
        // The test's own map, message and holder are freed last, because the signals held only
        // copies of them.
        Module1.DestroyContainer(&parameters);
        WideStringsTests.Free(message);
        Marshal.FreeHGlobal((IntPtr)holder);
    }
}
