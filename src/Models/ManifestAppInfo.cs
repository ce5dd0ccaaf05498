namespace FirewallToolkit.Models;

/// <summary>
/// The app release the remote manifest offers.
/// </summary>
public sealed class ManifestAppInfo
{
    public string Version { get; set; } = string.Empty;
    public string Url { get; set; } = string.Empty;
}
