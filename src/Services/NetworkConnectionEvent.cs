namespace FirewallToolkit.Services;

/// <summary>A single observed network connection.</summary>
internal sealed record NetworkConnectionEvent(
    DateTime Time,
    int Pid,
    NetFamily Family,
    string RemoteIp,
    int RemotePort,
    string Protocol);
