/*
 * Runs four background monitors (connections, listening ports, logons, firewall allow and block
 * events), plus on-demand RDP session and IP lookups, for the Utilities page. Each Start command
 * creates a token source, clears its collections and starts a service on the thread pool. The
 * service callbacks post their rows through the dispatcher captured at construction, so the bound
 * collections change only on the UI thread. A non-null token source is the running flag: Start
 * returns early while one exists, and Stop cancels it and sets it to null. CheckSystemStatus
 * probes what the monitors need and keeps the results for GetLastStatusChecks.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections;
using System.Collections.ObjectModel;
using System.Diagnostics.Eventing.Reader;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using FirewallToolkit.Resources;
using FirewallToolkit.Services;
using FirewallToolkit.Services.GeoAudit;
using Microsoft.Win32;

namespace FirewallToolkit.ViewModels;

/// <summary>
/// Starts and stops the network monitors of the Utilities page and holds their rows. Monitor
/// callbacks arrive on other threads and are marshalled to the dispatcher.
/// </summary>
public partial class UtilitiesViewModel : ObservableObject
{
    /// <summary>
    /// Audit subcategory GUIDs that IsAuditOn passes to AuditQuerySystemPolicy.
    /// </summary>
    private static readonly Guid AuditLogon = new("0cce9215-69ae-11d9-bed3-505054503030");
    private static readonly Guid AuditFilteringPlatformConnection = new("0cce9226-69ae-11d9-bed3-505054503030");

    private readonly GeoIpService _geoIp;
    private readonly DnsCacheService _dnsCache;
    private readonly Dispatcher _dispatcher;
    /// <summary>
    /// Null until CheckSystemStatus has run. Each run replaces the whole list, so a caller of
    /// GetLastStatusChecks gets either the previous list or the new one.
    /// </summary>
    private List<(string Name, bool Ok, string Desc)>? _lastChecks;

    /// <summary>
    /// Non-null while that monitor runs. Stop sets it back to null, which lets the matching Start
    /// run again.
    /// </summary>
    private CancellationTokenSource? _connectionsCts, _portsCts, _logonsCts, _firewallCts;
    private readonly ObservableCollection<NetstatEntry> _connections = [];
    private readonly ObservableCollection<ListeningPort> _ports = [];
    private readonly ObservableCollection<AuthEvent> _logons = [];
    private readonly ObservableCollection<FirewallAllowEvent> _allowedEvents = [];
    private readonly ObservableCollection<FirewallBlockEvent> _blockedEvents = [];

    /// <summary>
    /// The private ObservableCollections behind these are changed only inside dispatcher callbacks
    /// or by commands on the UI thread.
    /// </summary>
    public IEnumerable Connections => _connections;
    public IEnumerable Ports => _ports;
    public IEnumerable Logons => _logons;
    public IEnumerable AllowedEvents => _allowedEvents;
    public IEnumerable BlockedEvents => _blockedEvents;

    /// <summary>
    /// Holds a list of anonymous objects built in RefreshRdpSessionsAsync, so bindings read their
    /// properties by name.
    /// </summary>
    [ObservableProperty]
    private IEnumerable? _rdpSessions;

    [ObservableProperty]
    private string _ipQuery = string.Empty;

    [ObservableProperty]
    private DetailedGeoResult? _ipDetails;

    public UtilitiesViewModel(GeoIpService geoIp, DnsCacheService dnsCache)
    {
        _geoIp = geoIp;
        _dnsCache = dnsCache;
        // Captured once, so the view model must be built while Application.Current exists. Every
        // monitor callback posts through it.
        _dispatcher = System.Windows.Application.Current.Dispatcher;
    }

    /// <summary>
    /// Checks what the monitors need on this machine. Runs off the UI thread and touches no bound
    /// collection.
    /// </summary>
    public void CheckSystemStatus()
    {
        // The list keeps this order, so the status rows always appear in the same sequence.
        _lastChecks =
        [
            Check(Strings.Status_Admin, GeoAuditEngine.IsAdmin, Strings.Status_Admin_Fix),
            Check(Strings.Status_Firewall, IsFirewallOn, Strings.Status_Firewall_Fix),
            Check(Strings.Status_AuditLogon, () => IsAuditOn(AuditLogon), Strings.Status_AuditLogon_Fix),
            Check(Strings.Status_AuditFirewall, () => IsAuditOn(AuditFilteringPlatformConnection), Strings.Status_AuditFirewall_Fix),
            Check(Strings.Status_DnsLog, IsDnsLogOn, Strings.Status_DnsLog_Fix),
        ];
    }

    public List<(string Name, bool Ok, string Desc)>? GetLastStatusChecks() => _lastChecks;

    private static (string Name, bool Ok, string Desc) Check(string name, Func<bool> test, string fix)
    {
        bool ok;
        // Any exception from a probe, such as a denied registry read or a failing P/Invoke, counts
        // as not OK instead of aborting the remaining checks.
        try { ok = test(); } catch { ok = false; }
        // Desc holds the shared "on" text when the check passes and the fix hint when it fails.
        return (name, ok, ok ? Strings.Status_On : fix);
    }

    private static bool IsFirewallOn()
    {
        // A missing FirewallPolicy key leaves policy null, so every profile below fails and the
        // result is false.
        using var policy = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\SharedAccess\Parameters\FirewallPolicy");
        // All three profiles must hold an int EnableFirewall equal to 1. A missing subkey, a
        // missing value or a value of another type makes the whole check false.
        return new[] { "DomainProfile", "StandardProfile", "PublicProfile" }
            .All(p => policy?.OpenSubKey(p)?.GetValue("EnableFirewall") is int on && on == 1);
    }

    /// <summary>True when the subcategory audits both success and failure.</summary>
    private static bool IsAuditOn(Guid subCategory)
    {
        // Queries exactly one subcategory. A failed query counts as auditing off.
        if (!AuditQuerySystemPolicy([subCategory], 1, out var policy)) return false;
        try
        {
            // AUDIT_POLICY_INFORMATION: the subcategory GUID, then AuditingInformation
            // (1 = success, 2 = failure).
            return (Marshal.ReadInt32(policy, 16) & 3) == 3;
        }
        finally { AuditFree(policy); }
    }

    private static bool IsDnsLogOn()
    {
        // Opening a log that does not exist throws here, and Check turns that into a failed check.
        using var log = new EventLogConfiguration("Microsoft-Windows-DNS-Client/Operational");
        return log.IsEnabled;
    }

    [DllImport("advapi32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.U1)]
    private static extern bool AuditQuerySystemPolicy(Guid[] subCategoryGuids, uint policyCount, out nint auditPolicy);

    [DllImport("advapi32.dll")]
    private static extern void AuditFree(nint buffer);

    [RelayCommand]
    private void StartConnections()
    {
        // A second Start while the monitor runs does nothing.
        if (_connectionsCts != null) return;
        _connectionsCts = new CancellationTokenSource();
        var ct = _connectionsCts.Token;
        // Old rows are cleared before the new run, so each start begins with an empty table.
        _connections.Clear();
        // New connections go in at index 0, newest first. The second callback delivers a DNS name
        // later, for an address that may already be shown.
        _ = Task.Run(() => NetstatService.RunAsync(_geoIp, _dnsCache, 2000,
            entry => _dispatcher.BeginInvoke(() => _connections.Insert(0, entry)),
            (ip, dns) => _dispatcher.BeginInvoke(() =>
            {
                // Rows are records, so each row of that address is replaced by a copy.
                for (int i = 0; i < _connections.Count; i++)
                    if (_connections[i].RemoteAddr == ip)
                        _connections[i] = _connections[i] with { Dns = dns };
            }), ct));
    }

    [RelayCommand]
    private void StopConnections() => Stop(ref _connectionsCts);

    [RelayCommand]
    private void StartPorts()
    {
        if (_portsCts != null) return;
        _portsCts = new CancellationTokenSource();
        var ct = _portsCts.Token;
        _ports.Clear();
        // Ports are appended, not inserted at the top, so they keep the order in which the service
        // reports them.
        _ = Task.Run(() => PortListingService.RunAsync(_geoIp,
            port => _dispatcher.BeginInvoke(() => _ports.Add(port)), ct));
    }

    [RelayCommand]
    private void StopPorts() => Stop(ref _portsCts);

    [RelayCommand]
    private void StartLogons()
    {
        if (_logonsCts != null) return;
        _logonsCts = new CancellationTokenSource();
        var ct = _logonsCts.Token;
        _logons.Clear();
        _ = Task.Run(() => AuthMonitorService.RunAsync(_geoIp,
            evt => _dispatcher.BeginInvoke(() => _logons.Insert(0, evt)), ct));
    }

    [RelayCommand]
    private void StopLogons() => Stop(ref _logonsCts);

    [RelayCommand]
    private void StartFirewallEvents()
    {
        if (_firewallCts != null) return;
        _firewallCts = new CancellationTokenSource();
        var ct = _firewallCts.Token;
        _allowedEvents.Clear();
        _blockedEvents.Clear();
        // Allowed and blocked events go to separate collections through separate callbacks, and
        // both collections are cleared together above.
        _ = Task.Run(() => FirewallEventMonitorService.RunAsync(_geoIp,
            evt => _dispatcher.BeginInvoke(() => _allowedEvents.Insert(0, evt)),
            evt => _dispatcher.BeginInvoke(() => _blockedEvents.Insert(0, evt)), ct));
    }

    [RelayCommand]
    private void StopFirewallEvents() => Stop(ref _firewallCts);

    /// <summary>
    /// The field is taken by ref so the caller's field is nulled. Cancellation is only requested
    /// and the service task is not awaited.
    /// </summary>
    private static void Stop(ref CancellationTokenSource? cts)
    {
        cts?.Cancel();
        cts = null;
    }

    [RelayCommand]
    private async Task RefreshRdpSessionsAsync()
    {
        // The session query runs on the thread pool. The projection below runs back on the UI
        // thread after the await.
        var sessions = await Task.Run(() => RdpSessionService.GetActiveSessions());
        // ToList runs the projection once rather than on every enumeration by the binding.
        // ClientOs is derived from ClientBuild through BuildToOs.
        RdpSessions = sessions.Select(s => new
        {
            s.SessionId, s.UserName, s.Domain, s.ClientName, s.ClientIp, s.NetworkIp, s.State, s.Protocol,
            ClientOs = RdpSessionService.BuildToOs(s.ClientBuild),
            s.Resolution, s.LogonTime, s.ConnectTime, s.DisconnectTime, s.IdleTime, s.IncomingBytes, s.OutgoingBytes
        }).ToList();
    }

    [RelayCommand]
    private async Task LookupIpAsync()
    {
        var ip = IpQuery.Trim();
        if (!IPAddress.TryParse(ip, out _)) { IpDetails = null; return; }
        // The geo lookup runs off the UI thread. Its record result is then copied with Dns filled
        // in.
        var details = await Task.Run(() => _geoIp.LookupDetailed(ip));
        IpDetails = details with { Dns = await ResolveHostAsync(ip) };
    }

    /// <summary>The DNS cache's name for the address, else its reverse DNS name.</summary>
    private async Task<string> ResolveHostAsync(string ip)
    {
        // The DNS cache is tried first, which avoids a network reverse lookup when it already
        // knows the name.
        var host = _dnsCache.TryResolve(ip);
        if (!string.IsNullOrEmpty(host)) return host;
        try
        {
            var entry = await Dns.GetHostEntryAsync(ip);
            // A HostName equal to the queried address carries no real name, so it falls through to
            // the not-available text.
            if (!string.IsNullOrEmpty(entry.HostName) && entry.HostName != ip) return entry.HostName;
        }
        catch { }
        // A text is returned rather than null, so Dns always has something to display.
        return Strings.Common_NotAvailable;
    }
}
