using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    // Received bytes at +8, total bytes at +16 (0 until the size is known), status text at +24.
    internal static unsafe bool HasKnownSize(CDownloadingTrackResult* self)
    {
        return *(long*)((byte*)self + 16) > 0L;
    }

    internal static unsafe void GetPercentAndStatus(CDownloadingTrackResult* self, int* percent, ATL.CStringT* status)
    {
        *percent = CalculatePercent(self, *(long*)((byte*)self + 8), *(long*)((byte*)self + 16));
        AssignCString(status, GetStringBuffer((ATL.CSimpleStringT*)((byte*)self + 24)));
    }

    internal static unsafe bool IsDownloadComplete(CDownloadingTrackResult* self)
    {
        return HasKnownSize(self) && *(long*)((byte*)self + 8) >= *(long*)((byte*)self + 16);
    }

    // The started flag is at +4.
    internal static unsafe bool CanStartJob(CSearchDownloadJob* self)
    {
        return !*(bool*)((byte*)self + 4);
    }

    internal static unsafe void MarkJobStarted(CSearchDownloadJob* self)
    {
        *(bool*)((byte*)self + 4) = true;
    }

    // Members go in reverse order: the shared pointer, the duplicates handle, the link-data handle.
    internal static unsafe void DestroyDownloadDataHelper(SearchMusic.CDownloadDataHelper* self)
    {
        ReleaseSharedPointer((boost.gg*)((byte*)self + 8));
        FreeHandle((DuplicatesInfoHandle*)((byte*)self + 4));
        FreeHandle((LinkDataHandle*)self);
    }
}
