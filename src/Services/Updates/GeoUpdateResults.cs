using FirewallToolkit.Common;
using MaxMind.Db;
using System.IO.Compression;
using System.Net.Http;

namespace FirewallToolkit.Services.Updates;

/// <summary>
/// Progress of a GeoLite2 download, for display.
/// </summary>
public sealed record GeoDownloadProgress(
    string Phase,
    int FileIndex,
    int FileCount,
    double FileProgress,
    long Bytes,
    long TotalBytes,
    double SpeedBps);

public enum GeoCheckStatus
{
    UpToDate,
    UpdateAvailable,
    Failed
}

/// <summary>Result of a local-vs-remote freshness check.</summary>
public sealed class GeoCheckResult
{
    public GeoCheckStatus Status { get; init; }
    public string LocalDate { get; init; } = "";
    public string RemoteDate { get; init; } = "";
    public string? ErrorMessage { get; init; }
}
