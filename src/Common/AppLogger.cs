namespace FirewallToolkit.Common;

public sealed class LogEntry
{
    public DateTime Time { get; init; } = DateTime.Now;
    public string Level { get; init; } = "INFO";
    public string Message { get; init; } = string.Empty;
    /// <summary>
    /// The text an export writes in place of Message: the message with the exception's details.
    /// Null when there is nothing to add.
    /// </summary>
    public string? ExportMessage { get; init; }

    public override string ToString() => $"[{Time:HH:mm:ss}] {Message}";
}

/// <summary>
/// Application log. Safe to call from any thread; OnLog is raised on the calling thread,
/// but not again for an entry logged by an OnLog handler on that thread.
/// </summary>
public static class AppLogger
{
    private static readonly object Sync = new();
    private static readonly HashSet<string> Seen = new();
    [ThreadStatic] private static bool _raising;

    public static bool IsDebugEnabled { get; set; }
    /// <summary>
    /// While on, a message that was already logged since the last reset is dropped.
    /// </summary>
    public static bool DeduplicationEnabled { get; set; }

    public static event Action<LogEntry>? OnLog;

    public static void ResetDeduplication()
    {
        lock (Sync) Seen.Clear();
    }

    public static void Debug(string message)
    {
        if (IsDebugEnabled) Write("DEBUG", message, null);
    }

    public static void Info(string message, Exception? ex = null) => Write("INFO", message, ex);

    public static void Warn(string message) => Write("WARN", message, null);

    public static void Error(string message, Exception? ex = null) => Write("ERROR", message, ex);

    private static void Write(string level, string message, Exception? ex)
    {
        lock (Sync)
        {
            if (DeduplicationEnabled && !Seen.Add(message))
                return;
        }
        var entry = new LogEntry
        {
            Time = DateTime.Now,
            Level = level,
            Message = message,
            ExportMessage = ex == null ? null : message + Environment.NewLine + ex,
        };
        System.Diagnostics.Debug.WriteLine($"[{entry.Time:HH:mm:ss}] {level} {message}");
        if (_raising) return;
        _raising = true;
        try { OnLog?.Invoke(entry); }
        finally { _raising = false; }
    }
}
