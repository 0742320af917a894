using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    internal static unsafe void DestroyErrorEntry(std.ErrorEntry* entry, uint flags)
    {
        DestroyContainer((std.ParameterMap*)((byte*)entry + 24));
        ReleaseString((std.wstring*)entry);
        if ((flags & 1U) != 0U)
        {
            delete(entry, 32U);
        }
    }

    // Builds an entry at the given place: an empty inline message (capacity 7) and an empty map, then
    // copies of the message and the parameters into them.
    private static unsafe void ConstructErrorEntry(std.ErrorEntry* entry, std.wstring* message, std.ParameterMap* parameters)
    {
        *(short*)entry = 0;
        *(int*)((byte*)entry + 16) = 0;
        *(int*)((byte*)entry + 20) = 7;
        AssignString((std.wstring*)entry, message, default(std.av));
        std.ParameterMap* copy = (std.ParameterMap*)((byte*)entry + 24);
        *(std.ParameterNode**)copy = CreateHeadNode((std.ParameterNodeAllocator*)copy);
        *(int*)((byte*)copy + 4) = 0;
        AssignParameters(copy, parameters);
    }

    internal static unsafe std.ErrorEntry* AppendErrorEntryWithCapacity(std.ErrorEntryVector* self, std.wstring* message, std.ParameterMap* parameters)
    {
        std.ErrorEntry* entry = *(std.ErrorEntry**)((byte*)self + 4);
        ConstructErrorEntry(entry, message, parameters);
        *(std.ErrorEntry**)((byte*)self + 4) = (std.ErrorEntry*)((byte*)entry + 32);
        return entry;
    }

    internal static unsafe std.ErrorEntry* AppendErrorEntryReallocating(std.ErrorEntryVector* self, std.ErrorEntry* where, std.wstring* message, std.ParameterMap* parameters)
    {
        byte* first = *(byte**)self;
        byte* last = *(byte**)((byte*)self + 4);
        uint size = (uint)(last - first) / 32U;
        uint capacity = (uint)(*(byte**)((byte*)self + 8) - first) / 32U;
        // The capacity grows by half, and at least to hold the new entry.
        uint newCapacity = capacity + capacity / 2U;
        if (newCapacity < size + 1U)
        {
            newCapacity = size + 1U;
        }

        byte* block = (byte*)AllocateElements((std.ErrorEntryAllocator*)self, newCapacity);
        uint before = (uint)((byte*)where - first);
        std.ErrorEntry* entry = (std.ErrorEntry*)(block + before);
        ConstructErrorEntry(entry, message, parameters);
        // The entries hold no pointer into themselves, so they move bytewise; the old block is then
        // freed without destroying them.
        Buffer.MemoryCopy(first, block, before, before);
        Buffer.MemoryCopy(first + before, block + before + 32, last - first - before, last - first - before);
        if (first != null)
        {
            FreeElements(first, capacity * 32U);
        }

        *(byte**)self = block;
        *(byte**)((byte*)self + 4) = block + (size + 1U) * 32U;
        *(byte**)((byte*)self + 8) = block + newCapacity * 32U;
        return entry;
    }

    internal static unsafe void ConstructErrorEntryCopy(int address, std.ErrorEntry* entry)
    {
        ConstructErrorEntry((std.ErrorEntry*)address, (std.wstring*)entry, (std.ParameterMap*)((byte*)entry + 24));
    }

    internal static unsafe void DestroyErrorEntries(std.ErrorEntryVector* self)
    {
        void* first = *(void**)self;
        if (first != null)
        {
            DestroyRange(self, (std.ErrorEntry*)first, *(std.ErrorEntry**)((byte*)self + 4));
            FreeElements(first, (uint)(*(byte**)((byte*)self + 8) - (byte*)first));
            *(int*)self = 0;
            *(int*)((byte*)self + 4) = 0;
            *(int*)((byte*)self + 8) = 0;
        }
    }

    internal static unsafe void RecordErrorMessage(UDEErrorSignal* self, std.wstring* message, std.ParameterMap* parameters)
    {
        AppendErrorEntry((std.ErrorEntryVector*)((byte*)self + 8), message, parameters);
    }

    internal static unsafe void DestroySignal(UDESignal* self)
    {
        ResetSignalActive(self);
    }

    internal static unsafe void DestroySignalFactory(UDESignalFactory* self)
    {
        // The module knows no field of the factory, so there is nothing of it to release here.
    }
}
