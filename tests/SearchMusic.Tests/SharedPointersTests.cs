using Xunit;

public unsafe class SharedPointersTests
{
    // A count block of the module's own kind: table, uses, weaks (one for all uses), then the object.
    internal static byte* Block(void** table, void* target, int uses)
    {
        byte* block = (byte*)Module1.@new(16);
        *(void***)block = table;
        *(int*)(block + 4) = uses;
        *(int*)(block + 8) = 1;
        *(void**)(block + 12) = target;
        return block;
    }

    // A shared pointer to a new converter, alone on a block of the module's converter table.
    internal static long Pointer()
    {
        long pointer = 0;
        void* converter = Module1.@new(4);
        *(void**)&pointer = converter;
        *(byte**)((byte*)&pointer + 4) = Block(Module1.moTable, converter, 1);
        return pointer;
    }

    [Fact]
    public void SharedPointers()
    {
        long first = Pointer(), second = 0;
        void* converter = *(void**)&first;
        byte* block = *(byte**)((byte*)&first + 4);
        Module1.AssignSharedPointer((boost.gg*)&second, (boost.gg*)&first);
        Assert.Equal(first, second);
        Assert.Equal(2, *(int*)(block + 4));
        void** table = *(void***)block;
        Assert.True(((delegate*<void*, type_info*, void*>)table[3])(block, null) == null);
        Assert.True(((delegate*<void*, type_info*, void*>)table[4])(block, null) == null);
        Assert.True(((delegate*<void*, void*>)table[5])(block) == null);
        Module1.ReleaseSharedPointer((boost.gg*)&second);
        Assert.Equal(1, *(int*)(block + 4));
        Assert.True(*(void**)(block + 12) == converter);

        // At the last use DisposeConverter frees the converter and the block frees itself. The C heap
        // hands the place freed last of a size out first once its cache for that size has room: a
        // release compiles the path first, and eight places of each size held make that room.
        second = Pointer();
        Module1.ReleaseSharedPointer((boost.gg*)&second);
        void** held = stackalloc void*[16];
        for (int i = 0; i < 16; i++)
        {
            held[i] = Module1.@new(i < 8 ? 4U : 16U);
        }

        Module1.ReleaseSharedPointer((boost.gg*)&first);
        void* nextBlock = Module1.@new(16);
        void* nextConverter = Module1.@new(4);
        for (int i = 0; i < 16; i++)
        {
            Module1.delete(held[i], 0U);
        }

        Module1.delete(nextBlock, 16U);
        Module1.delete(nextConverter, 4U);
        Assert.True(nextBlock == block);
        Assert.True(nextConverter == converter);
    }

    private static int calls;

    private static void Destroy(void* block) => calls = calls * 10 + 1;

    private static void Delete(void* block) => calls = calls * 10 + 2;

    [Fact]
    public void StdCountDestroysAtLastUseAndDeletesAtLastWeak()
    {
        void** table = stackalloc void*[2];
        table[0] = (delegate*<void*, void>)&Destroy;
        table[1] = (delegate*<void*, void>)&Delete;
        long pointer = 0;
        byte* block = Block(table, null, 2);
        *(byte**)((byte*)&pointer + 4) = block;
        calls = 0;
        Module1.ReleaseSharedReference((std.bu*)&pointer);
        Assert.Equal((1, 0), (*(int*)(block + 4), calls));
        Module1.ReleaseSharedReference((std.bt*)&pointer);
        Assert.Equal(12, calls);

        // A weak reference left keeps the block after its object is destroyed.
        *(int*)(block + 4) = 1;
        *(int*)(block + 8) = 2;
        calls = 0;
        Module1.ReleaseSharedReference((std.bs*)&pointer);
        Assert.Equal((1, 1), (*(int*)(block + 8), calls));
        Module1.delete(block, 16U);
    }
}
