namespace FirewallToolkit.Services;

/// <summary>Represents a single network connection entry.</summary>
internal sealed record NetstatEntry(
    string Proto,
    string LocalAddr,
    string InterfaceName,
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
    string ProcessPath = "");
