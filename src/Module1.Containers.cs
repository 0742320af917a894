using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    internal static unsafe void apk(std.ca* self) => throw new NotImplementedException();

    internal static unsafe void aps(std.bo* self) => throw new NotImplementedException();

    internal static unsafe void apj(std.bv* self) => throw new NotImplementedException();

    internal static unsafe void apj(int block) => throw new NotImplementedException();

    internal static unsafe void arv(std.df* self) => throw new NotImplementedException();

    internal static unsafe void arw(std.dh* self) => throw new NotImplementedException();

    internal static unsafe void awr(std.gi* self) => throw new NotImplementedException();

    internal static unsafe void bcf(std.ja* self) => throw new NotImplementedException();

    internal static unsafe void bch(std.jd* self) => throw new NotImplementedException();

    internal static unsafe void bcj(std.jh* self) => throw new NotImplementedException();

    internal static unsafe void bfb(std.hk* self) => throw new NotImplementedException();

    internal static unsafe void bfd(std.iw* self) => throw new NotImplementedException();

    internal static unsafe void bff(std.iu* self) => throw new NotImplementedException();

    internal static unsafe void bgj(std.li* self) => throw new NotImplementedException();

    internal static unsafe void bju(std.mg* self) => throw new NotImplementedException();
}
