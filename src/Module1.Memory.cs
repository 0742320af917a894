using System;

internal unsafe partial class Module1
{
    internal static void ThrowCountTooLarge()
    {
        // A count too large for the allocator fails as the module's allocations do.
        throw new OutOfMemoryException();
    }

    internal static unsafe sbyte* ZeroBytes(sbyte* first, sbyte* last)
    {
        for (sbyte* current = first; current != last; current = current + 1)
        {
            *current = 0;
        }

        return last;
    }
}
