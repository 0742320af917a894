using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    internal static unsafe delegate*<void>* akk;

    internal static unsafe delegate*<void>* ako;

    internal static uint akl;

    internal static unsafe std._Fac_node* akj;

    internal static bool akv;

    internal static bool alc;

    internal static bool akz;

    internal static bool akt;

    internal static int akw;

    internal static int __scrt_native_dllmain_reason;

    internal static __scrt_native_startup_state __scrt_current_native_startup_state;

    internal static unsafe char* alv;

    internal static unsafe char* alw;

    internal static unsafe char* alx;

    internal static unsafe int _atexit_m(delegate*<void> func) => throw new NotImplementedException();

    internal static void _exit_callback() => throw new NotImplementedException();

    internal static void _app_exit_callback() => throw new NotImplementedException();

    internal static void brg(object value) => throw new NotImplementedException();

    internal static object brh() => throw new NotImplementedException();

    internal static void bri() => throw new NotImplementedException();

    internal static bool brz() => throw new NotImplementedException();

    internal static bool bsa() => throw new NotImplementedException();

    internal static unsafe void bsr(b.LanguageSupport* self) => throw new NotImplementedException();

    internal static void bsd() => throw new NotImplementedException();

    internal static void bsu() => throw new NotImplementedException();

    internal static void blr() => throw new NotImplementedException();

    internal static void brb() => throw new NotImplementedException();

    internal static int btg(string left, string right, int flags) => throw new NotImplementedException();
}
internal enum __scrt_native_startup_state
{
    uninitialized,
    initializing,
    initialized
}
