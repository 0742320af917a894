/* Stand-in library: the thread's last error, and the raising of a native exception into the calling
   managed code through Mono's own embedding functions. */
#include <dlfcn.h>
#include <stdlib.h>
#include "standins.h"

static __thread uint32_t last_error;

void set_last_error(uint32_t error)
{
    last_error = error;
}

STDCALL uint32_t GetLastError(void)
{
    return last_error;
}

void raise_managed(const char *name_space, const char *name, const char *message)
{
    void *(*get_corlib)(void) = (void *(*)(void))dlsym(RTLD_DEFAULT, "mono_get_corlib");
    void *(*from_name_msg)(void *, const char *, const char *, const char *) =
        (void *(*)(void *, const char *, const char *, const char *))dlsym(RTLD_DEFAULT, "mono_exception_from_name_msg");
    void (*raise)(void *) = (void (*)(void *))dlsym(RTLD_DEFAULT, "mono_raise_exception");
    if (get_corlib == NULL || from_name_msg == NULL || raise == NULL)
        abort();
    raise(from_name_msg(get_corlib(), name_space, name, message));
    abort();
}
