using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Net;
using System.Text;
using System.Xml.Linq;
using FirewallToolkit.Common;

namespace FirewallToolkit.Services;

/// <summary>
/// Reverse IP→domain DNS resolution using a hybrid realtime approach:
///   1. ETW subscription to the DNS-Client Operational log — fires on every new DNS query/response.
///   2. Periodic <c>ipconfig</c> DNS cache polling — catches cached entries that didn't generate new ETW events.
///   3. Periodic cleanup — removes stale entries so bogus or expired mappings don't linger.
/// </summary>
public sealed class DnsCacheService : IDisposable
{
    /// <summary>
    /// Set together by Start and cleared together by Stop; a non-null token source is the only
    /// "running" flag.
    /// </summary>
    private CancellationTokenSource? _cts;
    private Task? _etwTask;
    private Task? _pollTask;
    private Task? _cleanupTask;

    private const string LogName = "Microsoft-Windows-DNS-Client/Operational";
    private const string EtwQuery = "<QueryList><Query Id='0' Path='Microsoft-Windows-DNS-Client/Operational'>"
        + "<Select Path='Microsoft-Windows-DNS-Client/Operational'>"
        + "*[System[(EventID=3008 or EventID=3006 or EventID=3020)]]"
        + "</Select></Query></QueryList>";

    /// <summary>
    /// Start the hybrid DNS resolution service.  Call once during app initialization.
    /// Does nothing if the service is already running.
    /// </summary>
    public void Start()
    {
        AppLogger.Debug("DnsCacheService.Start: initializing hybrid IP->domain resolution.");

        // Already running
        if (_cts is not null)
            return;

        // Created before the workers start, so a second Start call sees it and returns without
        // launching duplicate loops.
        _cts = new CancellationTokenSource();
        var ct = _cts.Token;

        // Ensure the DNS Client Operational log is enabled — can't read it otherwise.
        EnableDnsClientLog();

        // Run all components concurrently.
        _pollTask    = Task.Run(() => RunIpconfigPollingAsync(ct), ct);
        // The subscription blocks its thread until cancellation, so it needs its own task and
        // cannot share one with the async loops.
        _etwTask     = Task.Run(() => RunEtwSubscription(ct), ct);
        _cleanupTask = Task.Run(() => RunCacheCleanupAsync(ct), ct);

        AppLogger.Debug("DnsCacheService.Start: completed.");
    }

    /// <summary>Stop all background workers.</summary>
    public void Stop()
    {
        // Cancel ends the delays in all three loops. The tasks are not awaited, so a loop may
        // still finish one iteration after Stop returns.
        _cts?.Cancel();
        _cts?.Dispose();
        _cts = null;
        _etwTask = null;
        _pollTask = null;
        _cleanupTask = null;
        AppLogger.Debug("DnsCacheService.Stop: completed.");
    }

    /// <summary>Try to resolve an IP address to its cached domain name.</summary>
    public string? TryResolve(string ip)
    {
        if (_cache.TryGetValue(ip, out var entry))
            return entry.DomainName;
        return null;
    }

    // ----- cache internals -----

    /// <summary>
    /// Thread-safe DNS cache. Maps resolved IP addresses to their original queried domain names.
    /// Forward DNS names are preferred over reverse PTR-style names.
    /// </summary>
    private readonly ConcurrentDictionary<string, DnsCacheEntry> _cache = new();

    /// <summary>
    /// LastSeen is in UTC and is compared against the cleanup cutoff. IsForwardDns drives the rule
    /// that a forward name is never replaced by a reverse-style one.
    /// </summary>
    private record DnsCacheEntry(string DomainName, bool IsForwardDns, DateTime LastSeen);

    private void CacheWrite(string ip, string domainName)
    {
        // Both sources can produce blank fields, and an empty key or name would only pollute
        // lookups.
        if (string.IsNullOrEmpty(ip) || string.IsNullOrEmpty(domainName))
            return;

        var isForward = IsForwardName(domainName);
        var newEntry = new DnsCacheEntry(domainName, isForward, DateTime.UtcNow);

        // The update delegate may run more than once under contention, so it only builds new
        // records and has no side effects. Within a type, the first name seen wins and later
        // sightings only refresh LastSeen.
        _cache.AddOrUpdate(ip, newEntry, (_, existing) =>
        {
            // Don't downgrade from forward DNS to reverse
            if (existing.IsForwardDns && !isForward)
                return existing with { LastSeen = DateTime.UtcNow };
            // Upgrade from reverse to forward
            if (!existing.IsForwardDns && isForward)
                return newEntry;
            // Same type — keep existing name, refresh timestamp
            return existing with { LastSeen = DateTime.UtcNow };
        });
    }

