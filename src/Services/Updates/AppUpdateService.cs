/*
 * Downloads an update zip into the updates folder, extracts it and checks its layout, then copies
 * the Updater out of the package and starts it with the source and target paths. RunUpdateAsync
 * drives these steps in order and calls DownloadAsync and ExtractZip. It reports each stage
 * through the caller's progress sink and turns every failure into a Failed report plus a false
 * return. UpdatesDir is shared by all methods, and each update run wipes and recreates it.
 * CheckWriteAccess and TryElevate are separate helpers for finding out whether the folder is
 * writable and for relaunching elevated.
 */
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using FirewallToolkit.Common;

namespace FirewallToolkit.Services.Updates;

/// <summary>
/// Orchestrates self-update: download package → extract into a staging folder → copy the
/// embedded Updater out of that folder → launch it → the caller exits so
/// the Updater can swap the InstallRoot contents while nothing is locking them.
/// </summary>
public static class AppUpdateService
{
    public static string InstallRoot => AppPaths.InstallRoot;
    public static string UpdatesDir => AppPaths.UpdatesDir;

    // One HttpClient for the whole download — disposing it per call leaked sockets.
    private static readonly HttpClient _http = new() { Timeout = TimeSpan.FromMinutes(15) };

    /// <summary>
    /// Checks only whether the installer can write the folder.
    /// </summary>
    public static bool CheckWriteAccess()
    {
        try
        {
            Directory.CreateDirectory(UpdatesDir);

            // A GUID in the name means the probe never overwrites an existing file. Deleting it
            // right away leaves the folder as it was.
            var testFile = Path.Combine(UpdatesDir, $".write_test_{Guid.NewGuid():N}");
            File.WriteAllText(testFile, "x");
            File.Delete(testFile);
            return true;
        }
        catch (UnauthorizedAccessException)
        {
            // Access denied is the expected "no permission" case, so it returns false without
            // logging. Any other error is logged first.
            return false;
        }
        catch (Exception ex)
        {
            AppLogger.Debug($"[write-check] {ex.Message}");
            return false;
        }
    }

    /// <summary>
    /// Relaunches NetGeoAudit with the "runas" verb so the user gets the UAC prompt.
    /// </summary>
    public static bool TryElevate()
    {
        try
        {
            var exe = Path.Combine(InstallRoot, "NetGeoAudit.exe");
            if (!File.Exists(exe))
                exe = Environment.ProcessPath ?? "";
            if (string.IsNullOrEmpty(exe)) return false;

            // The Verb only takes effect with UseShellExecute set to true. If the user declines
            // the UAC prompt, Process.Start throws, and the catch below returns false.
            Process.Start(new ProcessStartInfo
            {
                FileName = exe,
                UseShellExecute = true,
                Verb = Constants.Commands.RunAsAdmin,
                WorkingDirectory = InstallRoot
            });
            return true;
        }
        catch (Exception ex)
        {
            AppLogger.Debug($"[elevate] launch failed: {ex.Message}");
            return false;
        }
    }

