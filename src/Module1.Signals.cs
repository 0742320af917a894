using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    internal static unsafe void DestroyErrorEntry(std.br* entry, uint flags)
    {
        DestroyContainer((std.bp*)((byte*)entry + 24));
        ReleaseString((std.bj*)entry);
        if ((flags & 1U) != 0U)
        {
            delete(entry, 32U);
        }
    }

    // Builds an entry at the given place: an empty inline message (capacity 7) and an empty map, then
    // copies of the message and the parameters into them.
    private static unsafe void ConstructErrorEntry(std.br* entry, std.bj* message, std.bp* parameters)
    {
        *(short*)entry = 0;
        *(int*)((byte*)entry + 16) = 0;
        *(int*)((byte*)entry + 20) = 7;
        AssignString((std.bj*)entry, message, default(std.av));
        std.bp* copy = (std.bp*)((byte*)entry + 24);
        *(std.ci**)copy = CreateHeadNode((std.co*)copy);
        *(int*)((byte*)copy + 4) = 0;
        AssignParameters(copy, parameters);
    }

    internal static unsafe std.br* AppendErrorEntryWithCapacity(std.bq* self, std.bj* message, std.bp* parameters)
    {
        std.br* entry = *(std.br**)((byte*)self + 4);
        ConstructErrorEntry(entry, message, parameters);
        *(std.br**)((byte*)self + 4) = (std.br*)((byte*)entry + 32);
        return entry;
    }

    internal static unsafe std.br* AppendErrorEntryReallocating(std.bq* self, std.br* where, std.bj* message, std.bp* parameters)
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

        byte* block = (byte*)AllocateElements((std.ce*)self, newCapacity);
        uint before = (uint)((byte*)where - first);
        std.br* entry = (std.br*)(block + before);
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

    internal static unsafe void ConstructErrorEntryCopy(int address, std.br* entry)
    {
        ConstructErrorEntry((std.br*)address, (std.bj*)entry, (std.bp*)((byte*)entry + 24));
    }

    internal static unsafe void DestroyErrorEntries(std.bq* self)
    {
        void* first = *(void**)self;
        if (first != null)
        {
            DestroyRange(self, (std.br*)first, *(std.br**)((byte*)self + 4));
            FreeElements(first, (uint)(*(byte**)((byte*)self + 8) - (byte*)first));
            *(int*)self = 0;
            *(int*)((byte*)self + 4) = 0;
            *(int*)((byte*)self + 8) = 0;
        }
    }

    internal static unsafe void RecordErrorMessage(UDEErrorSignal* self, std.bj* message, std.bp* parameters)
    {
        AppendErrorEntry((std.bq*)((byte*)self + 8), message, parameters);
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
