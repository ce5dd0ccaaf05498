/*
 * Exercises three update services against a LoopbackServer. CountriesUpdateService unpacks a zip
 * of zone files. GeoUpdateService checks and downloads databases, keeps the release date through
 * ManifestService and judges staleness from that date. AppUpdateService must refuse bad packages
 * without touching AppPaths.InstallRoot.
 */
using System.IO;
using System.Net.Http;
using System.Text;
using FirewallToolkit.Common;
using FirewallToolkit.Services.Updates;

namespace FirewallToolkit.Tests;

[Collection(TestDataDir.Name)]
public class UpdatesTests
{
    /// <summary>
    /// Report records the stage at once. Progress&lt;T&gt; would instead post its callback through
    /// the synchronization context, and stages might then be incomplete when RunUpdateAsync
    /// returns.
    /// </summary>
    private sealed class SyncProgress(List<AppUpdateStage> stages) : IProgress<AppUpdateProgress>
    {
        public void Report(AppUpdateProgress value) => stages.Add(value.Stage);
    }

    [Fact]
    public async Task CountriesZipZoneFilesAreExtractedAndCounted()
    {
        using var dir = new TestDataDir();
        using var server = new LoopbackServer(new() { ["countries.zip"] = LoopbackServer.Zip("ru.zone", "asn/as13335.zone") });

        int zones = await CountriesUpdateService.UpdateFromZipAsync(
            server.Url + "countries.zip", AppPaths.CountriesDir, new HttpClient(), _ => { }, default);

        // The count includes the zone in the asn subfolder, not only top-level files.
        Assert.Equal(2, zones);
        // Zip writes each entry's name as its content, which shows the file was extracted from the
        // archive.
        Assert.Equal("ru.zone", File.ReadAllText(Path.Combine(AppPaths.CountriesDir, "ru.zone")));
        Assert.True(File.Exists(Path.Combine(AppPaths.CountriesDir, "asn", "as13335.zone")));
    }

    [Fact]
    public async Task GeoDownloadKeepsTheReleaseDateThatStalenessFollows()
    {
        using var dir = new TestDataDir();
        // Today's UTC date serves as the remote release date, in the same yyyyMMdd form that
        // ManifestService stores.
        var today = DateTime.UtcNow.ToString("yyyyMMdd");
        using var server = new LoopbackServer(new()
        {
            ["geolite2_data.txt"] = Encoding.ASCII.GetBytes(today),
            ["asn.mmdb"] = [1],
            ["dbip.mmdb"] = [2],
            ["countries.zip"] = LoopbackServer.Zip("ru.zone"),
            ["manifest.json"] = """{"app":{"version":"2.0.0","url":"http://127.0.0.1/app.zip"}}"""u8.ToArray(),
        });
        new AppConfig { UpdateMirrorUrl = server.Url }.Save();
        // A fresh data directory has no local date yet, so the databases count as stale for a
        // 7-day limit.
        Assert.True(GeoUpdateService.IsLocalStale(7));

        var check = await GeoUpdateService.CheckAsync();
        Assert.Equal(GeoCheckStatus.UpdateAvailable, check.Status);
        Assert.True(await GeoUpdateService.DownloadAsync(check.RemoteDate));

        Assert.Equal(today, ManifestService.LoadLocalGeoDate());
        Assert.False(GeoUpdateService.IsLocalStale(7));
        Assert.True(File.Exists(Path.Combine(AppPaths.CountriesDir, "ru.zone")));
        // Storing a date 30 days old makes the data stale again. Staleness therefore follows the
        // stored release date, not when the files were written.
        await ManifestService.SaveLocalGeoDateAsync(DateTime.UtcNow.AddDays(-30).ToString("yyyyMMdd"));
        Assert.True(GeoUpdateService.IsLocalStale(7));
        Assert.Equal("2.0.0", (await ManifestService.GetRemoteAppInfoAsync())?.Version);
    }

    [Theory]
    [InlineData("readme.txt")]
    [InlineData("../pkg-escaped/readme.txt")]
    public async Task PackageWithoutTheAppOrWithAnEscapingEntryIsRefused(string entry)
    {
        using var server = new LoopbackServer(new() { ["app.zip"] = LoopbackServer.Zip(entry) });
        // File names joined with their write ticks show whether the install folder changed at all.
        string InstallFiles() => string.Join("|", Directory.GetFiles(AppPaths.InstallRoot)
            .Select(f => f + File.GetLastWriteTimeUtc(f).Ticks));
        var before = InstallFiles();
        var stages = new List<AppUpdateStage>();

        bool launched = await AppUpdateService.RunUpdateAsync(server.Url + "app.zip", "1.0", "2.0", new SyncProgress(stages));

        Assert.False(launched);
        // The last reported stage is Failed, so no later stage followed the refusal.
        Assert.Equal(AppUpdateStage.Failed, stages[^1]);
        Assert.Equal(before, InstallFiles());
        // The ".." entry must not have produced a pkg-escaped folder under UpdatesDir.
        Assert.False(Directory.Exists(Path.Combine(AppPaths.UpdatesDir, "pkg-escaped")));
        // Directory.Delete throws when the folder is missing, so this line also requires the
        // update run to have created UpdatesDir.
        Directory.Delete(AppPaths.UpdatesDir, true);
    }
}
