using System.IO;
using System.Text.Json;

namespace FirewallToolkit.Common;

/// <summary>
/// User settings, kept as JSON in AppPaths.ConfigPath.
/// </summary>
internal sealed class AppConfig
{
    private static readonly JsonSerializerOptions JsonOpts = new() { WriteIndented = true };

    public bool DebugLogging { get; set; }
    public string? Language { get; set; }
    public string Theme { get; set; } = "Dark";
    public string LicenseServerUrl { get; set; } = "https://toolkit.firewall.cx/api/license";
    public string PublicIpUrl { get; set; } = "https://api.ipify.org";
    /// <summary>
    /// Mirror of the GeoLite2 databases, countries.zip and the app's manifest.json; ends with '/'.
    /// </summary>
    public string UpdateMirrorUrl { get; set; } = "https://geodata-mirror.example/data/maxmind/";

    /// <summary>
    /// A missing or unreadable file gives the defaults.
    /// </summary>
    public static AppConfig Load()
    {
        try
        {
            if (File.Exists(AppPaths.ConfigPath))
                return JsonSerializer.Deserialize<AppConfig>(File.ReadAllText(AppPaths.ConfigPath)) ?? new();
        }
        catch (Exception ex)
        {
            AppLogger.Warn("[Config] Could not read settings: " + ex.Message);
        }
        return new();
    }

    public void Save()
    {
        try
        {
            File.WriteAllText(AppPaths.ConfigPath, JsonSerializer.Serialize(this, JsonOpts));
        }
        catch (Exception ex)
        {
            AppLogger.Error("[Config] Could not save settings: " + ex.Message, ex);
        }
    }
}
