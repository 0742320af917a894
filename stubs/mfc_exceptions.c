/* Stand-in library: the MFC functions that throw MFC exceptions (mfc140u.dll), raised in the calling
   managed code as SEHException with the exception's name and cause in the message, and CSingleLock's
   Unlock over the module's CCriticalSection (its section, set up by kernel32.c, at +8). */
#include <pthread.h>
#include <stdio.h>
#include "standins.h"

STDCALL int WideCharToMultiByte(uint32_t codePage, uint32_t flags, const wchar16 *wide, int wideLength,
                                char *bytes, int byteLength, const char *defaultCharacter, int *usedDefault);

STDCALL void AfxThrowMemoryException(void)
{
    raise_managed("System.Runtime.InteropServices", "SEHException", "CMemoryException");
}

STDCALL void AfxThrowOleException(int32_t hr)
{
    char message[40];
    snprintf(message, sizeof message, "COleException 0x%08X", (uint32_t)hr);
    raise_managed("System.Runtime.InteropServices", "SEHException", message);
}

STDCALL void AfxThrowInvalidArgException(void)
{
    raise_managed("System.Runtime.InteropServices", "SEHException", "CInvalidArgException");
}

/* The archive's file name, if any, follows the cause. */
STDCALL void AfxThrowArchiveException(int cause, const wchar16 *fileName)
{
    char name[256] = "";
    char message[300];
    if (fileName != NULL)
        name[WideCharToMultiByte(65001, 0, fileName, -1, name, sizeof name - 1, NULL, NULL)] = 0;
    snprintf(message, sizeof message, "CArchiveException cause %d%s%s", cause, name[0] ? " " : "", name);
    raise_managed("System.Runtime.InteropServices", "SEHException", message);
}

/* CSingleLock (src/NativeTypes.cs): the CCriticalSection it locks at 0, nonzero at +4 while it holds
   the lock. Releases the lock it holds; nonzero when it no longer holds it. */
THISCALL int SingleLockUnlock(void *lock)
{
    char *object = *(char **)lock;
    int *acquired = (int *)((char *)lock + 4);
    if (*acquired && pthread_mutex_unlock((pthread_mutex_t *)(object + 8)) == 0)
        *acquired = 0;
    return !*acquired;
}
