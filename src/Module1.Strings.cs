using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    internal static unsafe int aqd(char* left, uint leftSize, char* right, uint rightSize) => throw new NotImplementedException();

    internal static unsafe void aut(std.bj* self, char* data, uint size) => throw new NotImplementedException();
}
