using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class CrashHandlingTests
{
    [DllImport("libc")]
    private static extern int system(string command);

    // Runs this test again in a child process under the same Mono, where it takes the given path.
    private static (int code, string output) RunChild(string path)
    {
        string tests = typeof(CrashHandlingTests).Assembly.Location;
        string log = Path.GetTempFileName();
        int status = system("cd " + Path.GetDirectoryName(tests) + " && SEARCHMUSIC_CHILD=" + path +
            " MONO_DEBUG=no-gdb-backtrace $SEARCHMUSIC_MONO " + Assembly.GetEntryAssembly().Location + " " + tests +
            " -noappdomain -method CrashHandlingTests.CrashHandling >" + log + " 2>&1; exit $?");
        string output = File.ReadAllText(log);
        File.Delete(log);
        return (status >> 8, output);
    }

    [Fact]
    public void CrashHandling()
    {
        uint* record = stackalloc uint[8];
        void** pointers = stackalloc void*[2];
        pointers[0] = record;
        pointers[1] = null;
        switch (Environment.GetEnvironmentVariable("SEARCHMUSIC_CHILD"))
        {
            case "cpp":
                *record = 0xE06D7363U;
                Module1.TerminateOnCppException((_EXCEPTION_POINTERS*)pointers);
                return;
            case "filter":
                *record = 0xC0000005U;
                Module1.FilterCrashException(0xC0000005U, (_EXCEPTION_POINTERS*)pointers);
                return;
        }

        // Other exceptions are passed on.
        *record = 0xC0000005U;
        Assert.Equal(0, Module1.TerminateOnCppException((_EXCEPTION_POINTERS*)pointers));

        // A C++ exception ends the process through terminate (abort).
        var cpp = RunChild("cpp");
        Assert.Equal(134, cpp.code);
        Assert.Contains("terminate called after an exception with code 0xE06D7363", cpp.output);

        // A crash is reported, then the process ends with code 1.
        var filter = RunChild("filter");
        Assert.Equal(1, filter.code);
        Assert.Contains("crash report: exception 0xC0000005", filter.output);
    }
}
