/*
 * Lists the machine's TCP and UDP endpoints for IPv4 and IPv6 from the Windows IP Helper owner-PID
 * tables, adds the owning process name, image path and interface name, and passes each new flow to
 * a callback. RunAsync builds the interface map once and then polls until cancelled. On each poll
 * the four table readers return entries, and each entry gets a flow key. Only keys missing from
 * the previous successful poll are enriched with GeoIP and DNS data and emitted. When the kernel
 * network monitor starts, its events are enriched on thread-pool tasks and sent to the same
 * callback. Flows without a cached host name are kept and checked again on later polls.
 */
using System.Net.NetworkInformation;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using FirewallToolkit.Common;

namespace FirewallToolkit.Services;

/// <summary>
/// Raw monitoring of TCP/UDP connections (IPv4 & IPv6) via iphlpapi.dll with IP-to-adapter mapping.
/// </summary>
internal static class NetstatService
{
    /// <summary>
    /// Address family values passed as ulAf to pick the IPv4 or IPv6 table; they match Winsock's
    /// AF_INET and AF_INET6.
    /// </summary>
    private const int AF_INET = 2;
    private const int AF_INET6 = 23;
    /// <summary>
    /// Limited query access, which is the right QueryFullProcessImageName needs to read an image
    /// path.
    /// </summary>
    private const int PROCESS_QUERY_LIMITED_INFORMATION = 0x1000;

    /// <summary>
    /// Returns a zero handle on failure, and GetProcessPath checks for that before any query.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern IntPtr OpenProcess(int desiredAccess, bool inheritHandle, int processId);

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool CloseHandle(IntPtr handle);

    /// <summary>
    /// Unicode marshaling fills the buffer with UTF-16 text, and size counts characters both going
    /// in and coming back.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
    private static extern bool QueryFullProcessImageName([In] IntPtr handle, [In] int flags, [Out] StringBuilder buffer, [In, Out] ref int size);

    /// <summary>
    /// Called twice per table: first with a null buffer so pdwSize reports the bytes needed, then
    /// with a buffer of that size, where a zero return means success.
    /// </summary>
    [DllImport("iphlpapi.dll", SetLastError = true)]
    private static extern int GetExtendedTcpTable(IntPtr pTcpTable, ref int pdwSize, bool bOrder, int ulAf, TCP_TABLE_CLASS tableClass, int reserved);

    [DllImport("iphlpapi.dll", SetLastError = true)]
    private static extern int GetExtendedUdpTable(IntPtr pUdpTable, ref int pdwSize, bool bOrder, int ulAf, UDP_TABLE_CLASS tableClass, int reserved);

    /// <summary>
    /// Member order sets the native values 0 to 5; only TCP_TABLE_OWNER_PID_ALL (5) is passed,
    /// which asks for every state with owning PIDs.
    /// </summary>
    private enum TCP_TABLE_CLASS : int
    {
        TCP_TABLE_BASIC_LISTENER,
        TCP_TABLE_BASIC_CONNECTIONS,
        TCP_TABLE_BASIC_ALL,
        TCP_TABLE_OWNER_PID_LISTENER,
        TCP_TABLE_OWNER_PID_CONNECTIONS,
        TCP_TABLE_OWNER_PID_ALL
    }

    /// <summary>
    /// Only UDP_TABLE_OWNER_PID (1) is passed, so each UDP row carries a PID but no module data.
    /// </summary>
    private enum UDP_TABLE_CLASS : int
    {
        UDP_TABLE_BASIC,
        UDP_TABLE_OWNER_PID,
        UDP_TABLE_OWNER_MODULE
    }

    /// <summary>
    /// Field order and sizes must match the native IPv4 row because rows are copied straight from
    /// the table buffer. Addresses keep network byte order, and each port sits in the low 16 bits,
    /// also in network order.
    /// </summary>
    private struct MIB_TCPROW_OWNER_PID
    {
        public int dwState;
        public uint dwLocalAddr;
        public int dwLocalPort;
        public uint dwRemoteAddr;
        public int dwRemotePort;
        public int dwOwningPid;
    }

