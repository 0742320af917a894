using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    internal static unsafe void asy(std.br* entry, uint flags) => throw new NotImplementedException();

    internal static unsafe std.br* anr(std.bq* self, std.bj* message, std.bp* parameters) => throw new NotImplementedException();

    internal static unsafe std.br* aql(std.bq* self, std.br* where, std.bj* message, std.bp* parameters) => throw new NotImplementedException();

    internal static unsafe void cba(int address, std.br* entry) => throw new NotImplementedException();

    internal static unsafe void apo(std.bq* self) => throw new NotImplementedException();

    internal static unsafe void anp(UDEErrorSignal* self, std.bj* message, std.bp* parameters) => throw new NotImplementedException();

    internal static unsafe void amr(UDESignal* self) => throw new NotImplementedException();

    internal static unsafe void anu(UDESignalFactory* self) => throw new NotImplementedException();
}
