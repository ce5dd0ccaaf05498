namespace FirewallToolkit.Services;

/// <summary>Represents a single network connection entry.</summary>
internal sealed record NetstatEntry(
    string Proto,
    string LocalAddr,
    string Interface,
    int LocalPort,
    string RemoteAddr,
    int RemotePort,
    string State,
    int Pid,
    string ProcessName,
    string Country,
    string City,
    string Isp,
    string Dns,
    string FullPath = "");
