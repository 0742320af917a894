using System;
using System.Runtime.InteropServices;
using System.Threading;

internal unsafe partial class Module1
{
    // The count blocks' method tables, static data of the module: a block's first word points at its
    // table. Slots: 1 dispose (the object), 2 destroy (the block), 3 get_deleter, 4 get_local_deleter,
    // 5 get_untyped_deleter; slot 0, the destructor, is called by none of the module's members.
    internal static readonly void** moTable = CountTable((delegate*<boost.detail.mo*, void>)&DisposeConverter,
        (delegate*<boost.detail.mo*, void>)&DestroyCountBlock, (delegate*<boost.detail.mo*, type_info*, void*>)&GetDeleter,
        (delegate*<boost.detail.mo*, type_info*, void*>)&GetLocalDeleter, (delegate*<boost.detail.mo*, void*>)&GetUntypedDeleter);

    internal static readonly void** mpTable = CountTable((delegate*<boost.detail.mp*, void>)&DisposeConverter,
        (delegate*<boost.detail.mo*, void>)&DestroyCountBlock, (delegate*<boost.detail.mp*, type_info*, void*>)&GetDeleter,
        (delegate*<boost.detail.mp*, type_info*, void*>)&GetLocalDeleter, (delegate*<boost.detail.mp*, void*>)&GetUntypedDeleter);

    // The in-place blocks hold their object at +16; the untyped deleter lookup gives that storage.
    internal static readonly void** ihTable = CountTable((delegate*<boost.detail.ih*, void>)&DestroyStorage,
        (delegate*<boost.detail.ih*, void>)&DestroyCountBlock, null, null, (delegate*<boost.detail.ih*, void*>)&GetStorage);

    internal static readonly void** iiTable = CountTable((delegate*<boost.detail.ii*, void>)&DestroyStorage,
        (delegate*<boost.detail.ii*, void>)&DestroyCountBlock, null, null, (delegate*<boost.detail.ii*, void*>)&GetStorage);

    internal static readonly void** klTable = CountTable((delegate*<boost.detail.kl*, void>)&DestroyStorage,
        (delegate*<boost.detail.ih*, void>)&DestroyCountBlock, null, null, (delegate*<boost.detail.kl*, void*>)&GetStorage);

    private static unsafe void** CountTable(void* dispose, void* destroy, void* deleter, void* localDeleter, void* untypedDeleter)
    {
        void** table = (void**)Marshal.AllocHGlobal(24).ToPointer();
        table[0] = null;
        table[1] = dispose;
        table[2] = destroy;
        table[3] = deleter;
        table[4] = localDeleter;
        table[5] = untypedDeleter;
        return table;
    }

    // destroy frees the block itself: 16 bytes (table, uses, weaks, pointer) for a block that points at
    // its object, 16 more than the stored object for an in-place block (kl's is the size of ih's).
    internal static unsafe void DestroyCountBlock(boost.detail.mo* self)
    {
        delete(self, 16U);
    }

    internal static unsafe void DestroyCountBlock(boost.detail.ih* self)
    {
        delete(self, 24U);
    }

    internal static unsafe void DestroyCountBlock(boost.detail.ii* self)
    {
        delete(self, 40U);
    }

    internal static unsafe void DisposeConverter(boost.detail.mp* self)
    {
        DeleteConverter(*(INativeToManagedConverter**)((byte*)self + 12));
    }

    internal static unsafe void ReleaseStdCount(int block)
    {
        // The std block's table: slot 0 destroys the object, slot 1 deletes the block.
        void** table = *(void***)block;
        if (Interlocked.Decrement(ref *(int*)((byte*)block + 4)) == 0)
        {
            ((delegate*<void*, void>)table[0])((void*)block);
            if (Interlocked.Decrement(ref *(int*)((byte*)block + 8)) == 0)
            {
                ((delegate*<void*, void>)table[1])((void*)block);
            }
        }
    }

