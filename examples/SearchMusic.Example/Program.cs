// The example: does the host's part for a few of the module's jobs and prints their results.
using System;
using System.Text;

internal static unsafe class Program
{
    private const string Usage =
        "usage: SearchMusic.Example path PATH | convert TEXT | progress RECEIVED TOTAL | confirm checked|unchecked";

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

        Console.Error.WriteLine(Usage);
        return 1;
    }

    private static int PrintPathParts(string path)
    {
        fixed (char* first = path)
        {
            char* last = first + path.Length;
            char* rootEnd = Module1.FindRootNameEnd(first, last);
            char* fileStart = Module1.FindFilenameStart(first, last);
            Console.WriteLine("root name: " + new string(first, 0, (int)(rootEnd - first)));
            Console.WriteLine("file name: " + new string(fileStart, 0, (int)(last - fileStart)));
        }

        return 0;
    }

    private static int PrintUtf8(string text)
    {
        ATL.mh buffer;
        ATL.mh* converted = &buffer;
        // As the ATL conversion class does, the buffer pointer starts at the inline bytes.
        *(sbyte**)converted = (sbyte*)converted + 4;
        fixed (char* source = text)
        {
            Module1.ConvertWideToMultiByte(converted, source, 65001U);
        }

        StringBuilder hex = new StringBuilder();
        for (byte* current = *(byte**)converted; *current != 0; current++)
        {
            hex.Append(hex.Length == 0 ? "" : " ").Append(current->ToString("x2"));
        }

        Console.WriteLine(hex.ToString());
        Module1.FreeConversionBuffer(converted);
        return 0;
    }
}
