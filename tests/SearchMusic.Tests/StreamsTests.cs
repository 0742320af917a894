using System;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class StreamsTests
{
    // Builds a wide string stream as its constructor does: base table (ios at +80) after the object,
    // the string buffer at +4 over `count` allocated characters (state bit 1), the ios part at +80.
    private static byte* NewStream(int mode, uint count)
    {
        byte* s = (byte*)Marshal.AllocHGlobal(sizeof(std.wostringstream) + 8);
        int* table = (int*)(s + sizeof(std.wostringstream));
        table[0] = 0;
        table[1] = 80;
        *(int**)s = table;
        Module1.ConstructIos((std.wios*)(s + 80));
        std.wstreambuf* buffer = Module1.ConstructStreamBuffer((std.wstreambuf*)(s + 4));
        *(int*)(s + 60) = 0;
        *(int*)(s + 64) = Module1.TranslateOpenMode(mode) | 1;
        char* chars = Module1.AllocateElements((std.WideCharAllocator*)null, count);
        Module1.SetReadPointers(buffer, chars, chars, chars);
        Module1.SetWritePointers(buffer, chars, chars, chars + count);
        Module1.ConstructOutputStream((std.wostream*)s, buffer, false, 0);
        return s;
    }

    private static void Free(byte* s)
    {
        Module1.DestroyOutputStream((std.wostringstream*)s);
        Marshal.FreeHGlobal((IntPtr)s);
    }

    private static std.wstreambuf* Buf(byte* s) => (std.wstreambuf*)(s + 4);

    private static string Written(byte* s) => new string(Module1.GetWriteBase(Buf(s)), 0, (int)(Module1.GetWriteNext(Buf(s)) - Module1.GetWriteBase(Buf(s))));

    // Writes a short string padded to width 8 with '*'; returns the stream's state word.
    private static int Write(byte* s, string text)
    {
        std.wstring* str = stackalloc std.wstring[1];
        WideStringsTests.Init(str, text);
        Module1.SetStreamWidth((std.ios_base*)(s + 80), 8L);
        Module1.SetFillCharacter((std.wios*)(s + 80), '*');
        Assert.True(Module1.WriteStringToStream((std.wostream*)s, str) == (std.wostream*)s);
        Assert.Equal(0L, Module1.GetStreamWidth((std.ios_base*)(s + 80)));
        return *(int*)(s + 80);
    }

    [Fact]
    public void Streams()
    {
        // in 1, out 2, ate 4, app 8 give constant 2, no-read 4, append 8, at-end 16.
        Assert.Equal(2, Module1.TranslateOpenMode(1));
        Assert.Equal(4, Module1.TranslateOpenMode(2));
        Assert.Equal(0, Module1.TranslateOpenMode(3));
        Assert.Equal(12, Module1.TranslateOpenMode(10));
        Assert.Equal(20, Module1.TranslateOpenMode(6));

        byte* s = NewStream(3, 16);
        Assert.Equal(0, Write(s, "abc"));
        Assert.Equal("*****abc", Written(s));

        // Read back what was written and put the last character back.
        char* chars = Module1.GetWriteBase(Buf(s));
        Module1.SetReadPointers(Buf(s), chars, chars + 8, chars + 8);
        Assert.Equal((ushort)'c', Module1.PutBackCharacter((std.wstringbuf*)Buf(s), 'c'));
        Assert.True(Module1.GetReadNext(Buf(s)) == chars + 7);

        // The stream lets go of its characters and its buffer.
        Module1.DestroyOutputStream((std.wostringstream*)s);
        Assert.True(Module1.GetWriteBase(Buf(s)) == null && Module1.GetReadNext(Buf(s)) == null);
        Assert.Equal(0, *(int*)(s + 64) & 1);
        Marshal.FreeHGlobal((IntPtr)s);
    }

    [Fact]
    public void PutBackNeedsSameCharacterOrWritableBuffer()
    {
        byte* s = NewStream(3, 4);
        std.wstringbuf* buffer = (std.wstringbuf*)Buf(s);
        char* chars = Module1.GetWriteBase(Buf(s));
        chars[0] = 'a';
        Module1.SetReadPointers(Buf(s), chars, chars, chars + 1);
        Assert.Equal((ushort)65535, Module1.PutBackCharacter(buffer, 'x'));
        Module1.SetReadPointers(Buf(s), chars, chars + 1, chars + 1);
        *(int*)(s + 64) |= 2;
        Assert.Equal((ushort)65535, Module1.PutBackCharacter(buffer, 'x'));
        Assert.True(Module1.GetReadNext(Buf(s)) == chars + 1);
        *(int*)(s + 64) &= ~2;
        Assert.Equal((ushort)'x', Module1.PutBackCharacter(buffer, 'x'));
        Assert.Equal('x', chars[0]);
        Assert.True(Module1.GetReadNext(Buf(s)) == chars);
        Free(s);
    }

    [Fact]
    public void PaddingFollowsAdjustAndRefusedWriteSetsBadBit()
    {
        byte* s = NewStream(2, 16);
        // The stand-in keeps the format flags at +4 of the ios part; 0x40 adjusts left.
        *(int*)(s + 84) |= 0x40;
        Assert.Equal(0, Write(s, "abc"));
        Assert.Equal("abc*****", Written(s));
        Free(s);

        s = NewStream(2, 6);
        Assert.Equal(4, Write(s, "abc") & 4);
        Assert.False(Module1.IsStreamGood((std.ios_base*)(s + 80)));
        Free(s);
    }
}
