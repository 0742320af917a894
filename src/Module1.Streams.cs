internal unsafe partial class Module1
{
    internal static unsafe std.wostream* InsertCharacters(std.wostream* stream, char* data, uint size)
    {
        // The ios part is a virtual base: entry 1 of the base table at offset 0 holds its offset.
        std.wios* ios = (std.wios*)((byte*)stream + *(int*)(*(int*)stream + 4));
        long width = GetStreamWidth((std.ios_base*)ios);
        long pad = width <= (long)size ? 0L : width - size;
        int state = 0;
        if (!IsStreamGood((std.ios_base*)ios))
        {
            state = 4;
        }
        else
        {
            std.wstreambuf* buffer = GetStreamBuffer(ios);
            char fill = GetFillCharacter(ios);
            // The fill goes first unless the adjust field (0x1C0) says left (0x40); a refused
            // character or a short write sets the bad bit (4).
            if ((GetStreamFlags((std.ios_base*)ios) & 448) != 64)
            {
                for (; pad > 0L && state == 0; pad = pad - 1L)
                {
                    if (PutCharacter(buffer, fill) == 65535)
                    {
                        state = 4;
                    }
                }
            }

            if (state == 0 && WriteCharacters(buffer, data, size) != size)
            {
                state = 4;
            }

            for (; pad > 0L && state == 0; pad = pad - 1L)
            {
                if (PutCharacter(buffer, fill) == 65535)
                {
                    state = 4;
                }
            }

            SetStreamWidth((std.ios_base*)ios, 0L);
        }

        SetStreamState(ios, state, false);
        return stream;
    }

    internal static unsafe void DestroyStringStream(std.wostringstream* self)
    {
        // Given the ios part (+80), the string buffer sits 76 bytes before it, after the base table
        // pointer. Bit 1 of its state word marks characters it allocated over the write area.
        std.wstreambuf* buffer = (std.wstreambuf*)((byte*)self - 76);
        if ((*(int*)((byte*)buffer + 60) & 1) != 0)
        {
            char* first = GetWriteBase(buffer);
            FreeElements(first, (uint)(GetWriteEnd(buffer) - first) * 2U);
        }

        SetReadPointers(buffer, null, null, null);
        SetWritePointers(buffer, null, null, null);
        *(int*)((byte*)buffer + 60) = *(int*)((byte*)buffer + 60) & ~1;
        DestroyStreamBuffer(buffer);
    }
}
