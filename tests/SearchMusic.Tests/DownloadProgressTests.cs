/*
 * Tests progress and state reporting for downloads, the corrector and plain jobs, with results
 * passed as ATL strings. Text builds a CStringT from a managed string and Read copies one back out
 * through its buffer.
 */
using Xunit;

public unsafe class DownloadProgressTests
{
    internal static ATL.CStringT Text(string value)
    {
        ATL.CStringT text;
        fixed (char* chars = value)
        {
            // The characters are pinned only while ConstructString runs.
            Module1.ConstructString(&text, chars);
        }

        return text;
    }

    private static string Read(ATL.CStringT* text) => new string(Module1.GetStringBuffer((ATL.CSimpleStringT*)text));

    [Fact]
    public void DownloadProgress()
    {
        var download = new CDownloadingTrackResult { received = 512, total = 2048, status = Text("Downloading") };
        ATL.CStringT status = Text(""), tooltip = Text("");
        int percent;
        Module1.GetDownloadProgress(&download, &status, &tooltip, &percent);
        // 512 of 2048 bytes received gives 25 percent.
        Assert.Equal(25, percent);
        Assert.Equal("Downloading", Read(&status));
        Assert.Equal(IPostProcessingQueue.CJob.eStates.Running, Module1.GetDownloadState(&download));
        download.received = 2048;
        // The download counts as finished once received reaches total.
        Assert.Equal(IPostProcessingQueue.CJob.eStates.Finished, Module1.GetDownloadState(&download));

        // No size yet: no percentage, and not finished even with nothing left to receive.
        var unsized = new CDownloadingTrackResult { received = 0, total = 0, status = Text("Waiting") };
        Module1.GetDownloadProgress(&unsized, &status, &tooltip, &percent);
        // A total of 0 yields -1 rather than a percentage.
        Assert.Equal(-1, percent);
        Assert.Equal(IPostProcessingQueue.CJob.eStates.Running, Module1.GetDownloadState(&unsized));

        // The corrector and a plain job: -1 and empty texts.
        ATL.CStringT cleared = Text(""), clearedTip = Text("");
        percent = 0;
        // Both calls accept a null object and reset the outputs regardless of their previous
        // contents.
        Module1.GetCorrectorProgress(null, &cleared, &clearedTip, &percent);
        Assert.Equal((-1, "", ""), (percent, Read(&cleared), Read(&clearedTip)));
        ATL.CStringT jobStatus = Text("Busy"), jobTip = Text("Tip");
        percent = 0;
        Module1.GetJobProgress(null, &jobStatus, &jobTip, &percent);
        Assert.Equal((-1, "", ""), (percent, Read(&jobStatus), Read(&jobTip)));

        var job = new CSearchDownloadJob();
        Assert.True(Module1.TryStartDownloadJob(&job));
        // A job starts only once, so a second try on the same job returns false.
        Assert.False(Module1.TryStartDownloadJob(&job));
    }
}
