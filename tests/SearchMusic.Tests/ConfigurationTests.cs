/*
 * Checks that a flag set through SetConfigBool reads back through GetConfigBool, that a name never
 * set reads as false and 0, and that a double stored straight into Config's dictionary comes back
 * through GetConfigDouble.
 */
using BelsaTra.BaseServicesNet;
using Xunit;

public unsafe class ConfigurationTests
{
    [Fact]
    public void Configuration()
    {
        ATL.CStringT flag = DownloadProgressTests.Text("ShowCovers");
        Module1.SetConfigBool(&flag, true);
        Assert.True(Module1.GetConfigBool(&flag));
        Module1.SetConfigBool(&flag, false);
        Assert.False(Module1.GetConfigBool(&flag));

        ATL.CStringT unset = DownloadProgressTests.Text("NeverSet");
        Assert.False(Module1.GetConfigBool(&unset));
        Assert.Equal(0d, Module1.GetConfigDouble(&unset));

        // A double as the settings hold it.
        ((Config)Config.Instance).values["Volume"] = 0.75;
        ATL.CStringT volume = DownloadProgressTests.Text("Volume");
        Assert.Equal(0.75, Module1.GetConfigDouble(&volume));
    }
}
