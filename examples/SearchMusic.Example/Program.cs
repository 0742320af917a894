// The example: does the host's part for a few of the module's jobs and prints their results.
using System;
using System.Text;

internal static unsafe class Program
{
    private const string Usage =
        "usage: SearchMusic.Example path PATH | convert TEXT | progress RECEIVED TOTAL | confirm checked|unchecked";

    /// <summary>
    /// Arguments are matched by count and first word. Anything else, including progress numbers
    /// that fail to parse as long, prints the usage to standard error and exits with 1.
    /// </summary>
    private static int Main(string[] args)
    {
        if (args.Length == 2 && args[0] == "path")
        {
            return PrintPathParts(args[1]);
        }

        if (args.Length == 2 && args[0] == "convert")
        {
            return PrintUtf8(args[1]);
        }

        if (args.Length == 3 && args[0] == "progress" && long.TryParse(args[1], out long received) &&
            long.TryParse(args[2], out long total))
        {
            return PrintProgress(received, total);
        }

        if (args.Length == 2 && (args[1] == "checked" || args[1] == "unchecked") && args[0] == "confirm")
        {
            return Confirm(args[1] == "checked");
        }

        Console.Error.WriteLine(Usage);
        return 1;
    }

    private static int PrintPathParts(string path)
    {
        fixed (char* first = path)
        {
            // The pinned characters run from first up to last, one past the final character. Both
            // results below are pointers into that same span.
            char* last = first + path.Length;
            char* rootEnd = Module1.FindRootNameEnd(first, last);
            char* fileStart = Module1.FindFilenameStart(first, last);
            // The root name is the characters from first up to rootEnd, and the file name is those
            // from fileStart to the end. For example, a rootEnd equal to first prints an empty
            // root name.
            Console.WriteLine("root name: " + new string(first, 0, (int)(rootEnd - first)));
            Console.WriteLine("file name: " + new string(fileStart, 0, (int)(last - fileStart)));
        }

        return 0;
    }

    private static int PrintUtf8(string text)
    {
        ATL.CW2AEX buffer;
        ATL.CW2AEX* converted = &buffer;
        // As the ATL conversion class does, the buffer pointer starts at the inline bytes.
        *(sbyte**)converted = (sbyte*)converted + 4;
        fixed (char* source = text)
        {
            // Code page 65001 is UTF-8.
            Module1.ConvertWideToMultiByte(converted, source, 65001U);
        }

        StringBuilder hex = new StringBuilder();
        // Bytes are read up to the first zero byte, each printed as two hex digits with single
        // spaces between them. For example, "é" prints "c3 a9".
        for (byte* current = *(byte**)converted; *current != 0; current++)
        {
            hex.Append(hex.Length == 0 ? "" : " ").Append(current->ToString("x2"));
        }

        Console.WriteLine(hex.ToString());
        Module1.FreeConversionBuffer(converted);
        return 0;
    }

    /// <summary>
    /// The text is pinned only while the CString is built from it.
    /// </summary>
    private static ATL.CStringT Text(string value)
    {
        ATL.CStringT text;
        fixed (char* chars = value)
        {
            Module1.ConstructString(&text, chars);
        }

        return text;
    }

    /// <summary>
    /// The managed string is copied from the buffer up to its first null character.
    /// </summary>
    private static string Read(ATL.CStringT* text) => new string(Module1.GetStringBuffer((ATL.CSimpleStringT*)text));

    private static int PrintProgress(long received, long total)
    {
        // The status text is built from the two numbers. For example, 50 and 200 give "Downloading
        // 50 of 200 bytes".
        CDownloadingTrackResult download = new CDownloadingTrackResult
        {
            received = received, total = total, status = Text("Downloading " + received + " of " + total + " bytes")
        };
        // Both strings start empty so there are built CStrings to pass; the call then writes the
        // status, the tooltip and the percent.
        ATL.CStringT status = Text(""), tooltip = Text("");
        int percent;
        Module1.GetDownloadProgress(&download, &status, &tooltip, &percent);
        Console.WriteLine("percent: " + percent);
        Console.WriteLine("status: " + Read(&status));
        Console.WriteLine("state: " + Module1.GetDownloadState(&download));
        return 0;
    }

    private static int Confirm(bool check)
    {
        // calloc gives a zeroed dialog, so fields not set below start as zero or null.
        CDownloadConfirmationDlg* dialog = (CDownloadConfirmationDlg*)Module1.calloc(1U, (uint)sizeof(CDownloadConfirmationDlg));
        dialog->firstText = Text("1 track to download");
        dialog->secondText = Text("Download it now?");
        // Two 4-byte CStrings make one track, artist then title; firstTrack and lastTrack span
        // just that pair.
        ATL.CStringT* track = (ATL.CStringT*)Module1.calloc(2U, 4U);
        track[0] = Text("Some Artist");
        track[1] = Text("Some Title");
        dialog->firstTrack = track;
        dialog->lastTrack = track + 2;

        // The framework's data exchange binds the controls; the dialog is at +4 of it.
        int* exchange = stackalloc int[2] { 0, (int)dialog };
        Module1.ExchangeConfirmationDialogData(dialog, (CDataExchange*)exchange);
        Module1.InitConfirmationDialog(dialog);
        HWND__* checkBox = *(HWND__**)((byte*)dialog + 560 + 32);
        // Message 241 is BM_SETCHECK; wParam 1 checks the box and 0 clears it, before the
        // confirmation runs.
        Module1.SendMessageW(checkBox, 241U, check ? 1U : 0U, 0);
        Module1.ConfirmDownloadDialog(dialog);

        ATL.CStringT key = Text("AskBeforeDownload");
        // The setting is read back after the confirmation, so the printed value shows what that
        // step left stored.
        Console.WriteLine("ask again: " + Module1.GetConfigBool(&key));
        Module1.DestroyExceptionHandlerDialog((CDialogWithExceptionHandler*)dialog);
        return 0;
    }
}
