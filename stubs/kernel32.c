/* Stand-in library: the KERNEL32.dll functions of the module's text conversion and locks:
   WideCharToMultiByte (UTF-8, and the ANSI code pages as Latin-1 single bytes) and
   InitializeCriticalSectionAndSpinCount (a recursive pthread mutex held in the section itself). */
#include <pthread.h>
#include "standins.h"

#define ERROR_NOT_ENOUGH_MEMORY 8
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122

/* Writes the bytes of one code point in the code page to out; returns their count. */
static int encode(uint32_t codePage, uint32_t point, char *out, const char *defaultCharacter, int *usedDefault)
{
    int count = codePage != 65001 || point < 0x80 ? 1 : point < 0x800 ? 2 : point < 0x10000 ? 3 : 4;
    if (codePage != 65001 && point > 0xFF)
    {
        point = defaultCharacter ? (uint8_t)*defaultCharacter : '?';
        if (usedDefault)
            *usedDefault = 1;
    }
    for (int i = count - 1; i > 0; i--, point >>= 6)
        out[i] = (char)(0x80 | (point & 0x3F));
    out[0] = (char)(count == 1 ? point : (0xF00 >> count) | point);
    return count;
}

/* A length of -1 converts through the terminating 0. An output size of 0 returns the size needed. */
STDCALL int WideCharToMultiByte(uint32_t codePage, uint32_t flags, const wchar16 *wide, int wideLength,
                                char *bytes, int byteLength, const char *defaultCharacter, int *usedDefault)
{
    (void)flags;
    if ((codePage != 65001 && codePage != 0 && codePage != 1252) || wide == NULL || wideLength == 0 ||
        wideLength < -1 || byteLength < 0 || (byteLength > 0 && bytes == NULL))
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
        uint32_t point = wide[i];
        if (point >= 0xD800 && point < 0xDC00 && i + 1 < wideLength && wide[i + 1] >= 0xDC00 && wide[i + 1] < 0xE000)
            point = 0x10000 + ((point - 0xD800) << 10) + (wide[++i] - 0xDC00);
        else if (point >= 0xD800 && point < 0xE000 && codePage == 65001)
            point = 0xFFFD;
        char out[4];
        int count = encode(codePage, point, out, defaultCharacter, usedDefault);
        if (byteLength > 0)
        {
            if (written + count > byteLength)
            {
                set_last_error(ERROR_INSUFFICIENT_BUFFER);
                return 0;
            }
            for (int k = 0; k < count; k++)
                bytes[written + k] = out[k];
        }
        written += count;
    }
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
