using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Diagnostics.Tracing;
using Microsoft.Diagnostics.Tracing.Session;
using FirewallToolkit.Common;
using Timer = System.Threading.Timer;

namespace FirewallToolkit.Services;

/// <summary>
/// Real-time connection feed sourced from the Windows kernel's
/// Microsoft-Windows-Kernel-Network provider (via ETW).
///
/// We only watch the IPv4/IPv6 connect events (and the UDP send events):
///   12 = TcpIp_V4 Connect (SYN sent, successful connect)
///   28 = TcpIp_V6 Connect
///   42 = UdpIp_V4 Send
///   58 = UdpIp_V6 Send
/// For every event we extract the tuple payload PID + RemoteAddress,
/// then hand it off to the caller.
///
/// Requires admin privileges.
/// </summary>
internal sealed class KernelNetworkMonitor : IDisposable
{
    private const string SessionName = "NetGeoAudit-Capture";
    private const string ProviderName = "Microsoft-Windows-Kernel-Network";

    /// <summary>
    /// The default predicate rejects every process, so a monitor started without a filter counts
    /// events but never emits any.
    /// </summary>
    private Func<int, bool> _pidFilter = _ => false;
    private const int EmittedKeysCap = 100_000;

    /// <summary>
    /// HashSet of (processId, remoteIp) pairs that we have already emitted once
    /// this session. Kernel ETW emits a <b>Send event per packet</b>, not per
    /// flow, so without dedup the same flow would be reported repeatedly.
    /// </summary>
    private HashSet<(int ProcessId, string RemoteAddress)> _emittedKeys = new();

    /// <summary>
    /// Event IDs that represent actual "a program is talking to a remote host"
    /// events. We deliberately OBSERVE only these.
    /// </summary>
    private static readonly HashSet<int> InterestingEventIds = new()
    {
        12, // TcpIp_V4:Connect
        28, // TcpIp_V6:Connect
        42, // UdpIp_V4:Send
        58, // UdpIp_V6:Send
    };

    private TraceEventSession? _session;
    private Task? _processTask;
    private Action<NetworkConnectionEvent>? _onEvent;

    private readonly HashSet<int> _loggedSchemaIds = new();

    private bool _disposed;

