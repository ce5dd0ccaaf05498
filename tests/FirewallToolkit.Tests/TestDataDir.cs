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
    /// The checkout's root: the folder that holds .ci.
    /// </summary>
    public static string RepoRoot
    {
        get
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(System.IO.Path.Combine(dir.FullName, ".ci")))
                dir = dir.Parent!;
            return dir.FullName;
        }
    }

    /// <summary>
    /// The shared test data folder beside the checkout (../shared/testdata).
    /// </summary>
    public static string SharedTestData => System.IO.Path.Combine(RepoRoot, "..", "shared", "testdata");

    /// <summary>
    /// Puts stubs/ (the stand-ins for ipconfig.exe and netstat.exe) first on PATH and returns the
    /// PATH it had.
    /// </summary>
    public static string? PutStubsOnPath()
    {
        var path = Environment.GetEnvironmentVariable("PATH");
        Environment.SetEnvironmentVariable("PATH", System.IO.Path.Combine(RepoRoot, "stubs") + System.IO.Path.PathSeparator + path);
        return path;
    }

    /// <summary>
    /// Copies the GeoLite2 test databases to where GeoIpService reads them.
    /// </summary>
    public static void CopyGeoLiteDatabases()
    {
        File.Copy(System.IO.Path.Combine(SharedTestData, "GeoLite2-City-Test.mmdb"), AppPaths.GeoLiteCityPath);
        File.Copy(System.IO.Path.Combine(SharedTestData, "GeoLite2-ASN-Test.mmdb"), AppPaths.GeoLiteAsnPath);
    }

    public void Dispose()
    {
        try { Directory.Delete(Path, true); } catch (IOException) { }
    }
}
