/*
 * Streams Security log records of Filtering Platform connection events and turns each one into an
 * allowed or a blocked event for the caller. RunAsync starts a log watcher on a pool thread. For
 * each record the handler parses the XML, reads the named Data fields, resolves the filter runtime
 * ID to filter details, looks up geo data for non-local remote addresses, and passes the result to
 * onAllow or onBlock. The watcher runs until the token is canceled, after which the resolver and
 * watcher are disposed. Setup failures are logged, not thrown.
 */
using FirewallToolkit.Common;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Xml.Linq;

namespace FirewallToolkit.Services;

/// <summary>
/// Watches the Security log's Filtering Platform connection events: 5156 (allowed) and 5157
/// (blocked). Windows writes them only while "Filtering Platform Connection" auditing is on.
/// </summary>
internal static class FirewallEventMonitorService
{
    /// <summary>
    /// XPath over the Security channel that keeps only event IDs 5156 and 5157, so the handler
    /// never sees other records.
    /// </summary>
    private const string SecurityQuery =
        "<QueryList><Query Id='0' Path='Security'>" +
        "<Select Path='Security'>*[System[(EventID=5156 or EventID=5157)]]</Select>" +
        "</Query></QueryList>";

    public static async Task RunAsync(GeoIpService geoIp, Action<FirewallAllowEvent> onAllow,
        Action<FirewallBlockEvent> onBlock, CancellationToken ct)
    {
        AppLogger.Info(AppStrings.FirewallEvents.ServiceStarting);
        await Task.Run(async () =>
        {
            try
            {
                // One resolver serves every record and lives as long as the watcher; both are
                // disposed once the awaited delay ends.
                using var resolver = new WfpFilterResolver();
                var query = new EventLogQuery(AppStrings.AuthMonitor.SecurityLogName, PathType.LogName, SecurityQuery);
                using var watcher = new EventLogWatcher(query);
                // As in AuthMonitorService, every exception is caught inside the async handler,
                // and the callbacks run on the watcher's thread.
                watcher.EventRecordWritten += async (_, args) =>
                {
                    // Records that arrive after cancellation are dropped.
                    if (ct.IsCancellationRequested) return;
                    try
                    {
                        var record = args.EventRecord;
                        if (record is null) return;

                        var doc = XDocument.Parse(record.ToXml());
                        // Event XML uses a default namespace, so element names must carry it; with
                        // no root, the empty namespace is used.
                        XNamespace ns = doc.Root?.GetDefaultNamespace() ?? XNamespace.None;
                        var dataNodes = doc.Descendants(ns + AppStrings.AuthMonitor.DataNode).ToList();

                        // A missing or non-numeric FilterRTID leaves filterId at 0, which is still
                        // passed to the resolver.
                        ulong.TryParse(AuthMonitorService.GetNamedData(dataNodes, AppStrings.FirewallEvents.FilterRuntimeId), out var filterId);
                        var filter = resolver.Resolve(filterId);
                        // Source is the local end and Dest the remote end, whatever the direction.
                        var remoteIp = AuthMonitorService.GetNamedData(dataNodes, AppStrings.FirewallEvents.DestAddress);

                        string country = "", city = "", isp = "", dns = "";
                        // Geo fields stay empty for local addresses and whenever the lookup
                        // throws, so a failed lookup never drops the event.
                        if (!GeoIpService.IsLocalIp(remoteIp))
                        {
                            try
                            {
                                var geo = await geoIp.LookupAsync(remoteIp, ct);
                                (country, city, isp, dns) = (geo.Country, geo.City, geo.Isp, geo.Dns);
                            }
                            catch { }
                        }

                        // Falls back to the local clock when the record has no creation time.
                        var time = record.TimeCreated ?? DateTime.Now;
                        var pid = AuthMonitorService.GetNamedDataInt(dataNodes, AppStrings.FirewallEvents.ProcessId);
                        var app = AuthMonitorService.GetNamedData(dataNodes, AppStrings.FirewallEvents.Application);
                        var direction = MapDirection(AuthMonitorService.GetNamedData(dataNodes, AppStrings.FirewallEvents.Direction));
                        var localIp = AuthMonitorService.GetNamedData(dataNodes, AppStrings.FirewallEvents.SourceAddress);
                        var localPort = AuthMonitorService.GetNamedDataInt(dataNodes, AppStrings.FirewallEvents.SourcePort);
                        var remotePort = AuthMonitorService.GetNamedDataInt(dataNodes, AppStrings.FirewallEvents.DestPort);
                        var protocol = MapProtocol(AuthMonitorService.GetNamedDataInt(dataNodes, AppStrings.FirewallEvents.Protocol));

                        // The query admits only 5156 and 5157, so any record that is not 5156 is
                        // reported as a block.
                        if (record.Id == 5156)
                            onAllow(new FirewallAllowEvent(time, pid, app, direction, localIp, localPort, remoteIp, remotePort,
                                protocol, filterId, filter.FilterName, filter.ProviderName, filter.LayerName, filter.SubLayerName,
                                filter.Action, country, city, isp, dns));
                        else
                            onBlock(new FirewallBlockEvent(time, pid, app, direction, localIp, localPort, remoteIp, remotePort,
                                protocol, filterId, filter.FilterName, filter.ProviderName, filter.LayerName, filter.SubLayerName,
                                filter.Action, country, city, isp, dns));
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex) { AppLogger.Error(AppStrings.FirewallEvents.ErrorProcessingEvent + ex.Message, ex); }
                };

                // The handler is attached before the watcher is enabled, so no record is raised
                // without it.
                watcher.Enabled = true;
                AppLogger.Info(AppStrings.FirewallEvents.ServiceActive);
                // A delay of -1 has no timeout, so only cancellation ends it; that exception is
                // swallowed so the watcher is disabled in the normal way.
                try { await Task.Delay(-1, ct); }
                catch (OperationCanceledException) { }
                watcher.Enabled = false;
            }
            catch (UnauthorizedAccessException)
            {
                // Raised when the process may not read the Security log.
                AppLogger.Error(AppStrings.FirewallEvents.ErrorUnauthorized);
            }
            catch (Exception ex)
            {
                AppLogger.Error(AppStrings.FirewallEvents.ErrorStarting + ex.Message, ex);
            }
        }, ct);
        // Logged after the watcher task returns.
        AppLogger.Info(AppStrings.FirewallEvents.ServiceStopped);
    }

    /// <summary>The event data holds the direction as a message reference.</summary>
    private static string MapDirection(string direction) => direction switch
    {
        "%%14592" => "Inbound",
        "%%14593" => "Outbound",
        _ => direction
    };

    /// <summary>
    /// Maps IP protocol numbers to names: 1 ICMP, 6 TCP, 17 UDP and 58 ICMPv6. Any other number
    /// comes back as its decimal text; for example, 2 gives "2".
    /// </summary>
    private static string MapProtocol(int protocol) => protocol switch
    {
        1 => "ICMP",
        6 => "TCP",
        17 => "UDP",
        58 => "ICMPv6",
        _ => protocol.ToString()
    };
}