    /// <summary>
    /// Heuristic on the leftmost label only. A label with a digit plus either a dash or more than
    /// four characters is treated as reverse-style. For example, "ip-10-0-0-1.host.net" gives
    /// false, while "www2.host.net" gives true (digit, no dash, length 4).
    /// </summary>
    private static bool IsForwardName(string name)
    {
        var leftmost = name.Split('.')[0];
        bool hasDigit = leftmost.Any(char.IsDigit);
        bool hasDash = leftmost.Contains('-');
        return !(hasDigit && (hasDash || leftmost.Length > 4));
    }

    /// <summary>
    /// Filters names that never identify a remote service. The "wpad" check is a prefix match, so
    /// any name starting with it is dropped.
    /// </summary>
    private static bool ShouldSkipName(string name)
    {
        if (string.IsNullOrWhiteSpace(name))
            return true;
        if (name.StartsWith('_'))   // SRV/TXT records
            return true;
        if (!name.Contains('.'))     // no TLD
            return true;
        if (name.Equals("localhost", StringComparison.OrdinalIgnoreCase))
            return true;
        if (name.StartsWith("wpad", StringComparison.OrdinalIgnoreCase))
            return true;
        if (name.EndsWith(".arpa", StringComparison.OrdinalIgnoreCase))
            return true;
        if (name.EndsWith(".example", StringComparison.OrdinalIgnoreCase))
            return true;
        if (name.EndsWith(".invalid", StringComparison.OrdinalIgnoreCase))
            return true;
        return false;
    }

    /// <summary>
    /// Strips only trailing dots and lowercases, so "Example.COM." and "example.com" share one
    /// form.
    /// </summary>
    private static string NormalizeDnsName(string name)
    {
        if (string.IsNullOrEmpty(name))
            return name;
        return name.TrimEnd('.').ToLowerInvariant();
    }

    // ----- ipconfig polling -----

    /// <summary>
    /// Periodically dump the local DNS cache via ipconfig and cache the IP→domain bindings found.
    /// Polls every second while new entries keep appearing, otherwise every 5 seconds.
    /// </summary>
    private async Task RunIpconfigPollingAsync(CancellationToken ct)
    {
        // Fast-poll initially, then slow down once cache stabilizes
        int pollDelayMs = 1000;

        try
        {
            // One immediate pass at startup, so existing cache entries are available before the
            // first delay.
            var output = RunIpconfigDisplayDns();
            if (!string.IsNullOrEmpty(output))
                ParseIpconfigOutput(output);
        }
        catch (Exception ex)
        {
            AppLogger.Debug($"IpconfigPoll: error: {ex.Message}");
        }

        while (!ct.IsCancellationRequested)
        {
            try
            {
                await Task.Delay(TimeSpan.FromMilliseconds(pollDelayMs), ct);
            }
            catch (OperationCanceledException)
            {
                break;
            }

            // Keep 1s intervals while the cache grows, otherwise slow down to 5s.
            try
            {
                var countBefore = _cache.Count;
                var output = RunIpconfigDisplayDns();
                if (!string.IsNullOrEmpty(output))
                    ParseIpconfigOutput(output);
                var countAfter = _cache.Count;
                // Rate is adaptive: growth in this pass keeps 1s polling, and no growth drops to
                // 5s. Entries written by the ETW handler during the pass also count as growth.
                pollDelayMs = countAfter > countBefore ? 1000 : 5000;
            }
            catch (Exception ex)
            {
                AppLogger.Debug($"IpconfigPoll: subsequent error: {ex.Message}");
            }
        }
    }

