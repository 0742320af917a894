internal unsafe partial class Module1
{
    // The slash predicate is stateless; the path helpers take it by value.
    internal static readonly std._Is_slash_oper _Is_slash;

    internal static unsafe uint LoadUnaligned(void* address)
    {
        // Two UTF-16 characters read as one 32-bit value; the address need not be aligned.
        byte* bytes = (byte*)address;
        return (uint)(bytes[0] | bytes[1] << 8 | bytes[2] << 16 | bytes[3] << 24);
    }
}
