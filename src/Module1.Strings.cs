using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    internal static unsafe int CompareCharacters(char* left, uint leftSize, char* right, uint rightSize)
    {
        uint common = leftSize < rightSize ? leftSize : rightSize;
        for (uint i = 0U; i < common; i++)
        {
            if (left[i] != right[i])
            {
                return left[i] < right[i] ? -1 : 1;
            }
        }

        // Equal up to the common length: the shorter string orders first.
        if (leftSize < rightSize)
        {
            return -1;
        }

        return leftSize > rightSize ? 1 : 0;
    }

    internal static unsafe void AssignCharacters(std.wstring* self, char* data, uint size)
    {
        uint capacity = *(uint*)((byte*)self + 20);
        char* buffer = (char*)self;
        if (size > capacity)
        {
            // The new capacity is the size with its low three bits set, or half as much again as
            // the old one when that is more. The characters are copied before the old buffer is
            // freed, since they may come from it.
            uint newCapacity = size | 7U;
            if (newCapacity < capacity + capacity / 2U)
            {
                newCapacity = capacity + capacity / 2U;
            }

            buffer = AllocateElements((std.WideCharAllocator*)self, newCapacity + 1U);
            memmove(buffer, data, size * 2U);
            ReleaseString(self);
            *(char**)self = buffer;
            *(uint*)((byte*)self + 20) = newCapacity;
        }
        else
        {
            if (8U <= capacity)
            {
                buffer = *(char**)self;
            }

            memmove(buffer, data, size * 2U);
        }

        *(uint*)((byte*)self + 16) = size;
        buffer[size] = '\0';
    }

    /// <summary>
    /// Frees the heap buffer of a wide string (capacity 8 or more) as AllocateElements(std.WideCharAllocator*) took
    /// it, and leaves the string empty and inline.
    /// </summary>
    internal static unsafe void ReleaseString(std.wstring* self)
    {
        uint capacity = *(uint*)((byte*)self + 20);
        if (8U <= capacity)
        {
            FreeElements(*(void**)self, (capacity + 1U) * 2U);
        }

        *(uint*)((byte*)self + 16) = 0U;
        *(uint*)((byte*)self + 20) = 7U;
        *(char*)self = '\0';
    }
}