    public void Start(Func<int, bool>? pidFilter, Action<NetworkConnectionEvent> onEvent)
    {
        if (_session is not null)
            throw new InvalidOperationException("KernelNetworkMonitor is already started.");

        // The filter is read on the ETW processing thread, so it is published with a volatile
        // write to make the new delegate visible there.
        Volatile.Write(ref _pidFilter, pidFilter ?? (_ => false));
        _onEvent = onEvent ?? throw new ArgumentNullException(nameof(onEvent));

        try
        {
            // Creating a session with the same fixed name and Create takes over the leftover
            // registration, and disposing it with StopOnDispose stops it, so the fresh session
            // below can be created.
            if (TraceEventSession.GetActiveSessionNames().Any(n =>
                string.Equals(n, SessionName, StringComparison.OrdinalIgnoreCase)))
            {
                // A previous crash may have left the session registered.
                using var stale = new TraceEventSession(SessionName, TraceEventSessionOptions.Create)
                {
                    StopOnDispose = true,
                };
            }
        }
        catch (Exception ex)
        {
            // A failed probe is only logged, so Start still goes on to create the real session.
            AppLogger.Debug($"[KernelNet] stale session probe: {ex.Message}");
        }

        // Counters, the dedup set and the logged schema IDs are reset so every Start reports only
        // its own run.
        _totalEvents = 0;
        _tcpConnectV4 = 0;
        _tcpConnectV6 = 0;
        _udpV4 = 0;
        _udpV6 = 0;
        _missingDaddr = 0;
        _emittedEvents = 0;
        _emittedKeys = new();
        _loggedSchemaIds.Clear();

        // The session name is a constant, so only one capture of this monitor can run on the
        // machine at a time.
        _session = new TraceEventSession(SessionName)
        {
            // Dispose = stop the session (default) so Process() returns and
            // our parse task can finish cleanly.
            StopOnDispose = true,
        };

        try
        {
            // All keywords at Verbose are requested and the narrowing to four event IDs happens in
            // the handler.
            _session.EnableProvider(ProviderName,
                TraceEventLevel.Verbose,
                matchAnyKeywords: ulong.MaxValue);

            AppLogger.Debug("[KernelNet] Microsoft-Windows-Kernel-Network provider enabled");
        }
        catch (Exception ex)
        {
            AppLogger.Error($"[KernelNet] EnableProvider failed: {ex.Message}", ex);
            // Clearing the field lets Start be called again and makes Stop a no-op after a failed
            // enable.
            try { _session.Dispose(); } catch { }
            _session = null;
            throw;
        }

        // Register a wildcard handler on the Dynamic parser and inspect
        // TraceEvent.ID ourselves. PayloadByName is resolved only when the
        // event passes the ID and PID filters.
        _session.Source.Dynamic.All += OnDynamicEvent;

        // Process() blocks until the session is stopped, so it runs on a pool thread and Stop
        // waits on this task.
        _processTask = Task.Run(() =>
        {
            // Exceptions raised after Dispose has begun are filtered out, since tearing down the
            // session can make Process() throw.
            try
            {
                _session.Source.Process();
            }
            catch (Exception ex) when (!_disposed)
            {
                AppLogger.Error($"[KernelNet] Process thread exited: {ex.Message}", ex);
            }
        });

        // Diag: print counters once after 5s so we can confirm the monitor is
        // actually receiving events and PID attribution is working.
        _diagTimer = new Timer(_ =>
        {
            // The timer fires once at 5000 ms and never repeats because the period is
            // Timeout.Infinite.
            var total = Interlocked.Read(ref _totalEvents);
            var c4 = Interlocked.Read(ref _tcpConnectV4);
            var c6 = Interlocked.Read(ref _tcpConnectV6);
            var u4 = Interlocked.Read(ref _udpV4);
            var u6 = Interlocked.Read(ref _udpV6);
            var nodaddr = Interlocked.Read(ref _missingDaddr);
            var emitted = Interlocked.Read(ref _emittedEvents);
            AppLogger.Debug($"[KernelNet] diag stats: total={total} tcp4={c4} tcp6={c6} udp4={u4} udp6={u6} missingDaddr={nodaddr} emitted={emitted}");
            if (total == 0)
                AppLogger.Warn($"[KernelNet] WARN: zero events received after 5s — provider may not be delivering");
            else if (c4 + c6 + u4 + u6 == 0)
                AppLogger.Warn($"[KernelNet] WARN: received {total} events but none of 12/28/42/58 — payload schema mismatch?");
        }, null, 5000, Timeout.Infinite);
    }

    public void Stop()
    {
        // Stop is idempotent: a second call, or a call before Start, returns here.
        if (_session is null) return;
        try { _diagTimer?.Dispose(); } catch { }
        _diagTimer = null;
        // The timer is dropped first, then the session is stopped so Process() returns before the
        // task is awaited.
        try { _session.Stop(noThrow: false); } catch { }
        try { _session.Dispose(); } catch { }
        _session = null;
        // The wait is bounded at 2 seconds, so Stop can return while the processing thread is
        // still finishing.
        try { _processTask?.Wait(2000); } catch { }
        _processTask = null;
    }

    public void Dispose()
    {
        // This is set before Stop so the exception filter in the processing task skips logging
        // shutdown errors.
        _disposed = true;
        Stop();
    }

