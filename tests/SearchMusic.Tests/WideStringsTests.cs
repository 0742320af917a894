/*
 * Checks the module's wide string, whose first 16 bytes hold either up to seven characters and a
 * terminator or, at capacity 8 and above, a heap pointer, with the length at offset 16 and the
 * capacity at 20. Strings are built in unmanaged memory in the module's empty state and filled by
 * its own assign call. Text is read back from the data pointer up to the module's end iterator.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class WideStringsTests
{
    // An empty string as the module keeps one (inline, capacity 7), given its text by the module.
    internal static std.wstring* Make(string text) => Init((std.wstring*)Marshal.AllocHGlobal(24), text);

    /// <summary>
    /// Length 0, capacity 7 and a leading NUL form the empty inline state that AssignCharacters
    /// starts from.
    /// </summary>
    internal static std.wstring* Init(std.wstring* s, string text)
    {
        *(int*)((byte*)s + 16) = 0;
        *(int*)((byte*)s + 20) = 7;
        *(char*)s = '\0';
        fixed (char* p = text)
        {
            Module1.AssignCharacters(s, p, (uint)text.Length);
        }

        return s;
    }

    internal static void Free(std.wstring* s)
    {
        // The module frees any heap buffer first; only then is the 24-byte block itself released.
        Module1.ReleaseString(s);
        Marshal.FreeHGlobal((IntPtr)s);
    }

    private static char* Data(std.wstring* s) => Capacity(s) >= 8 ? *(char**)s : (char*)s;

    private static uint Capacity(std.wstring* s) => *(uint*)((byte*)s + 20);

    private static char* End(std.wstring* s)
    {
        std.WideStringIterator end;
        Module1.GetStringEnd(s, &end);
        return *(char**)&end;
    }

    internal static string Text(std.wstring* s) => new string(Data(s), 0, (int)(End(s) - Data(s)));

    [Fact]
    public void WideStrings()
    {
        std.wstring* inline = Make("abcdefg");
        std.wstring* heap = Make("abcdefgh");
        Assert.Equal(7U, Capacity(inline));
        Assert.True(Capacity(heap) >= 8);
        // Seven characters fit capacity 7 and stay inline; eight force a heap buffer, whose text
        // ends with a terminator.
        Assert.True(End(inline) == (char*)inline + 7);
        Assert.True(End(heap) == *(char**)heap + 8 && *End(heap) == '\0');
        Assert.Equal("abcdefg", Text(inline));

        // Common prefix: the shorter orders first.
        Assert.True(Module1.CompareStrings(inline, heap) < 0);
        Assert.True(Module1.CompareStrings(heap, inline) > 0);
        Assert.True(Module1.StringLess(inline, heap));
        Assert.False(Module1.StringLess(heap, inline));

        // A copy moves the short string to a heap buffer of its own.
        Module1.AssignString(inline, heap, default);
        Assert.Equal("abcdefgh", Text(inline));
        Assert.True(*(char**)inline != *(char**)heap);
        Assert.Equal(0, Module1.CompareStrings(inline, heap));
        Free(inline);
        Free(heap);

        fixed (char* p = "view")
        {
            std.wstring_view view, copy;
            Module1.InitStringView(&view, (a.cy*)p);
            Module1.CopyStringView(&copy, &view);
            // The view points into the pinned text itself, and its length of 4 was counted up to
            // the NUL.
            Assert.True(*(char**)&copy == p);
            Assert.Equal(4, *(int*)((byte*)&copy + 4));
        }

        std.cw c;
        Module1.AssignCharacter(&c, 'x');
        Assert.Equal('x', *(char*)&c);
    }

    [Fact]
    public void AssignmentReusesOrGrowsTheBuffer()
    {
        std.wstring* s = Make("0123456789abcdef");
        char* buffer = *(char**)s;
        uint capacity = Capacity(s);
        Module1.AssignCharacters(s, buffer + 2, 3); // a part of its own text, fitting: same buffer
        Assert.True(*(char**)s == buffer && Capacity(s) == capacity);
        Assert.Equal("234", Text(s));
        // The terminator is written right after the three characters inside the reused buffer.
        Assert.Equal('\0', buffer[3]);

        std.wstring* longer = Make(new string('x', 3000)); // 6002 bytes: the aligned path
        Module1.AssignString(s, longer, default);
        Assert.Equal(new string('x', 3000), Text(s));
        Assert.True(*(char**)s != buffer && Capacity(s) >= 3000);
        Free(s);
        Free(longer);
    }

    [Fact]
    public void OrderIsByCodeUnit()
    {
        (string, string, int)[] cases = { ("abd", "abc", 1), ("b", "abc", 1), ("\u00e4", "z", 1), ("\uffff", "a", 1), ("", "a", -1), ("same", "same", 0) };
        foreach (var (left, right, sign) in cases)
        {
            std.wstring* l = Make(left);
            std.wstring* r = Make(right);
            Assert.Equal(sign, Math.Sign(Module1.CompareStrings(l, r)));
            // Swapping the arguments must flip the sign.
            Assert.Equal(-sign, Math.Sign(Module1.CompareStrings(r, l)));
            Free(l);
            Free(r);
        }
    }
}
