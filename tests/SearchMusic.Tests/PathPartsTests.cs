/*
 * Tests splitting Windows paths into the end of the root name and the start of the file name. Each
 * path is given as a range of characters in a pinned string. Parts turns the returned pointers
 * into offsets, and the drive-letter check is tried on two-character ranges.
 */
using System;
using Xunit;

public unsafe class PathPartsTests
{
    // Returns the root-name end and the file-name start of the path as offsets into it.
    private static (int root, int file) Parts(string path)
    {
        fixed (char* first = path)
        {
            char* last = first + path.Length;
            return ((int)(Module1.FindRootNameEnd(first, last) - first), (int)(Module1.FindFilenameStart(first, last) - first));
        }
    }

    [Fact]
    public void PathParts()
    {
        // The pointer casts in these tests assume a 32-bit process.
        Assert.Equal(4, IntPtr.Size);
        Assert.Equal((2, 9), Parts(@"C:\Music\song.mp3"));
        // The root name of a UNC path runs through the server name: "\\server" ends at 8.
        Assert.Equal((8, 15), Parts(@"\\server\share\a.mp3"));
        Assert.Equal((3, 7), Parts(@"\\?\C:\x.flac"));
        Assert.Equal((2, 3), Parts(@"d:\"));
        // A path with no separator has an empty root, and its file name starts at 0.
        Assert.Equal((0, 0), Parts("track.ogg"));
        Assert.Equal((0, 0), Parts(""));
    }

    [Fact]
    public void DriveLetterNeedsLetterAndColon()
    {
        fixed (char* text = "a:1:@:")
        {
            Assert.True(Module1.HasDriveLetterPrefix(text, text + 2));
            // A digit before the colon is not a drive letter, and neither is '@' in the next
            // check.
            Assert.False(Module1.HasDriveLetterPrefix(text + 2, text + 4));
            Assert.False(Module1.HasDriveLetterPrefix(text + 4, text + 6));
            // A single character is too short to hold a drive letter and its colon.
            Assert.False(Module1.HasDriveLetterPrefix(text, text + 1));
        }
    }
}
