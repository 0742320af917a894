using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    internal static unsafe void aur(int block) => throw new NotImplementedException();

    internal static unsafe void axc(int block) => throw new NotImplementedException();

    internal static unsafe void bjo(boost.gg* self, boost.gg* other) => throw new NotImplementedException();

    internal static unsafe void bar(boost.detail.ib* self) => throw new NotImplementedException();

    internal static unsafe boost.ge* aza(std.gl* self, boost.ge* format) => throw new NotImplementedException();

    internal static unsafe boost.ge* azk(std.gl* self, boost.ge* where, boost.ge* format) => throw new NotImplementedException();

    internal static unsafe void azd(std.gl* self) => throw new NotImplementedException();
}
