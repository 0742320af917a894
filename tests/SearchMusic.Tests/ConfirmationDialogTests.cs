/*
 * Builds a confirmation dialog in zeroed native memory with two text lines and two tracks, runs
 * its data exchange and initialisation, and reads the controls back through Win32 messages. It
 * then checks how the check box sets AskBeforeDownload, the OK result, the message map and runtime
 * class, and that destruction clears the window handle.
 */
using System.Runtime.InteropServices;
using Xunit;

public unsafe class ConfirmationDialogTests
{
    /// <summary>
    /// Returns the result the native side recorded when the dialog ended; 1 means OK.
    /// </summary>
    [DllImport("libstandins.so", CallingConvention = CallingConvention.Cdecl)]
    private static extern int GetDialogResult(HWND__* dialog);

    /// <summary>
    /// A window's handle is the word at +32, read here from the dialog and from each control's
    /// offset.
    /// </summary>
    private static HWND__* Handle(void* window) => *(HWND__**)((byte*)window + 32);

    private static void Set(ATL.CStringT* text, string value)
    {
        fixed (char* chars = value)
        {
            Module1.ConstructString(text, chars);
        }
    }

    // Reads a window's text, a list's column heading (column >= 0) or cell (row >= 0) back.
    private static string Read(HWND__* window, int column = -1, int row = -1, int subItem = 0)
    {
        char* buffer = stackalloc char[64];
        int* info = stackalloc int[8];
        *(char**)(info + (row >= 0 ? 5 : 3)) = buffer;
        info[row >= 0 ? 6 : 4] = 64;
        info[2] = subItem;
        if (row >= 0)
        {
            Module1.SendMessageW(window, 0x1073U, (uint)row, (int)info);
        }
        else if (column >= 0)
        {
            // LVM_GETCOLUMNW returns 0 for a column that does not exist, so the third heading
            // reads as null.
            return Module1.SendMessageW(window, 0x105FU, (uint)column, (int)info) == 0 ? null : new string(buffer);
        }
        else
        {
            Module1.SendMessageW(window, 13U, 64U, (int)buffer);
        }

        return new string(buffer);
    }

    private static bool AskAgain()
    {
        ATL.CStringT key;
        Set(&key, "AskBeforeDownload");
        return Module1.GetConfigBool(&key);
    }

    [Fact]
    public void ConfirmationDialog()
    {
        var dialog = (CDownloadConfirmationDlg*)Module1.calloc(1U, (uint)sizeof(CDownloadConfirmationDlg));
        Set(&dialog->firstText, "2 tracks to download");
        Set(&dialog->secondText, "Start now?");
        var tracks = (ATL.CStringT*)Module1.calloc(4U, 4U);
        Set(tracks, "Artist A");
        Set(tracks + 1, "Title A");
        Set(tracks + 2, "Artist B");
        Set(tracks + 3, "Title B");
        dialog->firstTrack = tracks;
        // lastTrack points one past the end: four CStrings, two per track.
        dialog->lastTrack = tracks + 4;

        // The framework's data exchange: the dialog at +4.
        int* exchange = stackalloc int[2] { 0, (int)dialog };
        Module1.ExchangeConfirmationDialogData(dialog, (CDataExchange*)exchange);
        // For each control id, DDX_Control into a 36-byte probe must yield the same window the
        // dialog member at that offset holds. The 36 bytes cover the handle word at +32.
        foreach (var (id, offset) in new[] { (1040, 176), (1039, 304), (1038, 432), (1041, 560) })
        {
            byte* probe = stackalloc byte[36];
            Module1.DDX_Control((CDataExchange*)exchange, id, (CWnd*)probe);
            Assert.True(Handle(probe) != null);
            Assert.True(Handle(probe) == Handle((byte*)dialog + offset));
        }

        Assert.Equal(1, Module1.InitConfirmationDialog(dialog));
        Assert.Equal("2 tracks to download", Read(Handle((byte*)dialog + 176)));
        Assert.Equal("Start now?", Read(Handle((byte*)dialog + 304)));
        HWND__* list = Handle((byte*)dialog + 432);
        Assert.Equal(new[] { "Artist", "Title", null }, new[] { Read(list, 0), Read(list, 1), Read(list, 2) });
        // LVM_GETITEMCOUNT gives one row per track.
        Assert.Equal(2, Module1.SendMessageW(list, 0x1004U, 0U, 0));
        Assert.Equal("Artist A", Read(list, row: 0));
        Assert.Equal("Title B", Read(list, row: 1, subItem: 1));

        // Unchecked: ask again; checked: do not. Either way the dialog ends with OK.
        HWND__* checkBox = Handle((byte*)dialog + 560);
        // 241 is BM_SETCHECK: 1 checks the box and 0 clears it.
        Module1.SendMessageW(checkBox, 241U, 1U, 0);
        Module1.ConfirmDownloadDialog(dialog);
        Assert.False(AskAgain());
        Module1.SendMessageW(checkBox, 241U, 0U, 0);
        Module1.ConfirmDownloadDialog(dialog);
        Assert.True(AskAgain());
        Assert.Equal(1, GetDialogResult(Handle(dialog)));

        AFX_MSGMAP* map = Module1.GetConfirmationDialogMessageMap(dialog);
        // The map is one fixed object, returned unchanged on every call.
        Assert.True(map == Module1.GetConfirmationDialogMessageMap(dialog));
        Assert.Equal(0, (*(int**)((byte*)map + 4))[4]);
        Assert.Equal("CDialogWithExceptionHandler", Marshal.PtrToStringAnsi(*(System.IntPtr*)Module1.GetDialogRuntimeClass()));

        Module1.DestroyExceptionHandlerDialog((CDialogWithExceptionHandler*)dialog);
        // After destruction the dialog's handle word at +32 is null.
        Assert.True(Handle(dialog) == null);
    }
}