    /// <summary>
    /// Diag counters: helps us confirm the kernel ETW pipeline is alive
    /// independent of whether our PID matcher is finding anything in the log.
    /// Written on the ETW processing thread and read by the diag timer.
    /// </summary>
    private long _totalEvents;
    private long _tcpConnectV4;
    private long _tcpConnectV6;
    private long _udpV4;
    private long _udpV6;
    private long _missingDaddr;
    private long _emittedEvents;
    private Timer? _diagTimer;

    /// <summary>
    /// Wildcard ETW handler. Fires on every kernel-network event from the
    /// provider. We bump totals first so the diag log keeps working even
    /// when the event ID is uninteresting; for the four interesting ID we
    /// check the PID filter, pull the payload, dedup, and
    /// hand the event off via the caller-supplied delegate.
    /// </summary>
    private void OnDynamicEvent(TraceEvent data)
    {
        Interlocked.Increment(ref _totalEvents);

        // Reject uninteresting events early with a cheap HashSet lookup.
        var eventId = (int)data.ID;
        if (!InterestingEventIds.Contains(eventId))
            return;

        // Payload names are logged once per event ID per Start. This set is only touched on the
        // ETW thread.
        if (_loggedSchemaIds.Add(eventId))
        {
            try
            {
                AppLogger.Debug(
                    $"[KernelNet] schema for EventID={eventId}: [{string.Join(", ", data.PayloadNames)}]");
            }
            catch { }
        }
        var isV6 = eventId == 28 || eventId == 58;
        var isUdp = eventId == 42 || eventId == 58;

        switch (eventId)
        {
            case 12: Interlocked.Increment(ref _tcpConnectV4); break;
            case 28: Interlocked.Increment(ref _tcpConnectV6); break;
            case 42: Interlocked.Increment(ref _udpV4); break;
            case 58: Interlocked.Increment(ref _udpV6); break;
        }

        // The payload's PID names the owning process; the header's ID is the context the kernel
        // logged the event in. Events with no usable process ID are dropped before the filter is
        // consulted.
        var pid = ToInt(data.PayloadByName("PID") ?? data.ProcessID);
        if (pid <= 0) return;

        // PID filter: earliest possible reject — no allocations, no string
        // parsing, no dedup bookkeeping. Read the field once into a local.
        var pidPredicate = Volatile.Read(ref _pidFilter);
        if (!pidPredicate(pid))
            return;

        // Pull the remote-address payload; the field name differs between
        // event versions, so try each known name in turn.
        var rawDest = data.PayloadByName("daddr")
                  ?? data.PayloadByName("DestAddress")
                  ?? data.PayloadByName("RemoteAddress")
                  ?? data.PayloadByName("remoteaddress");
        // A missing port payload becomes 0 via ToInt, and the event is still emitted.
        var rawPort = data.PayloadByName("dport")
                  ?? data.PayloadByName("DestPort");

        if (rawDest is null)
        {
            // Only the first event without a destination field is logged, to avoid flooding the
            // log. Every such event is still counted.
            if (Interlocked.Increment(ref _missingDaddr) == 1)
            {
                AppLogger.Warn($"[KernelNet] EventID={eventId} has no destination-IP payload field - schema changed?");
            }
            return;
        }

        if (!TryToIp(rawDest, out var remote)) return;
        if (!IsTrackable(remote)) return;

        // The port payload keeps the network byte order the kernel wrote it in.
        var remotePort = (ushort)IPAddress.NetworkToHostOrder((short)ToInt(rawPort));
        var remoteStr = remote.ToString();

        // Cap _emittedKeys so a long-running session cannot grow it unbounded.
        // When the cap is hit we drop the set and start over.
        if (_emittedKeys.Count >= EmittedKeysCap)
        {
            // After a reset, pairs that were already seen are emitted once more.
            AppLogger.Debug($"[KernelNet] _emittedKeys hit {EmittedKeysCap} - resetting session cache");
            _emittedKeys = new();
        }
        // The key ignores port and protocol, so TCP and UDP traffic from one process to one host,
        // on any port, is reported once.
        var key = (pid, remoteStr);
        if (!_emittedKeys.Add(key))
        {
            return;
        }

        var family = isV6 ? NetFamily.IPv6 : NetFamily.IPv4;
        var protocol = isUdp ? "UDP" : "TCP";

        // The event is counted before the callback runs, so it is counted even if the handler
        // throws.
        Interlocked.Increment(ref _emittedEvents);
        try
        {
            // The callback runs synchronously on the ETW thread, so a slow handler delays all
            // later events. The timestamp is local time at handling, not the event's own time.
            _onEvent?.Invoke(new NetworkConnectionEvent(
                Time: DateTime.Now,
                Pid: pid,
                Family: family,
                RemoteIp: remoteStr,
                RemotePort: remotePort,
                Protocol: protocol));
        }
        catch (Exception ex)
        {
            AppLogger.Error($"[KernelNet] OnEvent handler threw: {ex.Message}", ex);
        }
    }

