/*
 * Runs one scan about every three seconds until the token is cancelled. Each scan takes a fresh
 * netstat PID map and a fresh PID-to-name cache, then walks TCP listeners, UDP listeners and
 * active TCP connections in that order. Each new endpoint gets a geo lookup and is passed to the
 * callback. The seen set outlives the scans, so a port that closes and reopens is not reported
 * again during the same call.
 */
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using FirewallToolkit.Common;
using FirewallToolkit.Resources;

namespace FirewallToolkit.Services;

/// <summary>
/// Streams currently-listening / active TCP and UDP ports to a
/// callback. Each scan builds a snapshot of <c>netstat</c> output first so
/// every endpoint can be tagged with its owning PID and executable
/// without invoking <c>netstat</c> per row. Endpoints are de-duplicated
/// across scans, so each one is reported only once.
/// </summary>
internal static class PortListingService
{
    public static async Task RunAsync(GeoIpService geoIp, Action<ListeningPort> onEntry, CancellationToken ct)
    {
        AppLogger.Info(Strings.Utilities_Ports_Starting);
        // Listener keys carry a protocol prefix and connection keys use the local->remote form, so
        // the three kinds never collide in this shared set.
        var seen = new HashSet<string>();
        while (!ct.IsCancellationRequested)
        {
            try
            {
                var globalProps = IPGlobalProperties.GetIPGlobalProperties();
                var pidMap = BuildNetstatPidMap();
                // Scoped to one scan, so a PID reused by another process later gets its name
                // resolved again.
                var nameByPid = new Dictionary<int, string>();

                var tcpListeners = globalProps.GetActiveTcpListeners();
                AppLogger.Debug($"PortListing: {tcpListeners.Length} TCP listeners");
                foreach (var ep in tcpListeners)
                {
                    // The resulting OperationCanceledException is caught below and ends the loop
                    // without logging an error.
                    ct.ThrowIfCancellationRequested();
                    var key = $"TCP|{ep.Address}|{ep.Port}";
                    if (!seen.Add(key)) continue;

                    var (procName, pid) = GetProcessForPort(pidMap, nameByPid, ep.Port, "TCP");
                    var geo = await geoIp.LookupAsync(ep.Address.ToString(), ct);
                    onEntry(new ListeningPort("TCP", ep.Address.ToString(), ep.Port, procName, pid, geo.Country, geo.City, geo.Isp, geo.Dns));
                }

                var udpListeners = globalProps.GetActiveUdpListeners();
                AppLogger.Debug($"PortListing: {udpListeners.Length} UDP listeners");
                foreach (var ep in udpListeners)
                {
                    ct.ThrowIfCancellationRequested();
                    var key = $"UDP|{ep.Address}|{ep.Port}";
                    if (!seen.Add(key)) continue;

                    var (procName, pid) = GetProcessForPort(pidMap, nameByPid, ep.Port, "UDP");
                    var geo = await geoIp.LookupAsync(ep.Address.ToString(), ct);
                    onEntry(new ListeningPort("UDP", ep.Address.ToString(), ep.Port, procName, pid, geo.Country, geo.City, geo.Isp, geo.Dns));
                }

                var tcpConns = globalProps.GetActiveTcpConnections();
                AppLogger.Debug($"PortListing: {tcpConns.Length} TCP connections");
                foreach (var conn in tcpConns)
                {
                    ct.ThrowIfCancellationRequested();
                    var remoteIp = conn.RemoteEndPoint.Address.ToString();
                    // Because both endpoints are in the key, one remote host reached from two
                    // local ports gives two entries.
                    var key = $"{conn.LocalEndPoint}->{conn.RemoteEndPoint}";
                    if (!seen.Add(key)) continue;

                    // The PID is found by the local port, because the netstat map is keyed by the
                    // port of the local address column.
                    var (procName, pid) = GetProcessForPort(pidMap, nameByPid, conn.LocalEndPoint.Port, "TCP");
                    var geo = await geoIp.LookupAsync(remoteIp, ct);
                    // Unlike the listener entries, this reports the remote address and remote
                    // port.
                    onEntry(new ListeningPort("TCP", remoteIp, conn.RemoteEndPoint.Port, procName, pid, geo.Country, geo.City, geo.Isp, geo.Dns));
                }
            }
            catch (OperationCanceledException) { break; }
            catch (Exception ex)
            {
                // Other failures are logged and the loop goes on; endpoints already emitted stay
                // in the seen set.
                AppLogger.Error(string.Format(Strings.Utilities_Ports_Error, ex.Message), ex);
            }

            try { await Task.Delay(3000, ct); } catch (OperationCanceledException) { break; }
        }
        AppLogger.Info(Strings.Utilities_Ports_Stopped);
    }

    private static Dictionary<string, int> BuildNetstatPidMap()
    {
        var map = new Dictionary<string, int>();
        try
        {
            var psi = new ProcessStartInfo
            {
                FileName = AppConstants.Platform.NetstatExe,
                Arguments = AppConstants.Platform.NetstatArgs,
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };
            using var p = Process.Start(psi);
            if (p is null) return map;
            var output = p.StandardOutput.ReadToEnd();
            // Output is read to the end before waiting, so a full output pipe cannot stall the
            // child while we wait.
            p.WaitForExit(5000);

            foreach (var line in output.Split('\n'))
            {
                var t = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (t.Length < 4) continue;
                var proto = t[0].ToUpperInvariant();
                if (proto != AppConstants.Platform.ProtocolTcp && proto != AppConstants.Platform.ProtocolUdp) continue;
                var addr = t[1];
                var colon = addr.LastIndexOf(':');
                if (colon < 0) continue;
                if (!int.TryParse(addr[(colon + 1)..], out var port)) continue;
                if (!int.TryParse(t[^1], out var pid)) continue;
                var key = proto + AppConstants.Platform.PortProtocolSeparator + port;
                // The first PID seen for a protocol and port wins, for example when IPv4 and IPv6
                // rows share a port.
                if (!map.ContainsKey(key)) map[key] = pid;
            }
        }
        catch { /* netstat failure -> empty map */ }
        // If parsing throws partway, the map holds whatever rows were parsed before the failure.
        return map;
    }

    private static (string name, int pid) GetProcessForPort(Dictionary<string, int> pidMap, Dictionary<int, string> nameCache, int port, string protocol)
    {
        var key = protocol.ToUpperInvariant() + AppConstants.Platform.PortProtocolSeparator + port;
        // PID 0 marks a port with no netstat row.
        if (!pidMap.TryGetValue(key, out var pid)) return (AppConstants.Platform.UnknownProcName, 0);

        if (nameCache.TryGetValue(pid, out var cached)) return (cached, pid);

        string name;
        // The process may have exited since the netstat run; the fallback name is cached too, so
        // it is not retried within this scan.
        try { using var proc = Process.GetProcessById(pid); name = proc.ProcessName; }
        catch { name = $"{AppConstants.Platform.UnknownPidPrefix}{pid}"; }

        nameCache[pid] = name;
        return (name, pid);
    }
}
