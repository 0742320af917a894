/*
 * Tests the module's allocators. Element counts become byte sizes, blocks of 4096 bytes or more
 * are aligned to 32, and counts whose byte size would overflow 32 bits throw OutOfMemoryException.
 * Free undoes each allocation: for a large block, AdjustAlignedPointer first rewrites the pointer
 * and size to the raw block, which is checked with malloc_usable_size before delete.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class MemoryBlocksTests
{
    [DllImport("libc")]
    private static extern uint malloc_usable_size(void* block);

    // Every AllocateElements overload with its element size.
    private static readonly (Func<uint, IntPtr> allocate, uint size)[] Allocators =
    {
        (n => (IntPtr)Module1.AllocateElements((std.cu*)null, n), 48), (n => (IntPtr)Module1.AllocateElements((std.WideStringKeyedNodeAllocator*)null, n), 44),
        (n => (IntPtr)Module1.AllocateElements((std.ErrorEntryAllocator*)null, n), 32), (n => (IntPtr)Module1.AllocateElements((std.ParameterNodeAllocator*)null, n), 64),
        (n => (IntPtr)Module1.AllocateElements((std.WideCharAllocator*)null, n), 2), (n => (IntPtr)Module1.AllocateElements((std.gq*)null, n), 16),
        (n => (IntPtr)Module1.AllocateElements((std.QualityFormatAllocator*)null, n), 8), (n => (IntPtr)Module1.AllocateElements((std.jp*)null, n), 16),
        (n => (IntPtr)Module1.AllocateElements((std.jq*)null, n), 16), (n => (IntPtr)Module1.AllocateElements((std.jr*)null, n), 16),
        (n => (IntPtr)Module1.AllocateElements((std.jw*)null, n), 32), (n => (IntPtr)Module1.AllocateElements((std.jx*)null, n), 24),
        (n => (IntPtr)Module1.AllocateElements((std.ho*)null, n), 12), (n => (IntPtr)Module1.AllocateElements((std.CStringKeyedNodeAllocator*)null, n), 28),
        (n => (IntPtr)Module1.AllocateElements((std.mm*)null, n), 16),
    };

    // Frees a block the way it was taken, returning the raw block and its byte count.
    private static (uint raw, uint bytes) Free(void* block, uint bytes)
    {
        // Only blocks of 4096 bytes or more were aligned and enlarged, so only they need
        // adjusting.
        if (bytes >= 4096U)
        {
            Module1.AdjustAlignedPointer(&block, &bytes);
        }

        Assert.True(malloc_usable_size(block) >= bytes);
        Module1.delete(block, bytes);
        return ((uint)block, bytes);
    }

    [Fact]
    public void MemoryBlocks()
    {
        byte* buffer = stackalloc byte[12];
        // The vector takes 5000 bytes. Its begin and end are equal because nothing has been
        // constructed yet, and its capacity end lies 5000 bytes on.
        Module1.AllocateByteBuffer((std.ByteVector*)buffer, 5000U);
        byte* first = *(byte**)buffer;
        Assert.True(*(byte**)(buffer + 4) == first && *(byte**)(buffer + 8) == first + 5000);
        Assert.Equal(0U, (uint)first % 32U);
        for (int i = 0; i < 5000; i++)
        {
            // The buffer is filled with a non-zero value first, so the zeroing by ConstructBytes
            // can be seen.
            first[i] = 0xAB;
        }

        Assert.True(Module1.ConstructBytes((sbyte*)first, 5000U, null) == (sbyte*)first + 5000);
        for (int i = 0; i < 5000; i++)
        {
            Assert.Equal(0, first[i]);
        }

        (uint raw, uint bytes) = Free(first, 5000U);
        // The aligned allocation asked for 35 extra bytes, up to 31 for alignment and 4 for the
        // stored raw pointer: 5000 + 35 = 5035.
        Assert.Equal(5035U, bytes);
        Assert.InRange((uint)first - raw, 4U, 35U);

        // 2^31 characters of 2 bytes each come to 2^32 bytes, which wraps a 32-bit size.
        Assert.Throws<OutOfMemoryException>(() => (IntPtr)Module1.AllocateElements((std.WideCharAllocator*)null, 2147483648U));
        Module1.AllocateByteBuffer((std.ByteVector*)buffer, 0U);
        // A zero size allocates nothing and leaves the pointers null.
        Assert.True(*(byte**)buffer == null && *(byte**)(buffer + 8) == null);
    }

    [Fact]
    public void EveryAllocatorSizesAlignsAndLimitsItsBlocks()
    {
        foreach (var (allocate, size) in Allocators)
        {
            Assert.Equal(IntPtr.Zero, allocate(0U));
            void* small = (void*)allocate(3U);
            Free(small, 3U * size);
            // One more than 4096 / size elements always reaches the aligned path. For a 48-byte
            // element, 86 * 48 = 4128.
            uint count = 4096U / size + 1U;
            void* large = (void*)allocate(count);
            Assert.Equal(0U, (uint)large % 32U);
            Free(large, count * size);
            // One past the largest count would wrap to a small block.
            Assert.Throws<OutOfMemoryException>(() => allocate(uint.MaxValue / size + 1U));
        }

        // Adding the 35-byte overhead to uint.MaxValue - 20 would wrap, so the request must fail.
        Assert.Throws<OutOfMemoryException>(() => (IntPtr)Module1.AllocateAligned(uint.MaxValue - 20U));
    }
}
