using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Runtime.ExceptionServices;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FirewallToolkit.Common;

namespace FirewallToolkit.Services.Updates;

/// <summary>
/// Checks for and downloads updated MaxMind GeoLite2 .mmdb databases
/// from a public mirror. The remote version is the MaxMind
/// release date (YYYYMMDD), read from <c>geolite2_data.txt</c>; the local
/// version is the release date of the downloaded databases. The databases
/// update roughly weekly.
///
/// The download itself lives here (this layer) rather than in the viewmodel.
/// It streams through a <see cref="FileStream"/> in 80&#160;KB chunks and
/// publishes <see cref="GeoDownloadProgress"/> with a byte-rate, so memory
/// use is constant regardless of file size.
/// </summary>
public static class GeoUpdateService
{
    private static readonly string[] DbFiles =
    {
        "asn.mmdb",
        "dbip.mmdb",
    };

    /// <summary>Host hosting the databases.</summary>
    private static string BaseUrl => AppConfig.Load().UpdateMirrorUrl;

    /// <summary>Version/date file at the base URL.</summary>
    private const string RemoteDateFile = "geolite2_data.txt";

    /// <summary>Country data archive, delivered via the same mirror as the
    /// mmdbs.</summary>
    private const string CountriesZipFile = "countries.zip";

    /// <summary>
    /// One shared client serves every request, including the country download. The 10-minute
    /// timeout covers each whole request.
    /// </summary>
    private static readonly HttpClient _http = new HttpClient
    {
        Timeout = TimeSpan.FromMinutes(10)
    };

    private static string GeoDir => AppPaths.UserDataDir;

    /// <summary>
    /// Reads the GeoLite2 release date (YYYYMMDD) of the local databases
    /// from manifest.json. Empty string means "unknown" — notably for data
    /// seeded from the bundled DB-IP build, which must never be flagged
    /// stale.
    /// </summary>
    public static string GetLocalDate()
        => ManifestService.LoadLocalGeoDate();

    /// <summary>
    /// Whether the local databases are old enough to be worth a remote
    /// check: true if there's no known local date, or it's at least
    /// <paramref name="intervalDays"/> old. Parses the manifest's
    /// YYYYMMDD date — deliberately independent of file-copy timestamps,
    /// which a fresh install or reinstall resets.
    /// </summary>
    public static bool IsLocalStale(int intervalDays)
        => !DateTime.TryParseExact(GetLocalDate(), "yyyyMMdd",
                CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d)
           || (DateTime.UtcNow.Date - d.Date).TotalDays >= intervalDays;

    /// <summary>
    /// Renders a YYYYMMDD release date as dd-MM-yyyy for display; returns
    /// "Unknown" for anything that's not a valid 8-digit date (e.g. the
    /// empty unknown-local marker).
    /// </summary>
    public static string FormatDate(string yyyymmdd)
        => yyyymmdd.Length == 8 && yyyymmdd.All(char.IsDigit)
            ? $"{yyyymmdd.Substring(6, 2)}-{yyyymmdd.Substring(4, 2)}-{yyyymmdd.Substring(0, 4)}"
            : "Unknown";

    /// <summary>
    /// Reads the remote release date (YYYYMMDD) from geolite2_data.txt.
    /// No HEAD request is needed — the file itself carries the date.
    /// </summary>
    public static async Task<GeoCheckResult> CheckAsync(CancellationToken ct = default)
    {
        try
        {
            string body = (await _http.GetStringAsync(BaseUrl + RemoteDateFile, ct)).Trim();
            // The remote body must be exactly 8 digits before the ordinal comparison below,
            // because a longer or non-numeric string would not order the same way as a date.
            if (body.Length != 8 || !body.All(char.IsDigit))
                return new GeoCheckResult
                {
                    Status = GeoCheckStatus.Failed,
                    ErrorMessage = $"Unexpected remote date format: '{body}'"
                };

            string localDate = GetLocalDate();
            // Lexicographic comparison is safe for YYYYMMDD.
            var status = string.Compare(body, localDate, StringComparison.Ordinal) > 0
                ? GeoCheckStatus.UpdateAvailable
                : GeoCheckStatus.UpToDate;

            return new GeoCheckResult
            {
                Status = status,
                LocalDate = localDate,
                RemoteDate = body
            };
        }
        catch (Exception ex)
        {
            // Any failure, including cancellation, is returned as a Failed result rather than
            // thrown.
            AppLogger.Debug($"GeoUpdateService: date check failed — {ex.Message}");
            return new GeoCheckResult
            {
                Status = GeoCheckStatus.Failed,
                ErrorMessage = ex.Message
            };
        }
    }

