/* Stand-in library: the C++ library's wide stream pieces that the module calls (msvcp140.dll), and the
   constructors a caller uses to build a wide string stream. The module reads only the string buffer's
   state word (+60 of the buffer, past the 56 bytes below) and finds the ios part of an output stream
   through the stream's base table (offset at entry 1 of the table at +0); everything else is read
   through the functions below, so the layouts here are the stand-in's own. */
#include <string.h>
#include "standins.h"

#define EOF16 0xFFFF
#define BADBIT 4

/* The buffer part (std.wstreambuf): 56 bytes, of which the stand-in uses the read and write pointers. */
struct streambuf
{
    wchar16 *read_base, *read_next, *read_end;
    wchar16 *write_base, *write_next, *write_end;
};

/* The ios part (std.wios, beginning with std.ios_base): 24 bytes. */
struct ios
{
    int32_t state;  /* eofbit 1, failbit 2, badbit 4 */
    int32_t flags;  /* format flags: adjust field 0x1C0, left 0x40 */
    int64_t width;
    struct streambuf *buffer;
    wchar16 fill;
};

THISCALL struct streambuf *ConstructStreamBuffer(struct streambuf *buffer)
{
    memset(buffer, 0, sizeof *buffer);
    return buffer;
}

/* The buffer's own part holds no memory: the string buffer frees its characters before this. */
THISCALL void DestroyStreamBuffer(struct streambuf *buffer)
{
    (void)buffer;
}

THISCALL void SetReadPointers(struct streambuf *buffer, wchar16 *begin, wchar16 *next, wchar16 *end)
{
    buffer->read_base = begin;
    buffer->read_next = next;
    buffer->read_end = end;
}

THISCALL void SetWritePointers(struct streambuf *buffer, wchar16 *begin, wchar16 *next, wchar16 *end)
{
    buffer->write_base = begin;
    buffer->write_next = next;
    buffer->write_end = end;
}

THISCALL wchar16 *GetReadBase(struct streambuf *buffer) { return buffer->read_base; }
THISCALL wchar16 *GetReadNext(struct streambuf *buffer) { return buffer->read_next; }
THISCALL wchar16 *GetWriteBase(struct streambuf *buffer) { return buffer->write_base; }
THISCALL wchar16 *GetWriteNext(struct streambuf *buffer) { return buffer->write_next; }
THISCALL wchar16 *GetWriteEnd(struct streambuf *buffer) { return buffer->write_end; }

THISCALL void AdvanceReadPointer(struct streambuf *buffer, int count)
{
    buffer->read_next += count;
}

/* A full write area refuses the character (end-of-file): the buffer does not grow. */
THISCALL uint16_t PutCharacter(struct streambuf *buffer, wchar16 value)
{
    if (buffer->write_next == NULL || buffer->write_next >= buffer->write_end)
        return EOF16;
    *buffer->write_next++ = value;
    return value;
}

/* Writes what fits in the write area and answers how many characters that was. */
THISCALL int64_t WriteCharacters(struct streambuf *buffer, const wchar16 *text, int64_t count)
{
    int64_t room = buffer->write_next ? buffer->write_end - buffer->write_next : 0;
    if (count > room)
        count = room;
    if (count > 0)
    {
        memcpy(buffer->write_next, text, (size_t)count * sizeof(wchar16));
        buffer->write_next += count;
    }
    return count < 0 ? 0 : count;
}

THISCALL struct ios *ConstructIos(struct ios *ios)
{
    memset(ios, 0, sizeof *ios);
    return ios;
}

/* The ios part holds no memory. */
THISCALL void DestroyIos(struct ios *ios)
{
    (void)ios;
}

/* Built as the base of a string stream (most_derived 0): the stream has set its base table and built
   its ios part, which this attaches to the buffer with the default format (skipws | dec, width 0,
   fill ' '); without a buffer the stream starts bad. A standard stream is not registered here. */
THISCALL void *ConstructOutputStream(void *stream, struct streambuf *buffer, uint8_t is_standard, int32_t most_derived)
{
    struct ios *ios = (struct ios *)((char *)stream + (*(int32_t **)stream)[1]);
    (void)is_standard;
    (void)most_derived;
    ios->state = buffer ? 0 : BADBIT;
    ios->flags = 0x201;
    ios->width = 0;
    ios->buffer = buffer;
    ios->fill = ' ';
    return stream;
}

THISCALL uint8_t IsStreamGood(struct ios *ios) { return ios->state == 0; }
THISCALL int32_t GetStreamFlags(struct ios *ios) { return ios->flags; }
THISCALL int64_t GetStreamWidth(struct ios *ios) { return ios->width; }
THISCALL struct streambuf *GetStreamBuffer(struct ios *ios) { return ios->buffer; }
THISCALL wchar16 GetFillCharacter(struct ios *ios) { return ios->fill; }

THISCALL int64_t SetStreamWidth(struct ios *ios, int64_t width)
{
    int64_t old = ios->width;
    ios->width = width;
    return old;
}

THISCALL wchar16 SetFillCharacter(struct ios *ios, wchar16 fill)
{
    wchar16 old = ios->fill;
    ios->fill = fill;
    return old;
}

/* Adds the bits to the state; no exception mask can be set here, so none is raised. */
THISCALL void SetStreamState(struct ios *ios, int32_t state, uint8_t reraise)
{
    (void)reraise;
    ios->state |= state;
}
