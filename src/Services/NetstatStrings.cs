/*
 * Holds the fixed texts NetstatService uses: interface labels, log lines, connection state names,
 * process names, wildcard addresses and protocol labels, kept as constants so every caller shares
 * one spelling.
 */
namespace FirewallToolkit.Services;

/// <summary>Labels and log texts of NetstatService.</summary>
internal static class NetstatStrings
{
    public const string AllInterfaces = "All interfaces";
    public const string LoopbackInterface = "Loopback";
    public const string LogMonitoringStarted = "[Netstat] Monitoring started";
    public const string LogEtwFeedStarted = "[Netstat] Kernel ETW connection feed started";
    /// <summary>
    /// This text ends in ': ' so an error message can follow it, and LogContinuingWithPolling
    /// starts with ' - ' so it reads as the tail after such a message.
    /// </summary>
    public const string LogEtwFeedUnavailable = "[Netstat] Kernel ETW feed unavailable: ";
    public const string LogContinuingWithPolling = " - continuing with table polling only";
    public const string LogEtwEventFailed = "[Netstat] ETW event handling failed: ";
    public const string LogPollFailed = "[Netstat] Poll failed: ";
    public const string LogMonitoringStopped = "[Netstat] Monitoring stopped";

    /// <summary>
    /// StateEtw is not a TCP state; the constants after it are the TCP connection states as netstat
    /// prints them.
    /// </summary>
    public const string StateEtw = "ETW";
    public const string StateClosed = "CLOSED";
    public const string StateListening = "LISTENING";
    public const string StateSynSent = "SYN_SENT";
    public const string StateEstablished = "ESTABLISHED";
    public const string StateTimeWait = "TIME_WAIT";
    public const string StateFinWait1 = "FIN_WAIT_1";
    public const string StateFinWait2 = "FIN_WAIT_2";
    public const string StateCloseWait = "CLOSE_WAIT";
    public const string StateLastAck = "LAST_ACK";
    public const string StateClosing = "CLOSING";
    public const string StateSynReceived = "SYN_RECEIVED";
    public const string StateDeleteTcb = "DELETE_TCB";
    public const string SystemProcessName = "System";
    public const string IdleProcessName = "System Idle Process";
    /// <summary>
    /// These are the unspecified IPv4 and IPv6 addresses; Ipv6AnyBracketed is the bracketed form
    /// used when a port follows an IPv6 address.
    /// </summary>
    public const string Ipv4Any = "0.0.0.0";
    public const string Ipv6Any = "::";
    public const string ProtocolTcp = "TCP";
    public const string ProtocolUdp = "UDP";
    public const string ProtocolTcpV6 = "TCPv6";
    public const string ProtocolUdpV6 = "UDPv6";
    public const string Ipv6AnyBracketed = "[::]";
}
