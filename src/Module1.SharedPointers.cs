using System;
using System.Runtime.InteropServices;
using System.Threading;

internal unsafe partial class Module1
{
    internal static unsafe void aur(int block) => throw new NotImplementedException();

    internal static unsafe void axc(int block)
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

    internal static unsafe void bjo(boost.gg* self, boost.gg* other)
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
            axc(old);
        }
    }

    internal static unsafe void bar(boost.detail.ib* self) => throw new NotImplementedException();

    internal static unsafe boost.ge* aza(std.gl* self, boost.ge* format) => throw new NotImplementedException();

    internal static unsafe boost.ge* azk(std.gl* self, boost.ge* where, boost.ge* format) => throw new NotImplementedException();

    internal static unsafe void azd(std.gl* self) => throw new NotImplementedException();
}
