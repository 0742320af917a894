using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    // The process exit list: begin, end (both encoded) and its size in entries.
    internal static unsafe void** __onexitbegin_m;

    internal static unsafe void** __onexitend_m;

    internal static uint __exit_list_size;

    // The head of the facet list.
    internal static unsafe std._Fac_node* facetListHead;

    // The per-process start is done.
    internal static bool perProcessInitialized;

    // The native start is done.
    internal static bool nativeInitialized;

    // The native start was made by this module.
    internal static bool nativeStartedByModule;

    // The module's start has run to its end.
    internal static bool startupFinished;

    // The count of started domains.
    internal static int startedDomainCount;

    // -1: no DllMain notification is in progress.
    internal static int __scrt_native_dllmain_reason = -1;

    internal static __scrt_native_startup_state __scrt_current_native_startup_state;

    // The module's static PostDllMain, built by the native start and torn down by DestroyStaticPostDllMain.
    internal static PostDllMain postDllMain;

    // The reporting checks compare these strings, which the module keeps out of its source: left unset,
    // each reads as an empty string, so the three compare equal and crash reporting stays on.
    internal static unsafe char* reportingSetting;

    internal static unsafe char* reportingEnabledValue;

    internal static unsafe char* reportingConfiguredValue;

    // The module's start, as a C++ module's constructor: runs RunStartSequence the first time the module is used.
    static Module1()
    {
        CrtImplementationDetails.LanguageSupport languageSupport;
        ConstructLanguageSupport(&languageSupport);
        try
        {
            InitializeLanguageSupport(&languageSupport);
        }
        finally
        {
            DestroyLanguageSupport(&languageSupport);
        }
    }

    internal static unsafe int _atexit_m(delegate*<void> func)
    {
        fixed (uint* size = &__exit_list_size)
        fixed (void*** end = &__onexitend_m)
        fixed (void*** begin = &__onexitbegin_m)
        {
            return _atexit_helper(func, size, end, begin);
        }
    }

    internal static unsafe void _exit_callback()
    {
        fixed (uint* size = &__exit_list_size)
        fixed (void*** end = &__onexitend_m)
        fixed (void*** begin = &__onexitbegin_m)
        {
            RunExitList(size, end, begin);
        }
    }

    internal static unsafe void _app_exit_callback()
    {
        fixed (uint* size = &__exit_list_size_app_domain)
        fixed (void*** end = &__onexitend_app_domain)
        fixed (void*** begin = &__onexitbegin_app_domain)
        {
            RunExitList(size, end, begin);
        }
    }

    // Runs the entries of an exit list last to first, each once, then frees the list and resets its
    // trio.
    internal static unsafe void RunExitList(uint* size, void*** end, void*** begin)
    {
        if (*size == 0)
        {
            return;
        }

        void** first = (void**)DecodePointer(*begin);
        for (void** entry = (void**)DecodePointer(*end); entry > first;)
        {
            entry = entry - 1;
            delegate*<void> func = (delegate*<void>)*entry;
            *entry = null;
            func();
        }

        Marshal.FreeHGlobal(new IntPtr(first));
        *begin = (void**)EncodePointer(null);
        *end = *begin;
        *size = 0U;
    }

    internal static unsafe void StoreLockObject(object value)
    {
        if (lockHandle == null)
        {
            lockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
        }
        else
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(lockHandle));
            handle.Target = value;
        }
    }

    internal static object GetLockObject()
    {
        ValueType handle = GetLockHandle();
        return handle == null ? null : ((GCHandle)handle).Target;
    }

    internal static unsafe void FreeLockHandle()
    {
        if (lockHandle != null)
        {
            GCHandle.FromIntPtr(new IntPtr(lockHandle)).Free();
            lockHandle = null;
        }
    }

    // The module has per-process initializers (AttachRawDllMain, RegisterExitHandler,
    // RegisterFacetCleanup) and a native one (its PostDllMain).
    internal static bool HasPerProcessInitializers()
    {
        return true;
    }

    internal static bool HasNativeInitializers()
    {
        return true;
    }

    internal static unsafe void RunStartSequence(CrtImplementationDetails.LanguageSupport* self)
    {
        // The module has no vtables to fix up; the stage only records its progress.
        SetMessageString((MessageHandle*)self, "The C++ module failed to load during vtable initialization.\n");
        vtablesProgress = CrtImplementationDetails.Progress.Started;
        vtablesProgress = CrtImplementationDetails.Progress.Finished;

        InitializeDefaultDomain(self);

        if (CanInitializeNative())
        {
            SetMessageString((MessageHandle*)self, "The C++ module failed to load during native initialization.\n");
            nativeProgress = CrtImplementationDetails.Progress.Started;
            // Native code cannot start inside a DllMain attach or detach.
            if (!__scrt_is_safe_for_managed_code())
            {
                throw new InvalidOperationException();
            }

            __scrt_current_native_startup_state = __scrt_native_startup_state.initializing;
            fixed (PostDllMain* main = &postDllMain)
            {
                ConstructPostDllMain(main);
            }

            __scrt_current_native_startup_state = __scrt_native_startup_state.initialized;
            nativeInitialized = true;
            nativeStartedByModule = true;
            nativeProgress = CrtImplementationDetails.Progress.Finished;
        }

        SetMessageString((MessageHandle*)self, "The C++ module failed to load during process initialization.\n");
        perProcessProgress = CrtImplementationDetails.Progress.Started;
        _initatexit_m();
        AttachRawDllMain();
        RegisterExitHandler();
        RegisterFacetCleanup();
        perProcessInitialized = true;
        perProcessProgress = CrtImplementationDetails.Progress.Finished;

        SetMessageString((MessageHandle*)self, "The C++ module failed to load during appdomain initialization.\n");
        perAppDomainProgress = CrtImplementationDetails.Progress.Started;
        _initatexit_app_domain();
        perAppDomainInitialized = 1;
        perAppDomainProgress = CrtImplementationDetails.Progress.Finished;

        SetMessageString((MessageHandle*)self, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(new EventHandler(OnDomainUnload));
        startupFinished = true;
    }

    internal static unsafe void StartDefaultDomain()
    {
        KeepAliveCallback(null);
    }

    internal static unsafe void ExitDefaultDomain()
    {
        RunExitCallbacks(null);
    }

    internal static unsafe void DestroyStaticPostDllMain()
    {
        fixed (PostDllMain* main = &postDllMain)
        {
            DestroyPostDllMain(main);
        }
    }

    internal static unsafe void FreeFacetList()
    {
        while (facetListHead != null)
        {
            std._Fac_node* node = facetListHead;
            facetListHead = *(std._Fac_node**)node;
            delete(node, 8U);
        }
    }

    internal static int CompareText(string left, string right, int flags)
    {
        return string.Compare(left, right, (StringComparison)flags);
    }
}

internal enum __scrt_native_startup_state
{
    uninitialized,
    initializing,
    initialized
}
