using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    internal static unsafe void ast(std.co* allocator, std.ci* node) => throw new NotImplementedException();

    internal static unsafe void atn(std.cm* allocator, std.dc* node) => throw new NotImplementedException();

    internal static unsafe void bfz(std.lb* allocator, std.kz* node) => throw new NotImplementedException();

    internal static unsafe void aqu(std.cj* tree, std.co* allocator) => throw new NotImplementedException();

    internal static unsafe void aqr(std.cl* tree, std.cm* allocator) => throw new NotImplementedException();

    internal static unsafe void ase(std.bf* self, std.bf* right) => throw new NotImplementedException();
}
