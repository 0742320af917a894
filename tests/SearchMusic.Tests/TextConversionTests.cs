/*
 * Runs the module's wide-to-multibyte conversion into a caller-owned buffer and reads the result
 * through the buffer's first word. That word points either at inline bytes starting at offset 4 or
 * at a heap block. Each test points the word at the inline bytes first, then compares where it
 * points after each conversion to see when the module switches storage.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class TextConversionTests
{
    // Converts into the buffer, whose pointer starts at its inline bytes as the ATL constructor sets it.
    private static byte[] Convert(ATL.CW2AEX* buffer, string text, uint codePage = 65001U)
    {
        fixed (char* source = text)
        {
            Module1.ConvertWideToMultiByte(buffer, source, codePage);
        }

        // The text is read through the first word, so the same helper works whether the bytes
        // stayed inline or moved to the heap; the copy stops at the first zero byte, so the
        // terminator is never returned.
        byte* bytes = *(byte**)buffer;
        int length = 0;
        while (bytes[length] != 0)
        {
            length++;
        }

        byte[] copy = new byte[length];
        Marshal.Copy((IntPtr)bytes, copy, 0, length);
        return copy;
    }

    private static bool Inline(ATL.CW2AEX* buffer) => *(byte**)buffer == (byte*)buffer + 4;

    [Fact]
    public void TextConversion()
    {
        ATL.CW2AEX buffer;
        *(byte**)&buffer = (byte*)&buffer + 4;
        // Code page 65001 is UTF-8: the four characters take one, two, three and four bytes, ten
        // in all, and the last comes from a surrogate pair in the C# string.
        Assert.Equal(new byte[] { 0x4E, 0xC3, 0xA9, 0xE2, 0x82, 0xAC, 0xF0, 0x9F, 0x8E, 0xB5 }, Convert(&buffer, "N\u00E9\u20AC\U0001F3B5"));
        Assert.True(Inline(&buffer));
        Module1.FreeConversionBuffer(&buffer);
        // Code page 1252 has its own bytes for the euro and the quote; a character it lacks becomes '?'.
        Assert.Equal(new byte[] { 0x4E, 0xE9, 0x80, 0x92, 0x3F }, Convert(&buffer, "N\u00E9\u20AC\u2019\u4E2D", 1252U));

        // 31 bytes plus the terminator stay inline and 32 do not, so the inline area holds 32
        // bytes.
        string track = new string('a', 31);
        Assert.Equal(track, System.Text.Encoding.ASCII.GetString(Convert(&buffer, track)));
        Assert.True(Inline(&buffer));
        string album = new string('b', 32);
        Assert.Equal(album, System.Text.Encoding.ASCII.GetString(Convert(&buffer, album)));
        Assert.False(Inline(&buffer));
        Module1.FreeConversionBuffer(&buffer);

        Module1.ConvertWideToMultiByte(&buffer, null, 65001U);
        Assert.True(*(byte**)&buffer == null);
    }

    [Fact]
    public void BufferMovesBetweenInlineAndHeap()
    {
        ATL.CW2AEX buffer;
        *(byte**)&buffer = (byte*)&buffer + 4;
        Assert.Equal(40, Convert(&buffer, new string('c', 40)).Length);
        // A longer text grows the heap buffer, a short one goes back inline.
        Assert.Equal(new string('d', 300), System.Text.Encoding.ASCII.GetString(Convert(&buffer, new string('d', 300))));
        Assert.False(Inline(&buffer));
        Assert.Equal(new byte[] { 0x65 }, Convert(&buffer, "e"));
        Assert.True(Inline(&buffer));
        Module1.FreeConversionBuffer(&buffer);
    }

    [Fact]
    public void HeapBufferArgumentsAreChecked()
    {
        sbyte* inline = stackalloc sbyte[128];
        IntPtr* slot = stackalloc IntPtr[1];
        sbyte** pointer = (sbyte**)slot;
        *pointer = inline;
        // Each call has one bad argument: no pointer slot, a negative size, or no inline buffer.
        foreach (Action allocate in new Action[]
        {
            () => Module1.AllocateHeapBuffer(null, 1, inline, 128),
            () => Module1.AllocateHeapBuffer(pointer, -1, inline, 128),
            () => Module1.AllocateHeapBuffer(pointer, 1, null, 128),
        })
        {
            Assert.Contains("COleException 0x80070057", Assert.Throws<SEHException>(allocate).Message);
        }

        // The failed calls leave the slot pointing at the inline buffer.
        Assert.True(*pointer == inline);
    }
}
