namespace FirewallToolkit.Services;

/// <summary>
/// Outcome of a firewall rule range-limit stress test: whether it succeeded, the highest number of
/// remote address ranges accepted, the number of steps taken, the elapsed time and a message.
/// </summary>
internal sealed record LimitTestResult(
    bool    Success,
    int     MaxRanges,
    int     Steps,
    long    ElapsedMs,
    string  Message);
