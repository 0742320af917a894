using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    internal static unsafe std.cf* asi(std.cf* stream, char* data, uint size) => throw new NotImplementedException();

    internal static unsafe void aow(std.bl* self) => throw new NotImplementedException();
}