    /// <summary>Run `ipconfig /displaydns` and capture output using the OEM code page 866.</summary>
    private string? RunIpconfigDisplayDns()
    {
        try
        {
            // Output is decoded with a fixed OEM code page. The parser matches the literal "Record
            // Name" label and ": " separators, so output that lacks them yields no entries.
            var psi = new ProcessStartInfo("ipconfig.exe", "/displaydns")
            {
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.GetEncoding(866), // CP866 = Russian Cyrillic (OEM)
            };
            using var process = Process.Start(psi);
            if (process is null) return null;
            // Standard output is read to the end before waiting, so a full pipe cannot stall the
            // child. Standard error is redirected but never read.
            var output = process.StandardOutput.ReadToEnd();
            // The return value is ignored; whatever was read is returned even if the process has
            // not exited.
            process.WaitForExit(5000);
            return output;
        }
        catch (Exception ex)
        {
            AppLogger.Debug($"IpconfigPoll: Process.Start failed: {ex.Message}");
            return null;
        }
    }

    /// <summary>
    /// Parse `ipconfig /displaydns` output lines.
    /// Format per entry:
    ///   Record Name    . . . . . : domain.com
    ///   Section         . . . . . : Answer
    ///   Record Type    . . . . . : 1
    ///   TTL             . . . . . : 3600
    ///   Data Length     . . . . . : 4
    ///   A (Host) Record . . . . . : 1.2.3.4
    ///
    /// Multiple data lines may follow each record name block.
    /// </summary>
    private void ParseIpconfigOutput(string output)
    {
        var lines = output.Split('\n');
        string? currentDomain = null;
        string? currentPtrDomain = null;
        int entriesFound = 0;

        for (int i = 0; i < lines.Length; i++)
        {
            // Lines are split on '\n' and the '\r' trimmed here, so CRLF output parses the same
            // way as LF output.
            string line = lines[i].TrimEnd('\r').Trim();

            // The domain is the value after ": " on the "Record Name" line itself.
            if (line.StartsWith("Record Name"))
            {
                int sep = line.IndexOf(": ");
                if (sep >= 0)
                    currentDomain = NormalizeDnsName(line[(sep + 2)..].Trim());
                // Reset per block so a name value from the previous record is not bound to this
                // record's addresses.
                currentPtrDomain = null;
                continue;
            }

            // Data lines: value follows the last ": "
            int lastColon = line.LastIndexOf(": ");
            if (lastColon >= 0)
            {
                // Taking the text after the last ": " handles IPv6 values, which contain colons
                // but not ": ".
                string value = line[(lastColon + 2)..].Trim();

                // A bare number, such as a Record Type or TTL value, is no address.
                if ((value.Contains(':') || value.Split('.').Length == 4) && IPAddress.TryParse(value, out var ip))
                {
                    var ipStr = ip.ToString();

                    // Cache forward binding: ip ← record name
                    if (!string.IsNullOrEmpty(currentDomain) && !ShouldSkipName(currentDomain) && IsForwardName(currentDomain))
                    {
                        CacheWrite(ipStr, currentDomain);
                        entriesFound++;
                    }

                    // Cache PTR binding: ip ← PTR domain
                    if (!string.IsNullOrEmpty(currentPtrDomain) && !ShouldSkipName(currentPtrDomain) && IsForwardName(currentPtrDomain)
                        && !string.Equals(currentPtrDomain, currentDomain, StringComparison.OrdinalIgnoreCase))
                    {
                        CacheWrite(ipStr, currentPtrDomain);
                        entriesFound++;
                    }
                }
                else if (value.Contains('.') && !value.Contains(' '))
                {
                    currentPtrDomain = NormalizeDnsName(value);
                }
            }
        }

        if (entriesFound > 0)
            AppLogger.Debug($"IpconfigPoll: cached {entriesFound} new entries, total cache size {_cache.Count}.");
    }

    // ----- cache cleanup -----

    private async Task RunCacheCleanupAsync(CancellationToken ct)
    {
        while (!ct.IsCancellationRequested)
        {
            try
            {
                await Task.Delay(TimeSpan.FromMinutes(1), ct);
            }
            catch (OperationCanceledException)
            {
                break;
            }

            // The cutoff is compared with the UTC LastSeen. An entry refreshed between the
            // enumeration snapshot and TryRemove can still be removed.
            var cutoff = DateTime.UtcNow.AddMinutes(-30); // entries not seen for 30 min are stale
            int removed = 0;

            // Enumerating a ConcurrentDictionary while removing from it is allowed and does not
            // throw.
            foreach (var kvp in _cache)
            {
                if (kvp.Value.LastSeen < cutoff)
                {
                    if (_cache.TryRemove(kvp.Key, out _))
                        removed++;
                }
            }

            if (removed > 0)
                AppLogger.Debug($"DnsCacheCleanup: removed {removed} stale entries, total cache size {_cache.Count}.");
        }
    }