    internal static unsafe void ReleaseBoostCount(int block)
    {
        // The block's first word is its method table: slot 1 disposes the object, slot 2 frees the block.
        void** table = *(void***)block;
        if (Interlocked.Decrement(ref *(int*)((byte*)block + 4)) == 0)
        {
            ((delegate*<void*, void>)table[1])((void*)block);
            if (Interlocked.Decrement(ref *(int*)((byte*)block + 8)) == 0)
            {
                ((delegate*<void*, void>)table[2])((void*)block);
            }
        }
    }

    internal static unsafe void AssignSharedPointer(boost.gg* self, boost.gg* other)
    {
        int block = *(int*)((byte*)other + 4);
        if (block != 0)
        {
            Interlocked.Increment(ref *(int*)((byte*)block + 4));
        }

        // The old block is released only after the copy, so assigning a pointer to itself keeps its object.
        int old = *(int*)((byte*)self + 4);
        *(int*)self = *(int*)other;
        *(int*)((byte*)self + 4) = block;
        if (old != 0)
        {
            ReleaseBoostCount(old);
        }
    }

    internal static unsafe void DestroyStoredObject(boost.detail.ib* self)
    {
        // The 4-byte object at +4 holds no memory the module knows of; it is destroyed by clearing the
        // flag that marks it built.
        if (*(byte*)self != 0)
        {
            *(sbyte*)self = 0;
        }
    }

    internal static unsafe boost.QualityFormatPointer* AppendQualityFormatWithCapacity(std.QualityFormatVector* self, boost.QualityFormatPointer* format)
    {
        boost.QualityFormatPointer* last = *(boost.QualityFormatPointer**)((byte*)self + 4);
        // An empty pointer assigned the format: both words copied and one use added.
        *(long*)last = 0L;
        AssignSharedPointer((boost.gg*)last, (boost.gg*)format);
        *(boost.QualityFormatPointer**)((byte*)self + 4) = (boost.QualityFormatPointer*)((byte*)last + 8);
        return last;
    }

    internal static unsafe boost.QualityFormatPointer* AppendQualityFormatReallocating(std.QualityFormatVector* self, boost.QualityFormatPointer* where, boost.QualityFormatPointer* format)
    {
        byte* first = *(byte**)self;
        byte* last = *(byte**)((byte*)self + 4);
        uint size = (uint)(last - first) / 8U;
        uint capacity = (uint)(*(byte**)((byte*)self + 8) - first) / 8U;
        // The capacity grows by half, and at least to hold the new pointer.
        uint newCapacity = capacity + capacity / 2U;
        if (newCapacity < size + 1U)
        {
            newCapacity = size + 1U;
        }

        byte* block = (byte*)AllocateElements((std.QualityFormatAllocator*)self, newCapacity);
        uint before = (uint)((byte*)where - first);
        boost.QualityFormatPointer* copy = (boost.QualityFormatPointer*)(block + before);
        *(long*)copy = 0L;
        AssignSharedPointer((boost.gg*)copy, (boost.gg*)format);
        // Moved pointers keep their uses: they are copied bytewise and the old block is freed alone.
        Buffer.MemoryCopy(first, block, before, before);
        Buffer.MemoryCopy(first + before, block + before + 8, last - first - before, last - first - before);
        if (first != null)
        {
            FreeElements(first, capacity * 8U);
        }

        *(byte**)self = block;
        *(byte**)((byte*)self + 4) = block + (size + 1U) * 8U;
        *(byte**)((byte*)self + 8) = block + newCapacity * 8U;
        return copy;
    }

    internal static unsafe void DestroyQualityFormats(std.QualityFormatVector* self)
    {
        void* first = *(void**)self;
        if (first != null)
        {
            DestroyRange(self, (boost.QualityFormatPointer*)first, *(boost.QualityFormatPointer**)((byte*)self + 4));
            FreeElements(first, (uint)(*(byte**)((byte*)self + 8) - (byte*)first));
            *(int*)self = 0;
            *(int*)((byte*)self + 4) = 0;
            *(int*)((byte*)self + 8) = 0;
        }
    }
}
