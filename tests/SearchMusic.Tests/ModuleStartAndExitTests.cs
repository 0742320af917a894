/*
 * Tests the module's start state, its per-appdomain exit list, its lock reference count and two
 * small conversions. AtAppDomainExit registers a function through _atexit_helper, passing the
 * domain list's size, end and begin fields by address. Start constructs the language support,
 * initializes it, and always destroys it. ModuleStartAndExit fills and runs the exit list, then
 * resets it with _initatexit_app_domain. FailedStartReportsItsStage forces a failing native start
 * and restores every changed field in finally, so later tests still see a finished start.
 */
using System;
using System.Reflection;
using System.Text;
using Xunit;

public unsafe class ModuleStartAndExitTests
{
    /// <summary>
    /// Records the order in which registered exit functions run, one letter per call.
    /// </summary>
    private static readonly StringBuilder ran = new StringBuilder();

    private static void First() => ran.Append('F');

    private static void Middle() => ran.Append('m');

    private static void Last() => ran.Append('L');

    private static int AtAppDomainExit(delegate*<void> func)
    {
        // The fields are pinned because _atexit_helper writes new bounds and a new size into them
        // when the list grows.
        fixed (uint* size = &Module1.__exit_list_size_app_domain)
        fixed (void*** end = &Module1.__onexitend_app_domain)
        fixed (void*** begin = &Module1.__onexitbegin_app_domain)
        {
            return Module1._atexit_helper(func, size, end, begin);
        }
    }

    private static void Start()
    {
        CrtImplementationDetails.LanguageSupport support;
        Module1.ConstructLanguageSupport(&support);
        try
        {
            // The finally destroys the support even when initialization throws, as the
            // failed-start test makes it do.
            Module1.InitializeLanguageSupport(&support);
        }
        finally
        {
            Module1.DestroyLanguageSupport(&support);
        }
    }

    [Fact]
    public void ModuleStartAndExit()
    {
        // Using the module ran its start once.
        Assert.Equal(new[] { CrtImplementationDetails.Progress.Finished, CrtImplementationDetails.Progress.Finished, CrtImplementationDetails.Progress.Finished, CrtImplementationDetails.Progress.Finished },
            new[] { Module1.vtablesProgress, Module1.nativeProgress, Module1.perProcessProgress, Module1.perAppDomainProgress });
        Assert.True(Module1.GetStartupFlag());
        Assert.Equal(1, Module1.startedDomainCount);
        Assert.Equal(__scrt_native_startup_state.initialized, Module1.__scrt_current_native_startup_state);
        // The process exit list holds the per-process initializers' exit functions; its bounds are encoded.
        var begin = (void**)Module1.DecodePointer(Module1.__onexitbegin_m);
        // The stored bounds are encoded values, so they differ from their decoded pointers.
        Assert.NotEqual((IntPtr)begin, (IntPtr)Module1.__onexitbegin_m);
        Assert.Equal(3, (void**)Module1.DecodePointer(Module1.__onexitend_m) - begin);
        Assert.Equal((IntPtr)(delegate*<void>)&Module1.FreeFacetList, (IntPtr)begin[2]);
        // The per-appdomain list starts with room for 32 entries.
        Assert.Equal(32U, Module1.__exit_list_size_app_domain);

        // Registered functions run last-first, once each, and the list grows past 32 entries.
        Assert.Equal(-1, AtAppDomainExit(null));
        // A registration that succeeds returns 0, and a null function returns -1.
        Assert.Equal(0, AtAppDomainExit(&First));
        // First, 38 Middle and Last make 40 entries, which is more than 32, so the list doubles to
        // 64.
        for (int index = 0; index < 38; index++)
        {
            AtAppDomainExit(&Middle);
        }

        Assert.Equal(0, AtAppDomainExit(&Last));
        Assert.Equal(64U, Module1.__exit_list_size_app_domain);
        Module1._app_exit_callback();
        // The second callback finds the list emptied, so each function runs once, in reverse order
        // of registration.
        Module1._app_exit_callback();
        Assert.Equal("L" + new string('m', 38) + "F", ran.ToString());
        Assert.Equal(0U, Module1.__exit_list_size_app_domain);
        // The callback leaves the size at 0, so the list is set up again for later registrations.
        Module1._initatexit_app_domain();

        // The lock counts references.
        int references = Module1.lockReferenceCount;
        // InitializeLock adds one reference and ReleaseLock removes it.
        Assert.True(Module1.InitializeLock());
        Assert.Equal(references + 1, Module1.lockReferenceCount);
        Module1.ReleaseLock();
        Assert.Equal(references, Module1.lockReferenceCount);
        Assert.True(Module1.TryEnterLock() && Module1.TryExitLock());

        Guid guid = Guid.NewGuid();
        fixed (byte* bytes = guid.ToByteArray())
        {
            // ToGuid reads the 16 bytes in the layout that Guid.ToByteArray writes.
            Assert.Equal(guid, Module1.ToGuid((_GUID*)bytes));
        }

        MethodInfo method = typeof(Module1).GetMethod(nameof(Module1.StartDefaultDomain), BindingFlags.NonPublic | BindingFlags.Static);
        // The metadata token, passed as a pointer value, resolves to the method's native entry
        // point.
        Assert.Equal(method.MethodHandle.GetFunctionPointer(),
            (IntPtr)Module1.ResolveMethodPointer((delegate*<void*>)method.MetadataToken));
    }

    [Fact]
    public void FailedStartReportsItsStage()
    {
        int domains = Module1.startedDomainCount;
        // The per-process start is due again, but a DllMain attach is in progress: the native start fails.
        Module1.perProcessInitialized = false;
        Module1.__scrt_native_dllmain_reason = 1;
        try
        {
            var error = Assert.Throws<CrtImplementationDetails.ModuleLoadException>(Start);
            Assert.Equal("The C++ module failed to load during native initialization.\n", error.Message);
            Assert.IsType<InvalidOperationException>(error.InnerException);
            // The native stage is left Started rather than Finished, and no domain is counted as
            // started.
            Assert.Equal(CrtImplementationDetails.Progress.Started, Module1.nativeProgress);
            Assert.Equal(domains, Module1.startedDomainCount);
        }
        finally
        {
            Module1.perProcessInitialized = true;
            Module1.__scrt_native_dllmain_reason = -1;
            Module1.nativeProgress = CrtImplementationDetails.Progress.Finished;
            Module1._initatexit_app_domain();
        }
    }
}