    /// <summary>
    /// Downloads fresh copies of all .mmdb files via a temporary file plus
    /// a final move. Progress is reported per-file and per-chunk with a
    /// byte rate.
    /// </summary>
    public static async Task<bool> DownloadAsync(
        string remoteDate,
        IProgress<GeoDownloadProgress>? progress = null,
        CancellationToken ct = default)
    {
        // The data directory must exist before any temp file is created in it.
        Directory.CreateDirectory(GeoDir);

        // Temp files live in the destination dir so the final File.Move is
        // an atomic same-volume rename rather than a copy across volumes.
        string[] tmpFiles = DbFiles
            .Select(f => Path.Combine(GeoDir, f + ".tmp"))
            .ToArray();
        // Databases + country zones, so combined progress maps 1:1 onto
        // the fileIndex we report below.
        int fileCount = DbFiles.Length + 1;

        try
        {
            for (int i = 0; i < DbFiles.Length; i++)
            {
                string fileName = DbFiles[i];
                string tmpPath = tmpFiles[i];
                string dstPath = Path.Combine(GeoDir, fileName);

                using (HttpResponseMessage response = await _http.GetAsync(
                    BaseUrl + fileName,
                    HttpCompletionOption.ResponseHeadersRead,
                    ct))
                {
                    response.EnsureSuccessStatusCode();

                    // A missing Content-Length becomes -1, and the fraction then stays 0 until the
                    // final tick forces it to 1.
                    long totalBytes = response.Content.Headers.ContentLength ?? -1L;

                    await using (Stream src = await response.Content.ReadAsStreamAsync(ct))
                    await using (FileStream dst = File.Create(tmpPath))
                    {
                        byte[] buf = new byte[81920];
                        long read = 0L;

                        // Rate tracker — emits at most ~4/s so the UI can show
                        // a throughput figure that doesn't jitter on every chunk.
                        var sw = Stopwatch.StartNew();
                        const double RateWindow = 0.25;
                        long windowBytes = 0L;
                        TimeSpan windowStart = TimeSpan.Zero;
                        double speed = 0d;  // bytes/sec, last computed

                        int n;
                        // Each chunk is written to the temp file before the byte count or rate
                        // advances, so a progress report never counts bytes that are not yet on
                        // disk. The loop ends when ReadAsync returns 0; a short read is written in
                        // full through its length n.
                        while ((n = await src.ReadAsync(buf, ct)) > 0)
                        {
                            await dst.WriteAsync(buf.AsMemory(0, n), ct);
                            read += n;

                            TimeSpan now = sw.Elapsed;
                            double elapsed = (now - windowStart).TotalSeconds;
                            if (elapsed >= RateWindow)
                            {
                                // The rate covers only the bytes since the last report. For
                                // example, 2,000,000 bytes read, 1,500,000 at the previous report,
                                // and 0.25 s elapsed give 2,000,000 bytes/sec.
                                speed = (read - windowBytes) / elapsed;
                                windowBytes = read;
                                windowStart = now;

                                progress?.Report(new GeoDownloadProgress(
                                    fileName, i, fileCount,
                                    totalBytes > 0 ? (double)read / totalBytes : 0.0,
                                    read, totalBytes, speed));
                            }
                        }
                        // Final per-file progress tick (fraction reported as 1).
                        progress?.Report(new GeoDownloadProgress(
                            fileName, i, fileCount, 1.0, read, totalBytes, speed));
                    }
                }

                // Swap: old file replaced by the fully-downloaded tmp.
                if (File.Exists(dstPath))
                    File.Delete(dstPath);
                // The move runs only after both streams are disposed, so the temp file is fully
                // flushed and no longer open when it takes the destination name.
                File.Move(tmpPath, dstPath);
            }

            // Record the downloaded release date so the next check compares
            // against it rather than the (potentially older) file timestamp.
            await ManifestService.SaveLocalGeoDateAsync(remoteDate, ct);
            AppLogger.Debug($"GeoUpdateService: downloaded databases for {remoteDate}");

            // Geo is complete; country/ASN-zone download follows as the next
            // phase, reported through the same progress. Its failure is logged
            // but does NOT block geo success.
            try
            {
                progress?.Report(new GeoDownloadProgress(
                    "country/ASN data", DbFiles.Length, fileCount, 0.0, 0L, -1L, 0.0));

                var csw = Stopwatch.StartNew();
                long cwBytes = 0L; TimeSpan cwStart = TimeSpan.Zero; double cspeed = 0.0;
                // Country data goes to its own directory, and its progress reuses file index
                // DbFiles.Length, which is the last slot counted in fileCount.
                int zones = await CountriesUpdateService.UpdateFromZipAsync(
                    BaseUrl + CountriesZipFile,
                    AppPaths.CountriesDir,
                    _http,
                    m => AppLogger.Debug("CountriesUpdateService: " + m),
                    ct,
                    (read, total) =>
                    {
                        TimeSpan now = csw.Elapsed;
                        // This uses the same 0.25 s window as the database loop, so both phases
                        // report at a similar rate.
                        if ((now - cwStart).TotalSeconds >= 0.25)
                        {
                            cspeed = (read - cwBytes) / (now - cwStart).TotalSeconds;
                            cwBytes = read;
                            cwStart = now;
                            progress?.Report(new GeoDownloadProgress(
                                "country/ASN data", DbFiles.Length, fileCount,
                                total > 0 ? (double)read / total : 0.0,
                                read, total, cspeed));
                        }
                    });
                AppLogger.Info($"CountriesUpdateService: {zones} country/ASN zone(s) extracted");
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception zex)
            {
                AppLogger.Error($"GeoUpdateService: country/ASN zone download failed — {zex.Message}", zex);
                // non-fatal
            }

            // The method returns true once all databases have been moved and the date recorded,
            // whatever the outcome of the zone step.
            return true;
        }
        catch (OperationCanceledException)
        {
            AppLogger.Info("GeoUpdateService: Download cancelled.");
            // On cancellation, any file already moved in this run stays in place, but the manifest
            // date is written only after every database succeeds.
            return false;
        }
        catch (Exception ex)
        {
            AppLogger.Debug($"GeoUpdateService: Download failed — {ex}");
            return false;
        }
        finally
        {
            // Clean up any orphaned .tmp from a dropped transfer.
            foreach (var t in tmpFiles)
            {
                // Cleanup errors are ignored so they cannot replace the method's result or the
                // exception already in flight. A temp file that has been moved no longer exists
                // and is skipped.
                try
                {
                    if (File.Exists(t))
                        File.Delete(t);
                }
                catch
                {
                }
            }
        }
    }
}
