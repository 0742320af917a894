/* Stand-in library: MFC's (mfc140u.dll) CArchive reads and writes on a memory block, and the freeing of
   a CPlex block chain. A CArchive here: the block at 0, the bytes it holds at +4, the read position
   at +8, the mode at +24 (bit 1: loading). */
#include <stdlib.h>
#include <string.h>
#include "standins.h"

struct archive
{
    char *block;
    uint32_t size;
    uint32_t position;
    uint32_t unused[3];
    uint32_t mode;
};

/* Appends count bytes to the block, growing it. */
THISCALL void WriteArchive(struct archive *archive, const void *buffer, uint32_t count)
{
    archive->block = realloc(archive->block, archive->size + count);
    memcpy(archive->block + archive->size, buffer, count);
    archive->size += count;
}

/* Reads up to count bytes from the read position; returns the bytes read. */
THISCALL uint32_t ReadArchive(struct archive *archive, void *buffer, uint32_t count)
{
    uint32_t left = archive->size - archive->position;
    if (count > left)
        count = left;
    memcpy(buffer, archive->block + archive->position, count);
    archive->position += count;
    return count;
}

/* Frees every block of the chain; each block's first word is the next block. */
THISCALL void FreePlexChain(void *plex)
{
    while (plex != NULL)
    {
        void *next = *(void **)plex;
        free(plex);
        plex = next;
    }
}
