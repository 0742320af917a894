using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    internal static unsafe bool axq(CDownloadingTrackResult* self) => throw new NotImplementedException();

    internal static unsafe void axs(CDownloadingTrackResult* self, int* percent, ATL.gm* status) => throw new NotImplementedException();

    internal static unsafe bool axw(CDownloadingTrackResult* self) => throw new NotImplementedException();

    internal static unsafe bool bhl(CSearchDownloadJob* self) => throw new NotImplementedException();

    internal static unsafe void bhn(CSearchDownloadJob* self) => throw new NotImplementedException();

    internal static unsafe void bjb(SearchMusic.CDownloadDataHelper* self) => throw new NotImplementedException();
}