    /// <summary>Ensure the DNS Client Operational log is enabled (required for subscription).</summary>
    private void EnableDnsClientLog()
    {
        try
        {
            // Enabling a log usually needs elevation. Failure is ignored here, and the
            // subscription then logs its own start error.
            var psi = new ProcessStartInfo("wevtutil.exe", $"sl \"{LogName}\" /e:true")
            {
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using var proc = Process.Start(psi);
            // Waits up to 3s so the log is likely enabled before the watcher subscribes, without
            // blocking Start indefinitely.
            proc?.WaitForExit(3000);
        }
        catch { }
    }

    /// <summary>
    /// Subscribe to DNS Client Operational events via ETW.
    /// Fires within milliseconds of each DNS query/response — perfect for real-time reverse IP→domain caching.
    /// </summary>
    private void RunEtwSubscription(CancellationToken ct)
    {
        try
        {
            // Subscribe to the DNS Client Operational log for query/response events.
            // EventID 3008 = DNS query results received through network (has IP + query name)
            // EventID 3006 = DNS query result from network
            // EventID 3020 = DNS response received
            var query = new EventLogQuery(LogName, PathType.LogName, EtwQuery);
            using var watcher = new EventLogWatcher(query);

            watcher.EventRecordWritten += (_, args) =>
            {
                // Events already queued can arrive after Stop, so they are dropped here.
                if (ct.IsCancellationRequested)
                    return;

                try
                {
                    var record = args.EventRecord;
                    if (record is null) return;

                    var xmlString = record.ToXml();
                    if (string.IsNullOrEmpty(xmlString)) return;

                    // Parse the event XML to extract QueryName and IP list.
                    var doc = XDocument.Parse(xmlString);
                    var ns = XNamespace.Get("http://schemas.microsoft.com/win/2004/08/events/event");
                    var eventData = doc.Root?.Element(ns + "EventData");
                    if (eventData is null) return;

                    // Extract QueryName and QueryResults from the event data
                    string queryName = "";
                    string queryResults = "";

                    foreach (var element in eventData.Elements(ns + "Data"))
                    {
                        var attr = element.Attribute("Name")?.Value;
                        if (attr == "QueryName")
                            queryName = element.Value?.TrimEnd('.') ?? "";
                        else if (attr == "QueryResults")
                            queryResults = element.Value ?? "";
                    }

                    if (string.IsNullOrEmpty(queryName) || string.IsNullOrEmpty(queryResults))
                        return;

                    // QueryResults may contain multiple IPs separated by ';'
                    // Format: ";;162.159.130.234;172.66.44.10;(12500)"
                    foreach (var part in queryResults.Split(';', StringSplitOptions.RemoveEmptyEntries))
                    {
                        var trimmed = part.Trim();
                        // The parenthesised trailing segment is not an address and is skipped.
                        if (trimmed.StartsWith("(", StringComparison.OrdinalIgnoreCase)) // TTL
                            continue;
                        // Strip the ::ffff: or :: prefix if present (e.g. "::ffff:216.58.223.200" or
                        // "::216.58.223.200" → "216.58.223.200")
                        if (trimmed.StartsWith("::ffff:", StringComparison.OrdinalIgnoreCase))
                            trimmed = trimmed[7..];
                        else if (trimmed.StartsWith("::", StringComparison.OrdinalIgnoreCase))
                            trimmed = trimmed[2..];
                        if (trimmed.Length == 0) continue;
                        if (IPAddress.TryParse(trimmed, out var ip))
                            CacheWrite(ip.ToString(), queryName);
                    }
                }
                catch
                {
                    // Non-critical — skip unparseable events
                }
            };

            watcher.Enabled = true;

            // Keep subscription alive until cancelled
            try
            {
                // Blocks this pool thread until cancellation; the watcher delivers events on its
                // own threads.
                Task.Delay(Timeout.Infinite, ct).Wait(ct);
            }
            catch (OperationCanceledException) { }

            // Disabling before the using scope disposes the watcher stops further callbacks first.
            watcher.Enabled = false;
        }
        catch (Exception ex)
        {
            AppLogger.Debug($"DnsEtwSubscription: error starting subscription: {ex.Message}");
        }
    }

    // ----- cleanup -----

    public void Dispose() => Stop();
}
