/*
 * Carries one session's user, client, state, times and traffic counts as a record that compares by
 * value.
 */
using System;

namespace FirewallToolkit.Services;

/// <summary>
/// The four timestamps may be null; IdleTime and the byte counts cannot.
/// </summary>
internal sealed record RdpSession(
    int SessionId,
    string UserName,
    string Domain,
    string ClientName,
    string ClientIp,
    string NetworkIp,
    string State,
    string Protocol,
    int ClientBuild,
    string Resolution,
    DateTime? LogonTime,
    DateTime? ConnectTime,
    DateTime? DisconnectTime,
    DateTime? LastInputTime,
    TimeSpan IdleTime,
    long IncomingBytes,
    long OutgoingBytes);
