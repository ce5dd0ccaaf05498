using System.IO;
using FirewallToolkit.Common;

namespace FirewallToolkit.Tests;

/// <summary>
/// Points AppPaths.UserDataDir at a fresh temporary folder for one test, and removes it after.
/// Tests that use it share one collection, so they never run at the same time.
/// </summary>
public sealed class TestDataDir : IDisposable
{
    public const string Name = "UserDataDir";

    public string Path { get; } = Directory.CreateTempSubdirectory("fwtk-").FullName;

    public TestDataDir() => AppPaths.UserDataDir = Path;

    public void Dispose()
    {
        try { Directory.Delete(Path, true); } catch (IOException) { }
    }
}
