/* Stand-in library: shared declarations for the C stand-ins of the Windows DLLs that the module
   imports from (see src/SearchMusic.dll.config). 16-bit characters stand for Windows' wchar_t. */
#ifndef STANDINS_H
#define STANDINS_H
#include <stdint.h>
#include <stddef.h>

#if defined(__i386__)
#define THISCALL __attribute__((thiscall))
#define STDCALL __attribute__((stdcall))
#else
#define THISCALL
#define STDCALL
#endif

typedef uint16_t wchar16;

/* Sets the error that GetLastError reports on this thread. */
void set_last_error(uint32_t error);

/* Raises a managed exception of the given corlib type in the calling managed code; never returns. */
void raise_managed(const char *name_space, const char *name, const char *message) __attribute__((noreturn));

#endif