    private struct MIB_UDPROW_OWNER_PID
    {
        public uint dwLocalAddr;
        public int dwLocalPort;
        public int dwOwningPid;
    }

    /// <summary>
    /// The 16-byte address arrays are marshaled inline, so Marshal.SizeOf counts them and the row
    /// stride stays right.
    /// </summary>
    private struct MIB_TCP6ROW_OWNER_PID
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] ucLocalAddr;
        public uint dwLocalScopeId;
        public uint dwLocalPort;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] ucRemoteAddr;
        public uint dwRemoteScopeId;
        public uint dwRemotePort;
        public uint dwState;
        public int dwOwningPid;
    }

    private struct MIB_UDP6ROW_OWNER_PID
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] ucLocalAddr;
        public uint dwLocalScopeId;
        public uint dwLocalPort;
        public int dwOwningPid;
    }

    /// <summary>
    /// Maps textual IP addresses to adapter names, using the same IPAddress.ToString format the
    /// table readers use for lookups. Wildcard and loopback labels are added first and are never
    /// replaced. Only adapters that are up add entries. If enumeration throws, the empty catch
    /// keeps whatever was already added.
    /// </summary>
    private static Dictionary<string, string> BuildInterfaceMap()
    {
        var map = new Dictionary<string, string>
        {
            [NetstatStrings.Ipv4Any] = NetstatStrings.AllInterfaces,
            [AppStrings.Common.IPv6Loopback] = NetstatStrings.LoopbackInterface,
            [NetstatStrings.Ipv6Any] = NetstatStrings.AllInterfaces,
            [NetstatStrings.Ipv6AnyBracketed] = NetstatStrings.LoopbackInterface
        };

        try
        {
            foreach (var nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
            {
                // Adapters that are down or disconnected add no addresses, so their endpoints
                // later get an empty interface name.
                if (nic.OperationalStatus != System.Net.NetworkInformation.OperationalStatus.Up) continue;
                var ipProps = nic.GetIPProperties();
                foreach (var addr in ipProps.UnicastAddresses)
                {
                    var family = addr.Address.AddressFamily;
                    if (family == System.Net.Sockets.AddressFamily.InterNetwork || family == System.Net.Sockets.AddressFamily.InterNetworkV6)
                    {
                        var ipStr = addr.Address.ToString();
                        // The first adapter to claim an address keeps it, so a duplicate address
                        // on a later adapter is ignored.
                        if (!map.ContainsKey(ipStr))
                        {
                            map[ipStr] = nic.Name;
                        }
                    }
                }
            }
        }
        catch {}

        return map;
    }

    /// <summary>
    /// Polls TCP and UDP tables for IPv4 & IPv6 connections every <paramref name="intervalMs"/> ms.
    /// </summary>
    public static async Task RunAsync(GeoIpService geoIp, DnsCacheService? dnsCache, int intervalMs, Action<NetstatEntry> onEntry, Action<string, string>? onDnsResolved, CancellationToken ct)
    {
        AppLogger.Info(NetstatStrings.LogMonitoringStarted);

        // Built once per run, so an adapter that comes up later leaves its endpoints with an empty
        // interface name.
        var nicMap = BuildInterfaceMap();
        // Holds the flow keys from the last successful poll; an entry is emitted only when its key
        // is missing from this set.
        var previousKeys = new HashSet<string>();
        // Survives across polls and holds emitted flows whose remote address still has no cached
        // host name, keyed by the same flow key.
        var unresolvedEntries = new Dictionary<string, NetstatEntry>();

        KernelNetworkMonitor? etwMonitor = null;
        // Lasts for the whole run and is never cleared, so a PID reused by another process keeps
        // the first name stored for it.
        var etwNameCache = new ConcurrentDictionary<int, string>();

        try
        {
            etwMonitor = new KernelNetworkMonitor();
            // The filter accepts every event. The callback only queues work, so GeoIP lookups run
            // on the thread pool and not on the monitor's delivery thread.
            etwMonitor.Start(_ => true, evt =>
            {
                if (ct.IsCancellationRequested) return;

                // The task is discarded, so its failures reach only the debug log. Passing ct
                // stops a queued task from starting once cancellation has been requested.
                _ = Task.Run(async () =>
                {
                    try
                    {
                        string country = string.Empty;
                        string city = string.Empty;
                        string isp = string.Empty;
                        string dns = string.Empty;

                        // Local remote addresses skip the lookup, so country, city, ISP and DNS
                        // stay empty.
                        if (!GeoIpService.IsLocalIp(evt.RemoteIp))
                        {
                            try
                            {
                                var geoRes = await geoIp.LookupAsync(evt.RemoteIp, ct);
                                country = geoRes.Country;
                                city = geoRes.City;
                                isp = geoRes.Isp;
                                dns = geoRes.Dns;

                                // A name from the live DNS cache replaces the DNS value from
                                // GeoIP.
                                var resolved = dnsCache?.TryResolve(evt.RemoteIp);
                                if (!string.IsNullOrEmpty(resolved))
                                {
                                    dns = resolved;
                                }
                            }
                            catch {}
                        }

                        // GetOrAdd may run the factory more than once when events for one PID
                        // arrive at the same time, but only one result is stored. PIDs 0 and 4 get
                        // fixed names without a process lookup.
                        var procName = etwNameCache.GetOrAdd(evt.Pid, pid =>
                        {
                            if (pid == 0) return NetstatStrings.IdleProcessName;
                            if (pid == 4) return NetstatStrings.SystemProcessName;
                            try
                            {
                                using var proc = Process.GetProcessById(pid);
                                return proc.ProcessName;
                            }
                            catch
                            {
                                return AppConstants.Platform.UnknownPidPrefix + pid;
                            }
                        });
                        
                        // A new dictionary per call means the image path is read again for every
                        // event.
                        var procPath = GetProcessPath(evt.Pid, new Dictionary<int, string>());
                        
                        // Any protocol other than the TCP label is treated as UDP, and the family
                        // picks the v6 variant.
                        var isV6 = evt.Family == NetFamily.IPv6;
                        var protoStr = evt.Protocol == NetstatStrings.ProtocolTcp
                            ? (isV6 ? NetstatStrings.ProtocolTcpV6 : NetstatStrings.ProtocolTcp)
                            : (isV6 ? NetstatStrings.ProtocolUdpV6 : NetstatStrings.ProtocolUdp);

                        // Event entries have no local address or port, and they skip the
                        // previous-key check, so every event is emitted even when it repeats a
                        // flow.
                        onEntry(new NetstatEntry(
                            Proto: protoStr,
                            LocalAddr: string.Empty,
                            InterfaceName: string.Empty,
                            LocalPort: 0,
                            RemoteAddr: evt.RemoteIp,
                            RemotePort: evt.RemotePort,
                            State: NetstatStrings.StateEtw,
                            Pid: evt.Pid,
                            ProcessName: procName,
                            Country: country,
                            City: city,
                            Isp: isp,
                            Dns: dns,
                            ProcessPath: procPath
                        ));
                    }
                    catch (Exception ex)
                    {
                        AppLogger.Debug(NetstatStrings.LogEtwEventFailed + ex.Message);
                    }
                }, ct);
            });
            AppLogger.Info(NetstatStrings.LogEtwFeedStarted);
        }
        catch (Exception ex)
        {
            // If the event feed fails to start, monitoring goes on with polling alone, and the
            // half-built monitor is disposed.
            AppLogger.Warn($"{NetstatStrings.LogEtwFeedUnavailable}{ex.Message}{NetstatStrings.LogContinuingWithPolling}");
            etwMonitor?.Dispose();
            etwMonitor = null;
        }

        while (!ct.IsCancellationRequested)
        {
            // Filled only during this poll; it becomes previousKeys only if the whole poll
            // succeeds.
            var currentKeys = new HashSet<string>();

            try
            {
                // An exception from any of the four readers aborts the whole poll, so nothing
                // after that point is emitted and the older key set stays for the next comparison.
                var entries = GetTcpConnections(nicMap);
                entries.AddRange(GetUdpEndpoints(nicMap));
                entries.AddRange(GetTcp6Connections(nicMap));
                entries.AddRange(GetUdp6Endpoints(nicMap));

                foreach (var entry in entries)
                {
                    var key = $"{entry.Proto}|{entry.LocalAddr}|{entry.LocalPort}|{entry.RemoteAddr}|{entry.RemotePort}|{entry.Pid}";
                    currentKeys.Add(key);

                    // If we have already alerted about this flow (GEO or DNS), skip it
                    if (previousKeys.Contains(key))
                        continue;

                    string country = string.Empty;
                    string city = string.Empty;
                    string isp = string.Empty;
                    string dns = string.Empty;
                    bool dnsFromCache = false;

                    // Empty, wildcard and local remotes are not looked up. UDP rows always carry
                    // the IPv6 wildcard as their remote, so they never get GeoIP data.
                    if (!string.IsNullOrEmpty(entry.RemoteAddr) &&
                        entry.RemoteAddr != NetstatStrings.Ipv4Any &&
                        entry.RemoteAddr != NetstatStrings.Ipv6Any &&
                        !GeoIpService.IsLocalIp(entry.RemoteAddr))
                    {
                        try
                        {
                            // Lookups run one after another for each new entry, so a poll with
                            // many new flows takes longer before the next delay. Any failure here,
                            // cancellation included, is swallowed, and the entry is emitted
                            // without enrichment.
                            var geoRes = await geoIp.LookupAsync(entry.RemoteAddr, ct);
                            country = geoRes.Country;
                            city = geoRes.City;
                            isp = geoRes.Isp;
                            dns = geoRes.Dns;

                            // Host name from the live DNS cache
                            var resolved = dnsCache?.TryResolve(entry.RemoteAddr);
                            if (!string.IsNullOrEmpty(resolved))
                            {
                                dns = resolved;
                                dnsFromCache = true;
                            }
                        }
                        catch {}
                    }

                    // The with-expression copies the record and changes only the four enrichment
                    // fields.
                    var enriched = entry with { Country = country, City = city, Isp = isp, Dns = dns };
                    // This runs on the polling path while event tasks may call onEntry at the same
                    // time, so the callback has to handle concurrent calls.
                    onEntry(enriched);

                    // Track unresolved entries to check for live DNS updates later
                    if (dnsCache != null && onDnsResolved != null && !dnsFromCache && !string.IsNullOrEmpty(entry.RemoteAddr) &&
                        entry.RemoteAddr != NetstatStrings.Ipv4Any &&
                        entry.RemoteAddr != NetstatStrings.Ipv6Any &&
                        !GeoIpService.IsLocalIp(entry.RemoteAddr))
                    {
                        // Tracked only when both the cache and the callback exist and the cache
                        // gave no name. Because of the previous-key check, a flow is added on the
                        // first poll that sees it.
                        unresolvedEntries[key] = enriched;
                    }
                }

                // Checks pending flows against the DNS cache after every successful poll,
                // including flows first seen in this poll.
                if (dnsCache != null && onDnsResolved != null && unresolvedEntries.Count > 0)
                {
                    var resolvedKeys = new List<string>();
                    foreach (var kvp in unresolvedEntries)
                    {
                        // A flow missing from this poll is dropped without a callback, even if its
                        // name never resolved.
                        if (!currentKeys.Contains(kvp.Key))
                        {
                            resolvedKeys.Add(kvp.Key);
                            continue;
                        }

                        var entry = kvp.Value;
                        var dns = dnsCache.TryResolve(entry.RemoteAddr);
                        if (!string.IsNullOrEmpty(dns))
                        {
                            // Reports the remote address and its new host name, then queues the
                            // key for removal, so each tracked flow is reported at most once.
                            onDnsResolved(entry.RemoteAddr, dns);
                            resolvedKeys.Add(kvp.Key);
                        }
                    }

                    // Keys are removed after the loop because a Dictionary can't be changed while
                    // it is being enumerated.
                    foreach (var k in resolvedKeys)
                    {
                        unresolvedEntries.Remove(k);
                    }
                }

                // Replaced only after a full successful poll; a failed poll leaves the earlier set
                // in place.
                previousKeys = currentKeys;
            }
            catch (Exception ex)
            {
                // A failed poll is logged at debug level, and the loop still waits its interval
                // before trying again.
                AppLogger.Debug($"{NetstatStrings.LogPollFailed}{ex.Message}");
            }

            try
            {
                // Cancellation during the wait ends the loop at once without another poll.
                await Task.Delay(intervalMs, ct);
            }
            catch (OperationCanceledException) { break; }
        }

        etwMonitor?.Dispose();
        AppLogger.Info(NetstatStrings.LogMonitoringStopped);
    }

    /// <summary>
    /// Reads the IPv4 TCP table with owning PIDs and turns each row into an entry with empty
    /// enrichment fields. The sizing call's return value is ignored, and only the size it reports
    /// is used.
    /// </summary>
    private static List<NetstatEntry> GetTcpConnections(Dictionary<string, string> ifaceMap)
    {
        var list = new List<NetstatEntry>();
        int bufferSize = 0;
        GetExtendedTcpTable(IntPtr.Zero, ref bufferSize, false, AF_INET, TCP_TABLE_CLASS.TCP_TABLE_OWNER_PID_ALL, 0);

        // A reported size of zero leaves nothing to read, so an empty list is returned without
        // allocating.
        if (bufferSize == 0) return list;

        // Unmanaged buffer for the native table, freed in the finally block however the parse
        // ends.
        IntPtr tablePtr = Marshal.AllocHGlobal(bufferSize);
        try
        {
            int result = GetExtendedTcpTable(tablePtr, ref bufferSize, false, AF_INET, TCP_TABLE_CLASS.TCP_TABLE_OWNER_PID_ALL, 0);
            // The table can grow between the sizing call and this one; a non-zero result fails
            // the poll, so the previous poll's keys are kept.
            if (result != 0) throw new Win32Exception(result);

            // The table starts with a 4-byte row count, and the rows follow back to back.
            int numEntries = Marshal.ReadInt32(tablePtr);
            IntPtr rowPtr = tablePtr + 4;
            // Six 4-byte fields make this stride 24 bytes.
            int rowSize = Marshal.SizeOf<MIB_TCPROW_OWNER_PID>();

            // Both caches last for this call only, so names and paths are looked up again on the
            // next poll.
            var procCache = new Dictionary<int, string>();
            var pathCache = new Dictionary<int, string>();

            for (int i = 0; i < numEntries; i++)
            {
                var row = Marshal.PtrToStructure<MIB_TCPROW_OWNER_PID>(rowPtr);
                rowPtr += rowSize;

                var localIp = new IPAddress(BitConverter.GetBytes(row.dwLocalAddr)).ToString();
                var ifaceName = ifaceMap.TryGetValue(localIp, out var n) ? n : string.Empty;

                // See NetworkToHostPort for how the low two bytes are swapped into a host-order
                // port.
                int localPort = NetworkToHostPort(row.dwLocalPort);
                var remoteIp = new IPAddress(BitConverter.GetBytes(row.dwRemoteAddr)).ToString();
                int remotePort = NetworkToHostPort(row.dwRemotePort);
                string state = FormatTcpState(row.dwState);

                var procName = GetProcessName(row.dwOwningPid, procCache);
                var procPath = GetProcessPath(row.dwOwningPid, pathCache);

                list.Add(new NetstatEntry(
                    Proto: NetstatStrings.ProtocolTcp,
                    LocalAddr: localIp,
                    InterfaceName: ifaceName,
                    LocalPort: localPort,
                    RemoteAddr: remoteIp,
                    RemotePort: remotePort,
                    State: state,
                    Pid: row.dwOwningPid,
                    ProcessName: procName,
                    Country: string.Empty,
                    City: string.Empty,
                    Isp: string.Empty,
                    Dns: string.Empty,
                    ProcessPath: procPath
                ));
            }
        }
        finally
        {
            Marshal.FreeHGlobal(tablePtr);
        }

        return list;
    }

    /// <summary>
    /// Reads the IPv4 UDP table. UDP rows have only a local endpoint and no state.
    /// </summary>
    private static List<NetstatEntry> GetUdpEndpoints(Dictionary<string, string> ifaceMap)
    {
        var list = new List<NetstatEntry>();
        int bufferSize = 0;
        GetExtendedUdpTable(IntPtr.Zero, ref bufferSize, false, AF_INET, UDP_TABLE_CLASS.UDP_TABLE_OWNER_PID, 0);

        if (bufferSize == 0) return list;

        IntPtr tablePtr = Marshal.AllocHGlobal(bufferSize);
        try
        {
            int result = GetExtendedUdpTable(tablePtr, ref bufferSize, false, AF_INET, UDP_TABLE_CLASS.UDP_TABLE_OWNER_PID, 0);
            if (result != 0) throw new Win32Exception(result);

            int numEntries = Marshal.ReadInt32(tablePtr);
            IntPtr rowPtr = tablePtr + 4;
            // Three 4-byte fields make this stride 12 bytes.
            int rowSize = Marshal.SizeOf<MIB_UDPROW_OWNER_PID>();

            var procCache = new Dictionary<int, string>();
            var pathCache = new Dictionary<int, string>();

            for (int i = 0; i < numEntries; i++)
            {
                var row = Marshal.PtrToStructure<MIB_UDPROW_OWNER_PID>(rowPtr);
                rowPtr += rowSize;

                var localIp = new IPAddress(BitConverter.GetBytes(row.dwLocalAddr)).ToString();
                var ifaceName = ifaceMap.TryGetValue(localIp, out var n) ? n : string.Empty;

                int localPort = NetworkToHostPort(row.dwLocalPort);
                var procName = GetProcessName(row.dwOwningPid, procCache);
                var procPath = GetProcessPath(row.dwOwningPid, pathCache);

                // The remote is set to the IPv6 wildcard with port 0 for the IPv4 rows too, so
                // RunAsync's wildcard check skips them for enrichment.
                list.Add(new NetstatEntry(
                    Proto: NetstatStrings.ProtocolUdp,
                    LocalAddr: localIp,
                    InterfaceName: ifaceName,
                    LocalPort: localPort,
                    RemoteAddr: NetstatStrings.Ipv6Any,
                    RemotePort: 0,
                    State: string.Empty,
                    Pid: row.dwOwningPid,
                    ProcessName: procName,
                    Country: string.Empty,
                    City: string.Empty,
                    Isp: string.Empty,
                    Dns: string.Empty,
                    ProcessPath: procPath
                ));
            }
        }
        finally
        {
            Marshal.FreeHGlobal(tablePtr);
        }

        return list;
    }

    /// <summary>
    /// Reads the IPv6 TCP table in the same two-call pattern, building addresses from the 16-byte
    /// arrays.
    /// </summary>
    private static List<NetstatEntry> GetTcp6Connections(Dictionary<string, string> ifaceMap)
    {
        var list = new List<NetstatEntry>();
        int bufferSize = 0;
        GetExtendedTcpTable(IntPtr.Zero, ref bufferSize, false, AF_INET6, TCP_TABLE_CLASS.TCP_TABLE_OWNER_PID_ALL, 0);

        if (bufferSize == 0) return list;

        IntPtr tablePtr = Marshal.AllocHGlobal(bufferSize);
        try
        {
            int result = GetExtendedTcpTable(tablePtr, ref bufferSize, false, AF_INET6, TCP_TABLE_CLASS.TCP_TABLE_OWNER_PID_ALL, 0);
            if (result != 0) throw new Win32Exception(result);

            int numEntries = Marshal.ReadInt32(tablePtr);
            IntPtr rowPtr = tablePtr + 4;
            // The two 16-byte addresses plus six 4-byte fields make this stride 56 bytes.
            int rowSize = Marshal.SizeOf<MIB_TCP6ROW_OWNER_PID>();

            var procCache = new Dictionary<int, string>();
            var pathCache = new Dictionary<int, string>();

            for (int i = 0; i < numEntries; i++)
            {
                var row = Marshal.PtrToStructure<MIB_TCP6ROW_OWNER_PID>(rowPtr);
                rowPtr += rowSize;

                // The local address includes its scope id, so a nonzero scope adds a "%scope"
                // suffix to the text. The remote address below is built without one.
                var localIp = new IPAddress(row.ucLocalAddr, row.dwLocalScopeId).ToString();
                var ifaceName = ifaceMap.TryGetValue(localIp, out var n) ? n : string.Empty;

                // The unsigned field is cast to int; only its low 16 bits matter to the swap.
                int localPort = NetworkToHostPort((int)row.dwLocalPort);
                var remoteIp = new IPAddress(row.ucRemoteAddr).ToString();
                int remotePort = NetworkToHostPort((int)row.dwRemotePort);
                string state = FormatTcpState((int)row.dwState);

                var procName = GetProcessName(row.dwOwningPid, procCache);
                var procPath = GetProcessPath(row.dwOwningPid, pathCache);

                list.Add(new NetstatEntry(
                    Proto: NetstatStrings.ProtocolTcpV6,
                    LocalAddr: localIp,
                    InterfaceName: ifaceName,
                    LocalPort: localPort,
                    RemoteAddr: remoteIp,
                    RemotePort: remotePort,
                    State: state,
                    Pid: row.dwOwningPid,
                    ProcessName: procName,
                    Country: string.Empty,
                    City: string.Empty,
                    Isp: string.Empty,
                    Dns: string.Empty,
                    ProcessPath: procPath
                ));
            }
        }
        finally
        {
            Marshal.FreeHGlobal(tablePtr);
        }

        return list;
    }

    private static List<NetstatEntry> GetUdp6Endpoints(Dictionary<string, string> ifaceMap)
    {
        var list = new List<NetstatEntry>();
        int bufferSize = 0;
        GetExtendedUdpTable(IntPtr.Zero, ref bufferSize, false, AF_INET6, UDP_TABLE_CLASS.UDP_TABLE_OWNER_PID, 0);

        if (bufferSize == 0) return list;

        IntPtr tablePtr = Marshal.AllocHGlobal(bufferSize);
        try
        {
            int result = GetExtendedUdpTable(tablePtr, ref bufferSize, false, AF_INET6, UDP_TABLE_CLASS.UDP_TABLE_OWNER_PID, 0);
            if (result != 0) throw new Win32Exception(result);

            int numEntries = Marshal.ReadInt32(tablePtr);
            IntPtr rowPtr = tablePtr + 4;
            // One 16-byte address plus three 4-byte fields make this stride 28 bytes.
            int rowSize = Marshal.SizeOf<MIB_UDP6ROW_OWNER_PID>();

            var procCache = new Dictionary<int, string>();
            var pathCache = new Dictionary<int, string>();

            for (int i = 0; i < numEntries; i++)
            {
                var row = Marshal.PtrToStructure<MIB_UDP6ROW_OWNER_PID>(rowPtr);
                rowPtr += rowSize;

                var localIp = new IPAddress(row.ucLocalAddr, row.dwLocalScopeId).ToString();
                var ifaceName = ifaceMap.TryGetValue(localIp, out var n) ? n : string.Empty;

                int localPort = NetworkToHostPort((int)row.dwLocalPort);
                var procName = GetProcessName(row.dwOwningPid, procCache);
                var procPath = GetProcessPath(row.dwOwningPid, pathCache);

                list.Add(new NetstatEntry(
                    Proto: NetstatStrings.ProtocolUdpV6,
                    LocalAddr: localIp,
                    InterfaceName: ifaceName,
                    LocalPort: localPort,
                    RemoteAddr: NetstatStrings.Ipv6Any,
                    RemotePort: 0,
                    State: string.Empty,
                    Pid: row.dwOwningPid,
                    ProcessName: procName,
                    Country: string.Empty,
                    City: string.Empty,
                    Isp: string.Empty,
                    Dns: string.Empty,
                    ProcessPath: procPath
                ));
            }
        }
        finally
        {
            Marshal.FreeHGlobal(tablePtr);
        }

        return list;
    }

    /// <summary>
    /// Swaps the two low bytes and drops the upper bits. Port 443 (0x01BB) is stored as bytes 01
    /// BB, which read as a little-endian int give 0xBB01 (47873); the swap gives back 0x01BB, which
    /// is 443.
    /// </summary>
    private static int NetworkToHostPort(int port)
    {
        return ((port >> 8) & 0xFF) | ((port & 0xFF) << 8);
    }

    /// <summary>
    /// PIDs 0 and 4 return fixed names and are never cached. A failed lookup is cached as the
    /// unknown prefix plus the PID, so a process that has exited is not queried again within the
    /// same table read.
    /// </summary>
    private static string GetProcessName(int pid, Dictionary<int, string> cache)
    {
        if (pid == 0) return NetstatStrings.IdleProcessName;
        if (pid == 4) return NetstatStrings.SystemProcessName;

        if (cache.TryGetValue(pid, out var name)) return name;

        try
        {
            using var proc = Process.GetProcessById(pid);
            var pName = proc.ProcessName;
            cache[pid] = pName;
            return pName;
        }
        catch
        {
            cache[pid] = AppConstants.Platform.UnknownPidPrefix + pid;
            return AppConstants.Platform.UnknownPidPrefix + pid;
        }
    }

    /// <summary>
    /// PIDs 4 and below return an empty path. An empty result is also cached when the handle can't
    /// be opened or the query fails, so the lookup isn't retried within the same cache's lifetime.
    /// </summary>
    private static string GetProcessPath(int pid, Dictionary<int, string> cache)
    {
        if (pid <= 4) return string.Empty;

        if (cache.TryGetValue(pid, out var path)) return path;

        string res = string.Empty;
        var hProc = OpenProcess(PROCESS_QUERY_LIMITED_INFORMATION, false, pid);
        if (hProc != IntPtr.Zero)
        {
            try
            {
                // Capacity is given in characters, and on success it is updated to the length
                // written; a path that doesn't fit makes the query fail and leaves the result
                // empty.
                int capacity = 1024;
                var sb = new System.Text.StringBuilder(capacity);
                // Flag 0 asks for the Win32 path format, not the native device path.
                if (QueryFullProcessImageName(hProc, 0, sb, ref capacity))
                {
                    res = sb.ToString();
                }
            }
            catch {}
            finally { CloseHandle(hProc); }
        }

        cache[pid] = res;
        return res;
    }

    /// <summary>
    /// Maps the MIB TCP state numbers 1 to 12 to display strings; any other value is shown as its
    /// decimal number.
    /// </summary>
    private static string FormatTcpState(int state)
    {
        return state switch
        {
            1 => NetstatStrings.StateClosed,
            2 => NetstatStrings.StateListening,
            3 => NetstatStrings.StateSynSent,
            4 => NetstatStrings.StateSynReceived,
            5 => NetstatStrings.StateEstablished,
            6 => NetstatStrings.StateFinWait1,
            7 => NetstatStrings.StateFinWait2,
            8 => NetstatStrings.StateCloseWait,
            9 => NetstatStrings.StateClosing,
            10 => NetstatStrings.StateLastAck,
            11 => NetstatStrings.StateTimeWait,
            12 => NetstatStrings.StateDeleteTcb,
            _ => state.ToString()
        };
    }
}