    /// <param name="downloadUrl">A zip (*.zip) asset.</param>
    /// <returns>True if the Updater was launched (caller should exit the app).</returns>
    public static async Task<bool> RunUpdateAsync(
        string downloadUrl,
        string fromVersion,
        string toVersion,
        IProgress<AppUpdateProgress> progress,
        CancellationToken ct = default)
    {
        try
        {
            progress.Report(new AppUpdateProgress { Stage = AppUpdateStage.PreparingFolder, Percent = 0 });

            // Clean working folder
            if (Directory.Exists(UpdatesDir))
            {
                // A failed delete is only logged. CreateDirectory then keeps the existing folder,
                // and later writes overwrite the files they need by name.
                try { Directory.Delete(UpdatesDir, recursive: true); }
                catch (Exception ex) { AppLogger.Debug($"[update] cleanup warning: {ex.Message}"); }
            }
            Directory.CreateDirectory(UpdatesDir);

            // The package and its extracted contents both live under UpdatesDir, so the cleanup
            // above removes whatever a previous run left behind.
            var packagePath = Path.Combine(UpdatesDir, "NetGeoAudit.zip");
            var extractDir = Path.Combine(UpdatesDir, "pkg");

            // 1. Download
            progress.Report(new AppUpdateProgress { Stage = AppUpdateStage.Downloading, Percent = 0 });
            // DownloadAsync catches everything itself, cancellation included. So a cancelled
            // download is reported here as a download failure, and at this point nothing under
            // InstallRoot has been touched.
            if (!await DownloadAsync(downloadUrl, packagePath, progress, ct).ConfigureAwait(false))
            {
                progress.Report(new AppUpdateProgress { Stage = AppUpdateStage.Failed, Detail = "Download failed — no files were changed." });
                return false;
            }

            // 2. Extract
            progress.Report(new AppUpdateProgress { Stage = AppUpdateStage.Extracting, Percent = 0 });
            // ExtractZip throws on cancellation or on an entry outside extractDir. The outer catch
            // turns that into a Failed report.
            ExtractZip(packagePath, extractDir, progress, ct);

            var payloadDir = Path.Combine(extractDir, "self-contained-app");
            var sourceExe = Path.Combine(payloadDir, "NetGeoAudit.exe");
            var sourceUpdaterApp = Path.Combine(payloadDir, "Updater", "NetGeoAudit.exe");
            var sourceUpdater = Path.Combine(payloadDir, "Updater", "NetGeoAudit.Updater.exe");

            // The three checks run in order, and only the first missing file is reported. A
            // package needs the main exe, a copy of the main exe inside Updater, and the Updater
            // exe.
            if (!File.Exists(sourceExe))
            {
                AppLogger.Debug($"[update] package missing: {sourceExe}");
                progress.Report(new AppUpdateProgress { Stage = AppUpdateStage.Failed, Detail = "Package structure was invalid." });
                return false;
            }
            if (!File.Exists(sourceUpdaterApp))
            {
                AppLogger.Debug($"[update] package missing: {sourceUpdaterApp}");
                progress.Report(new AppUpdateProgress { Stage = AppUpdateStage.Failed, Detail = "Updater was not found in the package." });
                return false;
            }

            if (!File.Exists(sourceUpdater))
            {
                AppLogger.Debug($"[update] package missing: {sourceUpdater}");
                progress.Report(new AppUpdateProgress { Stage = AppUpdateStage.Failed, Detail = "Updater executable was not found in the package." });
                return false;
            }

            // 3. Prepare & launch Updater
            progress.Report(new AppUpdateProgress { Stage = AppUpdateStage.PreparingUpdater, Percent = 0.0 });

            // The Updater runs from UpdatesDir rather than from payloadDir, which it receives as
            // its source.
            var updaterDest = Path.Combine(UpdatesDir, "NetGeoAudit.Updater.exe");
            File.Copy(sourceUpdater, updaterDest, overwrite: true);

            // Companion files the Updater needs next to it, when present
            foreach (var name in new[] { "NetGeoAudit.Updater.dll", "NetGeoAudit.Updater.runtimeconfig.json" })
            {
                var companion = Path.Combine(payloadDir, "Updater", name);
                // The companion files are optional: a missing one is skipped silently. An existing
                // copy in UpdatesDir is replaced.
                if (File.Exists(companion))
                    File.Copy(companion, Path.Combine(UpdatesDir, name), overwrite: true);
            }

            progress.Report(new AppUpdateProgress { Stage = AppUpdateStage.PreparingUpdater, Percent = 1.0 });

            // 4. Launch
            progress.Report(new AppUpdateProgress { Stage = AppUpdateStage.LaunchingUpdater, Percent = 0 });

            // ArgumentList requires UseShellExecute to be false. Each entry is passed as its own
            // argument, so install paths containing spaces arrive intact.
            var psi = new ProcessStartInfo
            {
                FileName = updaterDest,
                UseShellExecute = false,
                WorkingDirectory = UpdatesDir,
                CreateNoWindow = true
            };
            psi.ArgumentList.Add($"--launcher-pid={Environment.ProcessId}");
            psi.ArgumentList.Add(Constants.UpdateArgSource + payloadDir);
            psi.ArgumentList.Add(Constants.UpdateArgTarget + InstallRoot);
            psi.ArgumentList.Add("--from-version=" + fromVersion);
            psi.ArgumentList.Add("--to-version=" + toVersion);

            Process.Start(psi);

            progress.Report(new AppUpdateProgress { Stage = AppUpdateStage.LaunchingUpdater, Percent = 1.0 });
            // True only means the process was started. The downloaded files stay in place because
            // the Updater reads from payloadDir.
            return true;
        }
        catch (Exception ex)
        {
            AppLogger.Debug($"[update] RunUpdateAsync failed: {ex}");
            // Only the exception message goes to the progress sink. The full exception, with its
            // stack trace, goes to the debug log.
            progress.Report(new AppUpdateProgress { Stage = AppUpdateStage.Failed, Detail = ex.Message });
            return false;
        }
    }