    /// <summary>
    /// Convert a TraceEvent-supplied payload value to a .NET IPAddress. The
    /// ETW manifest layout for Kernel-Network IPv4 Connect is a 4-element
    /// byte array; for IPv6 it is a 16-byte. When TdhGetProperty runs it
    /// can also hand us a 4-byte int on little-endian (host-order-packed)
    /// representation. Anything else falls back to parsing its text form.
    /// </summary>
    private static bool TryToIp(object? value, out IPAddress ip)
    {
        // IPAddress.None is only a placeholder for the out value. Callers must check the return
        // value.
        ip = IPAddress.None;

        switch (value)
        {
            case IPAddress addr:
                ip = addr;
                return true;

            case string s:
                return IPAddress.TryParse(s, out ip);

            case uint ui:
                // BitConverter.GetBytes + new IPAddress keeps the
                // bytes in the order the kernel wrote them.
                ip = new IPAddress(BitConverter.GetBytes(ui));
                return true;

            case int si:
                ip = new IPAddress(BitConverter.GetBytes(si));
                return true;

            case byte[] bytes:
                // Byte arrays of any other length fall through to the text parse below.
                if (bytes.Length == 4 || bytes.Length == 16)
                {
                    ip = new IPAddress(bytes);
                    return true;
                }
                break;
        }

        // Last resort — let IPAddress.TryParse trim whatever it can.
        return IPAddress.TryParse(value?.ToString(), out ip);
    }

    /// <summary>
    /// Port payload is most often a ushort/int.
    /// Strip it down to an int for schema consistency.
    /// </summary>
    private static int ToInt(object? value) => value switch
    {
        int    i  => i,
        uint   u  => (int)u, // benign for ports
        ushort us => us,
        short  s  => s,
        _ => int.TryParse(value?.ToString(), out var n) ? n : 0,
    };

    /// <summary>
    /// Filters out "all-zero" / link-local noise that never leaves the box and
    /// never needs a DNS/geo query.
    /// </summary>
    private static bool IsTrackable(IPAddress ip)
    {
        if (IPAddress.IsLoopback(ip)) return false;

        // Check IP octets by bytes, testing the IPv4 / IPv6 layouts explicitly.
        var bytes = ip.GetAddressBytes();
        if (bytes.Length == 4)
        {
            if (bytes[0] == 0) return false;                 // 0.0.0.0/8
            if (bytes[0] == 169 && bytes[1] == 254) return false; // 169.254.0.0/16 link-local
            // The range from 224 upward covers the multicast block 224 to 239 and everything from
            // 240 to 255, including 255.255.255.255.
            if (bytes[0] >= 224)          return false;      // multicast/broadcast
        }
        else
        {
            if (ip.IsIPv6LinkLocal || ip.IsIPv6Multicast || ip.IsIPv6SiteLocal) return false;
            if (bytes.All(b => b == 0)) return false;        // :: unspecified
        }

        return true;
    }
}
