/*
 * Checks that AppConfig values written by Save come back from Load in a temporary data folder. The
 * collection keeps the TestDataDir tests from running in parallel.
 */
using FirewallToolkit.Common;

namespace FirewallToolkit.Tests;

[Collection(TestDataDir.Name)]
public class AppConfigTests
{
    [Fact]
    public void SavedValuesComeBackAfterLoad()
    {
        using var dir = new TestDataDir();
        new AppConfig { DebugLogging = true, Language = "es", Theme = "Light" }.Save();

        var loaded = AppConfig.Load();

        Assert.True(loaded.DebugLogging);
        Assert.Equal("es", loaded.Language);
        Assert.Equal("Light", loaded.Theme);
    }
}
