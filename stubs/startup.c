/* Stand-in library: what the module's start, exit and crash handling call: KERNEL32's pointer
   encoding and process end, MFC's DLL start-up hooks (mfc140u.dll), the C++ runtime's current
   exception slots and terminate, the C runtime's _cexit, and the crash reporter's exception filter. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>
#include "standins.h"

#define DLL_PROCESS_DETACH 0
#define DLL_PROCESS_ATTACH 1
#define ERROR_INVALID_HANDLE 6
#define CURRENT_PROCESS ((void *)-1)

static uintptr_t pointer_key;

/* The per-process key: nonzero, so an encoded pointer differs from the plain one. */
static uintptr_t key(void)
{
    if (pointer_key == 0)
        pointer_key = (((uintptr_t)getpid() * 2654435761u) ^ (uintptr_t)&pointer_key) | 1;
    return pointer_key;
}

STDCALL void *EncodePointer(void *pointer)
{
    return (void *)((uintptr_t)pointer ^ key());
}

STDCALL void *DecodePointer(void *pointer)
{
    return (void *)((uintptr_t)pointer ^ key());
}

/* The component is a DLL. */
STDCALL int AfxIsModuleDll(void)
{
    return 1;
}

/* The instance handle of a module is its load address: here the stand-in library's. */
STDCALL void *AfxGetInstanceHandleHelper(void)
{
    Dl_info info;
    return dladdr((void *)AfxGetInstanceHandleHelper, &info) ? info.dli_fbase : NULL;
}

static void *attached_instance;
static int raw_attached;

/* Attaches the module's state for the instance, or detaches it. */
STDCALL int InternalDllMain(void *instance, uint32_t reason, void *reserved)
{
    (void)reserved;
    if (reason == DLL_PROCESS_ATTACH)
        attached_instance = instance;
    else if (reason == DLL_PROCESS_DETACH && instance == attached_instance)
        attached_instance = NULL;
    return 1;
}

STDCALL int RawDllMain(void *instance, uint32_t reason, void *reserved)
{
    (void)instance;
    (void)reserved;
    if (reason == DLL_PROCESS_ATTACH)
        raw_attached++;
    else if (reason == DLL_PROCESS_DETACH && raw_attached > 0)
        raw_attached--;
    return 1;
}

static __thread void *current_exception;
static __thread void *current_exception_context;

void **__current_exception(void)
{
    return &current_exception;
}

void **__current_exception_context(void)
{
    return &current_exception_context;
}

/* Ends the process abnormally, naming the exception being handled on this thread. */
void terminate(void)
{
    if (current_exception != NULL)
        fprintf(stderr, "terminate called after an exception with code 0x%08X\n", *(uint32_t *)current_exception);
    else
        fprintf(stderr, "terminate called without an active exception\n");
    abort();
}

/* The C runtime's exit work without ending the process: flush every stream. */
void _cexit(void)
{
    fflush(NULL);
}

STDCALL void *GetCurrentProcess(void)
{
    return CURRENT_PROCESS;
}

STDCALL int TerminateProcess(void *process, uint32_t exit_code)
{
    if (process != CURRENT_PROCESS)
    {
        set_last_error(ERROR_INVALID_HANDLE);
        return 0;
    }
    _exit((int)exit_code);
}

/* Writes the crash report; 1 (EXCEPTION_EXECUTE_HANDLER) lets the caller end the process. */
STDCALL int crExceptionFilter(uint32_t code, void **pointers)
{
    fprintf(stderr, "crash report: exception 0x%08X, record %p\n", code, pointers ? pointers[0] : NULL);
    return 1;
}
