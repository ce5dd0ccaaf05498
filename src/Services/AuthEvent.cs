namespace FirewallToolkit.Services;

/// <summary>One parsed security-log event enriched with geo data.</summary>
internal sealed record AuthEvent(
    DateTime Time,
    string SourceIp,
    string Country,
    string City,
    string Isp,
    string EventTag,
    string LogonType,
    string UserName,
    string Domain,
    string Workstation,
    string AuthPkg,
    string Dns);
