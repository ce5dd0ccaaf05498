/*
 * Describes one snapshot of an app update's progress: its stage, a 0 to 1 fraction, detail text,
 * byte counts and speed, all set once through init-only properties.
 */
namespace FirewallToolkit.Services.Updates;

public enum AppUpdateStage
{
    PreparingFolder,
    Downloading,
    Extracting,
    PreparingUpdater,
    LaunchingUpdater,
    Failed
}

public sealed class AppUpdateProgress
{
    public AppUpdateStage Stage { get; init; }

    /// <summary>0.0 - 1.0</summary>
    public double Percent { get; init; }

    public string Detail { get; init; } = "";

    public long Bytes { get; init; }

    public long TotalBytes { get; init; } = -1;

    public double SpeedBps { get; init; }
}
