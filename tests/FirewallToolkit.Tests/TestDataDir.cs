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

    /// <summary>
    /// The shared test data folder beside the checkout (../shared/testdata).
    /// </summary>
    public static string SharedTestData
    {
        get
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !Directory.Exists(System.IO.Path.Combine(dir.FullName, ".ci")))
                dir = dir.Parent;
            return System.IO.Path.Combine(dir!.FullName, "..", "shared", "testdata");
        }
    }

    public void Dispose()
    {
        try { Directory.Delete(Path, true); } catch (IOException) { }
    }
}
