using System.IO;
using System.IO.Compression;
using System.Net.Http;

namespace FirewallToolkit.Services.Updates;

/// <summary>
/// Downloads the country/ASN zone archive and extracts its zone files.
/// </summary>
public static class CountriesUpdateService
{
    /// <param name="progress">(bytes read, total bytes or -1)</param>
    /// <returns>The number of zone files extracted.</returns>
    public static async Task<int> UpdateFromZipAsync(
        string url,
        string targetDir,
        HttpClient http,
        Action<string> log,
        CancellationToken ct,
        Action<long, long>? progress = null)
    {
        using var response = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, ct);
        response.EnsureSuccessStatusCode();
        long total = response.Content.Headers.ContentLength ?? -1L;

        var zip = new MemoryStream();
        await using (var src = await response.Content.ReadAsStreamAsync(ct))
        {
            var buf = new byte[81920];
            int n;
            while ((n = await src.ReadAsync(buf, ct)) > 0)
            {
                zip.Write(buf, 0, n);
                progress?.Invoke(zip.Length, total);
            }
        }

        zip.Position = 0;
        using var archive = new ZipArchive(zip);
        Directory.CreateDirectory(targetDir);
        // Throws on an entry whose path leads outside targetDir.
        archive.ExtractToDirectory(targetDir, overwriteFiles: true);

        int zones = archive.Entries.Count(e => e.Name.Length > 0);
        log($"{zones} zone file(s) extracted to {targetDir}");
        return zones;
    }
}