    private static async Task<bool> DownloadAsync(string url, string dest,
        IProgress<AppUpdateProgress> progress, CancellationToken ct)
    {
        try
        {
            // With ResponseHeadersRead the call returns once headers arrive, and the body is
            // streamed to disk below instead of being buffered in memory.
            using var response = await _http
                .GetAsync(url, HttpCompletionOption.ResponseHeadersRead, ct)
                .ConfigureAwait(false);
            response.EnsureSuccessStatusCode();

            // A -1 total marks a response without Content-Length. Percent then stays at 0 and the
            // length check at the end is skipped.
            var total = response.Content.Headers.ContentLength ?? -1L;
            await using var src = await response.Content.ReadAsStreamAsync(ct).ConfigureAwait(false);
            await using var fs = File.Create(dest);

            var buf = new byte[81920];
            long downloaded = 0;
            var speedTimer = Stopwatch.StartNew();
            long lastStamp = 0;
            TimeSpan lastReport = TimeSpan.Zero;
            double lastSpeed = 0;

            int read;
            while ((read = await src.ReadAsync(buf, ct).ConfigureAwait(false)) > 0)
            {
                await fs.WriteAsync(buf.AsMemory(0, read), ct).ConfigureAwait(false);
                downloaded += read;

                var now = speedTimer.Elapsed;
                // Reports are throttled to at most one every quarter second. Speed is bytes since
                // the last report divided by the time since it. For example, 2,000,000 bytes over
                // 0.5 s gives 4,000,000 B/s.
                if ((now - lastReport).TotalSeconds >= 0.25)
                {
                    lastSpeed = (downloaded - lastStamp) / (now - lastReport).TotalSeconds;
                    lastStamp = downloaded;
                    lastReport = now;

                    progress.Report(new AppUpdateProgress
                    {
                        Stage = AppUpdateStage.Downloading,
                        Percent = total > 0 ? (double)downloaded / total : 0,
                        Bytes = downloaded,
                        TotalBytes = total,
                        SpeedBps = lastSpeed
                    });
                }
            }

            // A final report is always sent, so the UI ends at 100% even when the last chunk
            // arrived inside the throttle window.
            progress.Report(new AppUpdateProgress
            {
                Stage = AppUpdateStage.Downloading,
                Percent = total > 0 ? 1.0 : 0,
                Bytes = downloaded,
                TotalBytes = total,
                SpeedBps = lastSpeed
            });

            // A stream that ends early fails the check. For example, 9,000 of 10,000 declared
            // bytes returns false, and the partial file is left in UpdatesDir.
            return total < 0 || downloaded == total;
        }
        catch (Exception ex)
        {
            AppLogger.Debug($"[download] failed: {ex.Message}");
            return false;
        }
    }

    private static void ExtractZip(string zipPath, string destDir,
        IProgress<AppUpdateProgress> progress, CancellationToken ct)
    {
        Directory.CreateDirectory(destDir);
        using var archive = ZipFile.OpenRead(zipPath);
        var total = archive.Entries.Count;
        var done = 0;

        foreach (var entry in archive.Entries)
        {
            ct.ThrowIfCancellationRequested();

            var target = Path.Combine(destDir, entry.FullName);
            // Guard against path traversal (zip-slip): the entry must stay under destDir
            var fullTarget = Path.GetFullPath(target);
            // The trailing separator makes this a folder-prefix test, so a sibling such as "pkg2"
            // cannot pass as "pkg". For example, an entry "../x" resolves to UpdatesDir\x, which
            // does not start with "...\pkg\", so it throws.
            var fullDest = Path.GetFullPath(destDir) + Path.DirectorySeparatorChar;
            if (!fullTarget.StartsWith(fullDest, StringComparison.OrdinalIgnoreCase))
                throw new InvalidOperationException($"Blocked unsafe path: {entry.FullName}");

            // Directory entries have an empty Name because their FullName ends with a slash. For
            // those, only the folder is created and no file is extracted.
            Directory.CreateDirectory(Path.GetDirectoryName(target)!);
            if (!string.IsNullOrEmpty(entry.Name))
                entry.ExtractToFile(target, overwrite: true);

            // Progress counts every entry, directories included. For example, with 40 entries each
            // one moves Percent by 0.025.
            done++;
            progress.Report(new AppUpdateProgress
            {
                Stage = AppUpdateStage.Extracting,
                Percent = total > 0 ? (double)done / total : 0,
                Detail = entry.FullName
            });
        }
    }
}
