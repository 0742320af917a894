/* Stand-in library: MFC's CString (mfc140u.dll). A CString is one pointer to a heap block of 16-bit
   characters ending in 0, as the module reads it; an empty string is a block holding only the 0. */
#include <stdlib.h>
#include <string.h>
#include "standins.h"

static size_t length16(const wchar16 *text)
{
    size_t length = 0;
    while (text[length] != 0)
        length++;
    return length;
}

static wchar16 *copy16(const wchar16 *text)
{
    size_t length = text ? length16(text) : 0;
    wchar16 *copy = malloc((length + 1) * sizeof(wchar16));
    if (length)
        memcpy(copy, text, length * sizeof(wchar16));
    copy[length] = 0;
    return copy;
}

/* CString(const wchar_t*) */
THISCALL wchar16 **ConstructString(wchar16 **text, const wchar16 *source)
{
    *text = copy16(source);
    return text;
}

/* operator=(const wchar_t*) */
THISCALL wchar16 **AssignCString(wchar16 **text, const wchar16 *source)
{
    wchar16 *copy = copy16(source);
    free(*text);
    *text = copy;
    return text;
}

THISCALL void DestroyString(wchar16 **text)
{
    free(*text);
    *text = NULL;
}

THISCALL wchar16 *GetStringBuffer(wchar16 **text)
{
    return *text;
}

THISCALL int GetStringLength(wchar16 **text)
{
    return (int)length16(*text);
}

THISCALL void EmptyString(wchar16 **text)
{
    free(*text);
    *text = copy16(NULL);
}

/* Compare(const wchar_t*): <0, 0 or >0 by code unit. */
THISCALL int CompareString(wchar16 **text, const wchar16 *other)
{
    const wchar16 *left = *text;
    while (*left != 0 && *left == *other)
    {
        left++;
        other++;
    }
    return (int)*left - (int)*other;
}
