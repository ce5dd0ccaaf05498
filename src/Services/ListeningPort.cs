namespace FirewallToolkit.Services;

/// <summary>
/// One port row. For connection rows Address and Port are the remote endpoint.
/// </summary>
internal sealed record ListeningPort(string Protocol, string Address, int Port, string ProcessName, int Pid,
    string Country, string City, string Isp, string Dns);
