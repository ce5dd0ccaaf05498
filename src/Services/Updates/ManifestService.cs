using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using FirewallToolkit.Common;
using FirewallToolkit.Models;

namespace FirewallToolkit.Services.Updates;

/// <summary>
/// manifest.json: the local one in AppPaths.UserDataDir records the GeoLite2 release date of the
/// downloaded databases; the one on the update mirror offers the current app release.
/// </summary>
public static class ManifestService
{
    private sealed class Manifest
    {
        public string? GeoLiteDate { get; set; }
        public ManifestAppInfo? App { get; set; }
    }

    private static readonly JsonSerializerOptions JsonOpts = new(JsonSerializerDefaults.Web)
    {
        WriteIndented = true,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
    };

    private static readonly HttpClient _http = new() { Timeout = TimeSpan.FromSeconds(30) };

    private static string LocalPath => Path.Combine(AppPaths.UserDataDir, "manifest.json");

    /// <summary>
    /// The recorded release date (YYYYMMDD), or "" when unknown. Never throws.
    /// </summary>
    public static string LoadLocalGeoDate()
    {
        try
        {
            if (File.Exists(LocalPath))
                return JsonSerializer.Deserialize<Manifest>(File.ReadAllText(LocalPath), JsonOpts)?.GeoLiteDate ?? "";
        }
        catch (Exception ex)
        {
            AppLogger.Debug($"[manifest] read failed: {ex.Message}");
        }
        return "";
    }

    public static async Task SaveLocalGeoDateAsync(string yyyymmdd, CancellationToken ct = default)
    {
        await using var fs = File.Create(LocalPath);
        await JsonSerializer.SerializeAsync(fs, new Manifest { GeoLiteDate = yyyymmdd }, JsonOpts, ct);
    }

    /// <summary>
    /// The app release offered by the mirror's manifest.json ({"app":{"version":..,"url":..}}),
    /// or null when it cannot be read.
    /// </summary>
    public static async Task<ManifestAppInfo?> GetRemoteAppInfoAsync(CancellationToken ct = default)
    {
        try
        {
            var json = await _http.GetStringAsync(AppConfig.Load().UpdateMirrorUrl + "manifest.json", ct);
            return JsonSerializer.Deserialize<Manifest>(json, JsonOpts)?.App;
        }
        catch (Exception ex)
        {
            AppLogger.Debug($"[manifest] remote check failed: {ex.Message}");
            return null;
        }
    }
}
