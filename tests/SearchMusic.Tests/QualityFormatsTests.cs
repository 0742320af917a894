/*
 * Tests appending shared format pointers to a format vector and releasing them, both through the
 * vector and through an in-place block. Formats builds 8-byte shared pointers, each holding its
 * object at +0 and a count block at +4 with one use. Uses reads the use count at +4 of that block.
 * Each append adds a use, and DestroyContainer or releasing the owning block removes it.
 */
using Xunit;

public unsafe class QualityFormatsTests
{
    // Shared format pointers of one use each, on count blocks of the module's own table.
    private static long[] Formats(int count)
    {
        var formats = new long[count];
        for (int i = 0; i < count; i++)
        {
            void* format = Module1.@new(4);
            fixed (long* pointer = &formats[i])
            {
                *(void**)pointer = format;
                *(byte**)((byte*)pointer + 4) = SharedPointersTests.Block(Module1.moTable, format, 1);
            }
        }

        return formats;
    }

    /// <summary>
    /// Follows the block pointer at +4 of the shared pointer to the int at +4 of the block.
    /// </summary>
    private static int Uses(long format) => *(int*)(*(byte**)((byte*)&format + 4) + 4);

    [Fact]
    public void QualityFormats()
    {
        long[] formats = Formats(6);
        long* vector = stackalloc long[2];
        vector[0] = vector[1] = 0;
        // Capacities 1, 2, 3, 4, 6: the fifth append reallocates, the sixth finds room.
        for (int i = 0; i < 6; i++)
        {
            fixed (long* format = &formats[i])
            {
                // The append returns the stored element, and both 4-byte halves must match the
                // source.
                long* added = (long*)Module1.AppendQualityFormat((std.QualityFormatVector*)vector, (boost.QualityFormatPointer*)format);
                Assert.Equal(*format, *added);
            }
        }

        long* first = *(long**)vector;
        Assert.True(*(long**)((byte*)vector + 4) == first + 6);
        // After growing from 4 to 6, both the end and the capacity end lie six elements past
        // begin.
        Assert.True(*(long**)((byte*)vector + 8) == first + 6);
        for (int i = 0; i < 6; i++)
        {
            Assert.Equal(formats[i], first[i]);
            // Each format has two uses: the test's and the vector's copy.
            Assert.Equal(2, Uses(formats[i]));
        }

        Module1.DestroyContainer((std.QualityFormatVector*)vector);
        // Destroying the vector clears its begin and drops each copy's use.
        Assert.Equal(0L, vector[0]);
        for (int i = 0; i < 6; i++)
        {
            Assert.Equal(1, Uses(formats[i]));
            fixed (long* format = &formats[i])
            {
                // This releases the last use, which frees the format and its block.
                Module1.ReleaseSharedPointer((boost.QualityFormatPointer*)format);
            }
        }
    }

    [Fact]
    public void InPlaceFormatReleasesItsFormatsOnce()
    {
        long[] formats = Formats(2);
        // An in-place block (ii): 16 bytes of counts, then the built flag, the object, and at +12 of the
        // storage the object's vector of formats.
        byte* block = (byte*)Module1.@new(40);
        *(void***)block = Module1.iiTable;
        *(int*)(block + 4) = 1;
        *(int*)(block + 8) = 1;
        *(int*)(block + 16) = 1;
        // The vector sits 12 bytes into the storage, which starts at +16 of the block.
        std.QualityFormatVector* vector = (std.QualityFormatVector*)(block + 28);
        *(long*)vector = *(int*)((byte*)vector + 8) = 0;
        fixed (long* format = formats)
        {
            Module1.AppendQualityFormat(vector, (boost.QualityFormatPointer*)format);
            Module1.AppendQualityFormat(vector, (boost.QualityFormatPointer*)(format + 1));
        }

        // The object half stays null, and only the block at +4 matters for the release.
        long pointer = 0;
        *(byte**)((byte*)&pointer + 4) = block;
        // Releasing the block's only use destroys the object's vector once, so each format drops
        // from 2 uses to 1.
        Module1.ReleaseSharedPointer((boost.QualityFormatPointer*)&pointer);
        Assert.Equal((1, 1), (Uses(formats[0]), Uses(formats[1])));
        fixed (long* format = formats)
        {
            Module1.ReleaseSharedPointer((boost.QualityFormatPointer*)format);
            Module1.ReleaseSharedPointer((boost.QualityFormatPointer*)(format + 1));
        }
    }
}
