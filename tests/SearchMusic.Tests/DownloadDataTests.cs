/*
 * Tests copying, archiving and clearing download-data helpers that are laid out by hand in raw
 * native memory. NewHelper builds a 16-byte helper at a given address: two handles at +0 and +4,
 * then an 8-byte value at +8. DownloadData places two helpers inside a block of two list nodes. It
 * copies one helper onto the other, stores both in an archive and loads them back, then links the
 * nodes into a list and removes every entry. ArchiveFailuresRaise checks that failed archive calls
 * surface as SEHException.
 */
using System.Runtime.InteropServices;
using ManagedInterfaces;
using TormeraComponents.MM;
using Xunit;

public unsafe class DownloadDataTests
{
    // A helper with allocated handles and an empty shared pointer.
    private static SearchMusic.CDownloadDataHelper* NewHelper(byte* at)
    {
        Module1.AllocateHandle((LinkDataHandle*)at);
        Module1.AllocateHandle((DuplicatesInfoHandle*)(at + 4));
        *(long*)(at + 8) = 0;
        return (SearchMusic.CDownloadDataHelper*)at;
    }

    [Fact]
    public void DownloadData()
    {
        // One block of two list nodes (next 0, previous +4, helper +8); the block's first word links the chain.
        byte* block = (byte*)Module1.calloc(1U, 52U);
        byte* first = block + 4, second = block + 28;
        var link = new DownloadingSearchLinkData();
        var duplicates = new DuplicatesInfo();
        // A count block (table 0, uses +4, weaks +8) whose other use the test keeps.
        int* count = stackalloc int[3] { 0, 2, 1 };
        SearchMusic.CDownloadDataHelper* original = NewHelper(first + 8);
        Module1.SetLinkData((LinkDataHandle*)original, link);
        Module1.SetDuplicatesInfo((DuplicatesInfoHandle*)((byte*)original + 4), duplicates);
        *(int**)((byte*)original + 12) = count;
        *(int*)((byte*)original + 8) = 1234;

        SearchMusic.CDownloadDataHelper* copy = NewHelper(second + 8);
        // The copy returns its destination, takes the same handle objects and the same 8 bytes at
        // +8, and shares the count block. Sharing the block raises its uses from 2 to 3.
        Assert.True(Module1.CopyDownloadDataHelper(copy, original) == copy);
        Assert.Same(link, Module1.ReadLinkData((LinkDataHandle*)copy));
        Assert.Same(duplicates, Module1.ReadDuplicatesInfo((DuplicatesInfoHandle*)((byte*)copy + 4)));
        Assert.Equal(*(long*)((byte*)original + 8), *(long*)((byte*)copy + 8));
        Assert.Equal(3, count[1]);

        // Stored and loaded through an archive: the same bytes.
        byte* archive = (byte*)Module1.calloc(1U, 28U);
        Module1.SerializeDownloadData((CArchive*)archive, original, 1);
        Module1.SerializeDownloadData((CArchive*)archive, copy, 1);
        // Two stores of one helper each leave the word at +4 at 32, which is 16 bytes per helper.
        Assert.Equal(32, *(int*)(archive + 4));
        *(int*)(archive + 24) = 1;
        long* loaded = stackalloc long[4];
        // Loads two helpers, 32 bytes, into four longs. These must equal the raw bytes of original
        // and then copy.
        Module1.SerializeDownloadData((CArchive*)archive, (SearchMusic.CDownloadDataHelper*)loaded, 2);
        long* a = (long*)original, b = (long*)copy;
        Assert.Equal(new[] { a[0], a[1], b[0], b[1] }, new[] { loaded[0], loaded[1], loaded[2], loaded[3] });

        var list = (DownloadDataList*)Module1.calloc(1U, 28U);
        *(byte**)first = second;
        *(byte**)(second + 4) = first;
        int* words = (int*)list;
        (words[1], words[2], words[3], words[5]) = ((int)first, (int)second, 2, (int)block);
        Module1.RemoveAllDownloadData(list);
        // Removing both nodes releases each helper's use, so the count drops from 3 to the 1 the
        // test keeps, and all seven list words return to zero.
        Assert.Equal(1, count[1]);
        Assert.Equal(new int[7], new[] { words[0], words[1], words[2], words[3], words[4], words[5], words[6] });
    }

    [Fact]
    public void ArchiveFailuresRaise()
    {
        long* elements = stackalloc long[4];
        byte* archive = (byte*)Module1.calloc(1U, 28U);
        Module1.SerializeDownloadData((CArchive*)archive, (SearchMusic.CDownloadDataHelper*)elements, 1);
        *(int*)(archive + 24) = 1;
        // Only one helper was stored, so reading two is a short read.
        var shortRead = Assert.Throws<SEHException>(() => Module1.SerializeDownloadData((CArchive*)archive, (SearchMusic.CDownloadDataHelper*)elements, 2));
        Assert.Contains("CArchiveException cause 3", shortRead.Message);
        var nullArray = Assert.Throws<SEHException>(() => Module1.SerializeDownloadData((CArchive*)archive, null, 1));
        Assert.Contains("CInvalidArgException", nullArray.Message);
        // A null array with a count of 0 raises nothing.
        Module1.SerializeDownloadData((CArchive*)archive, null, 0);
    }
}
