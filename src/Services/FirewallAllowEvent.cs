using System;

namespace FirewallToolkit.Services;

/// <summary>
/// Represents an allowed firewall connection event.
/// </summary>
internal sealed record FirewallAllowEvent(
    DateTime Time,
    int Pid,
    string Application,
    string Direction,
    string SourceIp,
    int SourcePort,
    string DestIp,
    int DestPort,
    string Protocol,
    ulong FilterRtId,
    string FilterName,
    string ProviderName,
    string LayerName,
    string SubLayerName,
    string Action,
    string? Country,
    string? City,
    string? Isp,
    string? ReverseDns
);
