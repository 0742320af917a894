using System;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

public unsafe class ErrorsAndLocksTests
{
    [DllImport("libc")]
    private static extern int pthread_mutex_lock(IntPtr mutex);

    [DllImport("libc")]
    private static extern int pthread_mutex_trylock(IntPtr mutex);

    [DllImport("libc")]
    private static extern int pthread_mutex_unlock(IntPtr mutex);

    // Whether another thread can take the lock now (it gives it back at once).
    private static bool FreeForOthers(IntPtr mutex)
    {
        bool taken = false;
        var other = new Thread(() => taken = pthread_mutex_trylock(mutex) == 0 && pthread_mutex_unlock(mutex) == 0);
        other.Start();
        other.Join();
        return taken;
    }

    [Fact]
    public void ErrorsAndLocks()
    {
        byte* section = stackalloc byte[32];
        Assert.Equal(0, Module1.InitCriticalSection((CCriticalSection*)section));
        // The lock as CSingleLock takes it (in MFC, outside the module), then the module releases it.
        var mutex = (IntPtr)(section + 8);
        Assert.Equal(0, pthread_mutex_lock(mutex));
        Assert.False(FreeForOthers(mutex));
        int* single = stackalloc int[2];
        single[0] = (int)section;
        single[1] = 1;
        Module1.UnlockSingleLock((CSingleLock*)single);
        Assert.Equal(0, single[1]);
        Assert.True(FreeForOthers(mutex));

        // A code page the system does not know fails with ERROR_INVALID_PARAMETER (87).
        ATL.CW2AEX* buffer = stackalloc ATL.CW2AEX[1];
        *(byte**)buffer = (byte*)buffer + 4;
        fixed (char* pinned = "song")
        {
            char* text = pinned;
            var failure = Assert.Throws<SEHException>(() => Module1.ConvertWideToMultiByte(buffer, text, 12345U));
            Assert.Contains("COleException 0x80070057", failure.Message);
        }
    }

    [Fact]
    public void OutOfMemoryRaisesTheMemoryException()
    {
        Assert.Contains("CMemoryException", Assert.Throws<SEHException>(() => Module1.ThrowHResult(unchecked((int)0x8007000E))).Message);
        Assert.Contains("COleException 0x80004005", Assert.Throws<SEHException>(() => Module1.ThrowHResult(unchecked((int)0x80004005))).Message);
    }
}
