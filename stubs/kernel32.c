/* Stand-in library: the KERNEL32.dll functions of the module's text conversion and locks:
   WideCharToMultiByte (through the C library's iconv: code page N as "CPN", 0 as the ANSI page 1252,
   65001 as UTF-8) and InitializeCriticalSectionAndSpinCount (a recursive pthread mutex held in the
   section itself). */
#include <iconv.h>
#include <pthread.h>
#include <stdio.h>
#include "standins.h"

#define ERROR_NOT_ENOUGH_MEMORY 8
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122

/* A converter from 16-bit characters to the code page, or (iconv_t)-1 for a page iconv does not know. */
static iconv_t open_code_page(uint32_t codePage)
{
    char name[16];
    if (codePage == 65001)
        return iconv_open("UTF-8", "UTF-16LE");
    snprintf(name, sizeof name, "CP%u", codePage == 0 ? 1252U : codePage);
    return iconv_open(name, "UTF-16LE");
}

/* A length of -1 converts through the terminating 0. An output size of 0 returns the size needed.
   Characters are converted one at a time: one the page lacks becomes the default character. */
STDCALL int WideCharToMultiByte(uint32_t codePage, uint32_t flags, const wchar16 *wide, int wideLength,
                                char *bytes, int byteLength, const char *defaultCharacter, int *usedDefault)
{
    (void)flags;
    iconv_t converter = (iconv_t)-1;
    if (wide == NULL || wideLength == 0 || wideLength < -1 || byteLength < 0 || (byteLength > 0 && bytes == NULL) ||
        (converter = open_code_page(codePage)) == (iconv_t)-1)
    {
        set_last_error(ERROR_INVALID_PARAMETER);
        return 0;
    }
    if (wideLength == -1)
        for (wideLength = 1; wide[wideLength - 1] != 0; wideLength++)
            ;
    if (usedDefault)
        *usedDefault = 0;
    int written = 0;
    for (int i = 0; i < wideLength; i++)
    {
        wchar16 character[2] = {wide[i], 0};
        size_t inLeft = 2, outLeft = 8;
        if (wide[i] >= 0xD800 && wide[i] < 0xDC00 && i + 1 < wideLength && wide[i + 1] >= 0xDC00 && wide[i + 1] < 0xE000)
        {
            character[1] = wide[++i];
            inLeft = 4;
        }
        else if (wide[i] >= 0xD800 && wide[i] < 0xE000)
            character[0] = 0xFFFD;
        char out[8], *in = (char *)character, *end = out;
        if (iconv(converter, &in, &inLeft, &end, &outLeft) == (size_t)-1)
        {
            out[0] = defaultCharacter ? *defaultCharacter : '?';
            end = out + 1;
            if (usedDefault)
                *usedDefault = 1;
        }
        int count = (int)(end - out);
        if (byteLength > 0)
        {
            if (written + count > byteLength)
            {
                iconv_close(converter);
                set_last_error(ERROR_INSUFFICIENT_BUFFER);
                return 0;
            }
            for (int k = 0; k < count; k++)
                bytes[written + k] = out[k];
        }
        written += count;
    }
    iconv_close(converter);
    return written;
}

_Static_assert(sizeof(pthread_mutex_t) <= 24, "the mutex lives in the 24-byte _RTL_CRITICAL_SECTION");

/* The spin count only tunes waiting, so it is not used. */
STDCALL int InitializeCriticalSectionAndSpinCount(void *section, uint32_t spinCount)
{
    pthread_mutexattr_t attributes;
    (void)spinCount;
    int failed = pthread_mutexattr_init(&attributes) || pthread_mutexattr_settype(&attributes, PTHREAD_MUTEX_RECURSIVE) ||
                 pthread_mutex_init((pthread_mutex_t *)section, &attributes);
    pthread_mutexattr_destroy(&attributes);
    if (failed)
        set_last_error(ERROR_NOT_ENOUGH_MEMORY);
    return !failed;
}
