/* Stand-in library: the C runtime's and C++ runtime's heap functions that the module calls
   (ucrtbase.dll, the C++ operators new and delete), on the C library's heap; calloc and free are
   the C library's own, found through this library's dependencies. Also the C runtime's end on an
   invalid parameter. */
#include <malloc.h>
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>
#include <string.h>
#include "standins.h"

void *new(uint32_t size)
{
    void *block = malloc(size ? size : 1);
    if (block == NULL)
        raise_managed("System", "OutOfMemoryException", "operator new failed");
    return block;
}

void delete(void *pointer, uint32_t size)
{
    (void)size;
    free(pointer);
}

void *_recalloc(void *pointer, uint32_t count, uint32_t size)
{
    size_t old = pointer ? malloc_usable_size(pointer) : 0;
    size_t bytes = (size_t)count * size;
    if (size && bytes / size != count)
        return NULL;
    char *block = realloc(pointer, bytes ? bytes : 1);
    if (block != NULL && bytes > old)
        memset(block + old, 0, bytes - old);
    return block;
}

/* Ends the process as the real one does: the module calls it only where going on would use a corrupt block. */
void _invalid_parameter_noinfo_noreturn(void)
{
    fputs("Invalid parameter passed to a C runtime function.\n", stderr);
    _exit(3);
}
