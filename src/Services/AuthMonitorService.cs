/*
 * Watches the Windows Security event log for a fixed set of logon, credential-validation, Kerberos
 * and lockout events, and turns each record into an AuthEvent for a caller-supplied callback.
 * RunAsync starts an EventLogWatcher on a background task and keeps it alive until the
 * cancellation token fires. For each record, the handler parses the event XML and reads the named
 * Data fields that its event ID carries. It then maps logon types and status codes to readable
 * strings, normalizes the source address and, for non-local addresses, adds location data from
 * GeoIpService before calling onEntry. Failures while handling one record are caught inside the
 * handler, so the watcher keeps running.
 */
using FirewallToolkit.Common;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Xml.Linq;

namespace FirewallToolkit.Services;

internal static class AuthMonitorService
{
    /// <summary>
    /// Filter applied by the event log itself: only these eight event IDs reach the handler, each
    /// has a case in the switch below, and the default case drops anything else.
    /// </summary>
    private const string SecurityQuery =
        "<QueryList><Query Id='0' Path='Security'>" +
        "<Select Path='Security'>*[System[(" +
        "EventID=4624 or EventID=4625 or EventID=4648 or " +
        "EventID=4776 or " +
        "EventID=4768 or EventID=4769 or EventID=4771 or " +
        "EventID=4740" +
        ")]]</Select></Query></QueryList>";

    /// <summary>
    /// Completes once the token is cancelled and the watcher is switched off, or after a startup
    /// failure has been logged. onEntry is invoked from the watcher's event handler, not from the
    /// calling context.
    /// </summary>
    public static async Task RunAsync(GeoIpService geoIp, Action<AuthEvent> onEntry, CancellationToken ct)
    {
        AppLogger.Info(AppStrings.AuthMonitor.ServiceStarting);
        // Because ct is passed to Task.Run, an already-cancelled token makes this await throw
        // OperationCanceledException to the caller, and the stopped message below is then not
        // logged.
        await Task.Run(async () =>
        {
            try
            {
                var query   = new EventLogQuery(AppStrings.AuthMonitor.SecurityLogName, PathType.LogName, SecurityQuery);
                using var watcher = new EventLogWatcher(query);
                // The handler is async, so it returns control to the watcher at the geo lookup and
                // onEntry runs on the continuation's thread; the token check drops records that
                // arrive while stopping.
                watcher.EventRecordWritten += async (_, args) =>
                {
                    if (ct.IsCancellationRequested) return;
                    try
                    {
                        var record = args.EventRecord;
                        if (record is null) return;

                        var doc = XDocument.Parse(record.ToXml());
                        // Event XML elements are namespace-qualified, so Data elements are looked
                        // up under the root's default namespace; without it Descendants would find
                        // nothing.
                        XNamespace ns       = doc.Root?.GetDefaultNamespace() ?? XNamespace.None;
                        // All Data elements of the record; GetNamedData searches this list by
                        // their name attribute.
                        var        dataNodes = doc.Descendants(ns + AppStrings.AuthMonitor.DataNode).ToList();
                        var        eventId   = record.Id;

                        // Every field starts as the None placeholder, so any field an event ID
                        // does not set (for example logonType for 4648) reaches the AuthEvent as
                        // None.
                        string account   = AppStrings.Common.None;
                        string domain    = AppStrings.Common.None;
                        string ip        = AppStrings.Common.None;
                        string authPackage = AppStrings.Common.None;
                        string workstn   = AppStrings.Common.None;
                        string status    = AppStrings.Common.None;
                        string logonType = AppStrings.Common.None;

                        switch (eventId)
                        {
                            // For failed logons the readable status comes from SubStatus via
                            // MapSubStatus, not from a fixed string.
                            case 4625: // Logon failed
                                account  = GetNamedData(dataNodes, AppStrings.AuthMonitor.AccountName);
                                domain   = GetNamedData(dataNodes, AppStrings.AuthMonitor.AccountDomain);
                                ip       = GetNamedData(dataNodes, AppStrings.AuthMonitor.IpAddress);
                                workstn  = GetNamedData(dataNodes, AppStrings.AuthMonitor.WorkstationName);
                                authPackage = GetNamedData(dataNodes, AppStrings.AuthMonitor.AuthenticationPackageName);
                                // A missing or non-numeric LogonType becomes 0, which MapLogonType
                                // turns into None.
                                var type = GetNamedDataInt(dataNodes, AppStrings.AuthMonitor.LogonType);
                                logonType = MapLogonType(type);
                                var rawSub = GetNamedData(dataNodes, AppStrings.AuthMonitor.SubStatus);
                                status     = MapSubStatus(rawSub);
                                break;
                            case 4624: // Logon success
                                account  = GetNamedData(dataNodes, AppStrings.AuthMonitor.AccountName);
                                domain   = GetNamedData(dataNodes, AppStrings.AuthMonitor.AccountDomain);
                                ip       = GetNamedData(dataNodes, AppStrings.AuthMonitor.IpAddress);
                                workstn  = GetNamedData(dataNodes, AppStrings.AuthMonitor.WorkstationName);
                                authPackage = GetNamedData(dataNodes, AppStrings.AuthMonitor.AuthenticationPackageName);
                                var t    = GetNamedDataInt(dataNodes, AppStrings.AuthMonitor.LogonType);
                                logonType = MapLogonType(t);
                                status   = AppStrings.AuthMonitor.StatusSuccess;
                                break;
                            case 4648: // Explicit credentials
                                // For 4648 the account comes from the Subject fields, and the
                                // workstation column holds the target server name.
                                account  = GetNamedData(dataNodes, AppStrings.AuthMonitor.SubjectUserName);
                                domain   = GetNamedData(dataNodes, AppStrings.AuthMonitor.SubjectDomainName);
                                ip       = GetNamedData(dataNodes, AppStrings.AuthMonitor.IpAddress);
                                workstn  = GetNamedData(dataNodes, AppStrings.AuthMonitor.TargetServerName);
                                status   = AppStrings.AuthMonitor.StatusExplicit;
                                break;
                            case 4776: // NTLM validate
                                account  = GetNamedData(dataNodes, AppStrings.AuthMonitor.AccountName);
                                workstn  = GetNamedData(dataNodes, AppStrings.AuthMonitor.SourceWorkstation);
                                status   = AppStrings.AuthMonitor.StatusNtlmValidate;
                                break;
                            case 4768: // Kerberos TGT
                                account   = GetNamedData(dataNodes, AppStrings.AuthMonitor.AccountName);
                                domain    = GetNamedData(dataNodes, AppStrings.AuthMonitor.AccountDomain);
                                ip        = GetNamedData(dataNodes, AppStrings.AuthMonitor.IpAddress);
                                // Kerberos events carry no logon type or package here, so both
                                // columns show TgtPlaceholder.
                                logonType = AppStrings.Common.TgtPlaceholder;
                                authPackage = AppStrings.Common.TgtPlaceholder;
                                var code4768 = GetNamedData(dataNodes, AppStrings.AuthMonitor.StatusCode);
                                // Comparison is after trimming and lowercasing, so " 0X0 " counts
                                // as success; any other code, such as 0x18, goes to
                                // MapKerberosStatus and gives StatusWrongPassword.
                                status = string.IsNullOrEmpty(code4768) || code4768.Trim().ToLowerInvariant() == "0x0"
                                    ? AppStrings.AuthMonitor.StatusSuccess
                                    : MapKerberosStatus(code4768);
                                break;
                            case 4769: // Kerberos ST
                                account    = GetNamedData(dataNodes, AppStrings.AuthMonitor.AccountName);
                                domain     = GetNamedData(dataNodes, AppStrings.AuthMonitor.AccountDomain);
                                ip         = GetNamedData(dataNodes, AppStrings.AuthMonitor.IpAddress);
                                // For service tickets the workstation column holds the requested
                                // service name.
                                workstn    = GetNamedData(dataNodes, AppStrings.AuthMonitor.ServiceName);
                                logonType  = AppStrings.Common.TgtPlaceholder;
                                authPackage = AppStrings.Common.TgtPlaceholder;
                                var code4769 = GetNamedData(dataNodes, AppStrings.AuthMonitor.StatusCode);
                                status = string.IsNullOrEmpty(code4769) || code4769.Trim().ToLowerInvariant() == "0x0"
                                    ? AppStrings.AuthMonitor.StatusGranted
                                    : MapKerberosStatus(code4769);
                                break;
                            case 4771: // Kerberos pre-auth fail
                                account    = GetNamedData(dataNodes, AppStrings.AuthMonitor.AccountName);
                                ip         = GetNamedData(dataNodes, AppStrings.AuthMonitor.IpAddress);
                                logonType  = AppStrings.Common.TgtPlaceholder;
                                authPackage = AppStrings.Common.TgtPlaceholder;
                                var code4771 = GetNamedData(dataNodes, AppStrings.AuthMonitor.StatusCode);
                                // Unlike 4768 and 4769 there is no separate success check;
                                // MapKerberosStatus alone decides, and codes outside its table
                                // give StatusUnknown.
                                status       = MapKerberosStatus(code4771);
                                break;
                            case 4740: // Account locked
                                account = GetNamedData(dataNodes, AppStrings.AuthMonitor.AccountName);
                                workstn = GetNamedData(dataNodes, AppStrings.AuthMonitor.AccountDomain);
                                status  = AppStrings.AuthMonitor.StatusLocked;
                                break;
                            default:
                                return;
                        }

                        // Loopback and missing addresses are shown as the empty placeholder
                        ip = NormalizeIp(ip);
                        // Checked after NormalizeIp, so a loopback address written with the
                        // IPv4-mapped prefix is caught by the IPv4 loopback comparison.
                        if (ip == AppStrings.Common.NA || ip == AppStrings.Common.IPv4Loopback || ip == AppStrings.Common.IPv6Loopback)
                            ip = AppStrings.Common.None;

                        AppLogger.Debug(
                            $"[AuthMonitor] EventID={eventId} Status={status} LogonType={logonType} IP={ip} Account={account}");

                        string country = AppStrings.Common.None, city = AppStrings.Common.None,
                               isp = AppStrings.Common.None, dns = AppStrings.Common.None;
                        // Blank and local addresses skip the geo lookup and keep None for country,
                        // city, ISP and DNS.
                        if (!string.IsNullOrWhiteSpace(ip) && !GeoIpService.IsLocalIp(ip))
                        {
                            try
                            {
                                // A failed or cancelled lookup is swallowed by the empty catch,
                                // which leaves all four geo fields as None, so the event is still
                                // reported.
                                var geo = await geoIp.LookupAsync(ip, ct);
                                country = geo.Country;
                                city = geo.City;
                                isp = geo.Isp;
                                dns = geo.Dns;
                            }
                            catch { }
                        }

                        // A record without a creation time is stamped with the local current time.
                        onEntry(new AuthEvent(record.TimeCreated ?? DateTime.Now,
                            ip, country, city, isp, status, logonType, account, domain, workstn, authPackage, dns));
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex) { AppLogger.Error(AppStrings.AuthMonitor.ErrorProcessingEvent + ex.Message, ex); }
                };

                // Enabled only after the handler is attached, so the first delivered record
                // already has a subscriber.
                watcher.Enabled = true;
                AppLogger.Info(AppStrings.AuthMonitor.ServiceActive);
                // A delay of -1 waits until ct is cancelled; awaiting inside the using scope keeps
                // the watcher alive and undisposed for the whole monitoring period.
                try { await Task.Delay(-1, ct); }
                catch (OperationCanceledException) { /* normal stop */ }
                watcher.Enabled = false;
            }
            catch (UnauthorizedAccessException)
            {
                // Opening the Security log can be denied to a process without sufficient rights;
                // that case gets its own message instead of the generic startup error.
                AppLogger.Error(AppStrings.AuthMonitor.ErrorUnauthorized);
            }
            catch (Exception ex)
            {
                AppLogger.Error(AppStrings.AuthMonitor.ErrorStarting + ex.Message, ex);
            }
        }, ct);
        AppLogger.Info(AppStrings.AuthMonitor.ServiceStopped);
    }

    /// <summary>
    /// Returns the text of the first Data element whose name attribute equals name, or None when
    /// there is no such element; later duplicates are ignored.
    /// </summary>
    internal static string GetNamedData(List<XElement> dataElements, string name)
        => dataElements.FirstOrDefault(e => e.Attribute(AppStrings.AuthMonitor.AttrName)?.Value == name)?.Value ?? AppStrings.Common.None;

    /// <summary>
    /// Falls back to 0 when the value is missing or not an integer, for example "3" gives 3 but
    /// "abc" gives 0.
    /// </summary>
    internal static int GetNamedDataInt(List<XElement> dataElements, string name)
        => int.TryParse(GetNamedData(dataElements, name), out var value) ? value : 0;

    /// <summary>Converts a numeric logon type to a readable transport name.</summary>
    private static string MapLogonType(int type) => type switch
    {
        2  => AppStrings.AuthMonitor.LogonInteractive,
        3  => AppStrings.AuthMonitor.LogonNetwork,
        4  => AppStrings.AuthMonitor.LogonBatch,
        5  => AppStrings.AuthMonitor.LogonService,
        7  => AppStrings.AuthMonitor.LogonUnlock,
        8  => AppStrings.AuthMonitor.LogonNetworkClearText,
        9  => AppStrings.AuthMonitor.LogonNewCredentials,
        10 => AppStrings.AuthMonitor.LogonRemoteInteractive,
        11 => AppStrings.AuthMonitor.LogonCachedInteractive,
        0  => AppStrings.Common.None,
        _  => AppStrings.AuthMonitor.LogonOtherPrefix + type
    };

    /// <summary>
    /// Codes are compared after trimming and lowercasing, so "0x12" and " 0X12" both give
    /// StatusLocked; null, empty and unlisted codes give StatusUnknown.
    /// </summary>
    private static string MapKerberosStatus(string status)
    {
        if (string.IsNullOrEmpty(status)) return AppStrings.AuthMonitor.StatusUnknown;
        return status.Trim().ToLowerInvariant() switch
        {
            "0x0"          => AppStrings.AuthMonitor.StatusSuccess,
            "0x6"          => AppStrings.AuthMonitor.StatusUserNotFound,
            "0xc"          => AppStrings.AuthMonitor.StatusAccountRestricted,
            "0x12"         => AppStrings.AuthMonitor.StatusLocked,
            "0x18"         => AppStrings.AuthMonitor.StatusWrongPassword,
            _              => AppStrings.AuthMonitor.StatusUnknown
        };
    }

    /// <summary>Removes the IPv4-mapped-IPv6 prefix (::ffff:).</summary>
    private static string NormalizeIp(string ip)
    {
        // Blank input returns None, so the placeholder check in the handler treats a missing
        // address the same way as loopback.
        if (string.IsNullOrWhiteSpace(ip)) return AppStrings.Common.None;
        ip = ip.Trim();
        if (ip.StartsWith(AppStrings.AuthMonitor.Ipv4MappedPrefix, StringComparison.OrdinalIgnoreCase))
            ip = ip[7..];
        return ip;
    }

    /// <summary>Maps the Windows SubStatus code into a readable status (the main one of the 4625 event).</summary>
    private static string MapSubStatus(string subStatus)
    {
        // Codes are compared after trimming and lowercasing; two different codes map to
        // StatusWrongPassword, and null, empty or unlisted codes give StatusUnknown.
        if (string.IsNullOrEmpty(subStatus)) return AppStrings.AuthMonitor.StatusUnknown;
        return subStatus.Trim().ToLowerInvariant() switch
        {
            "0xc0000064" => AppStrings.AuthMonitor.StatusUserNotFound,
            "0xc000006d" => AppStrings.AuthMonitor.StatusWrongPassword,
            "0xc000006a" => AppStrings.AuthMonitor.StatusWrongPassword,
            "0xc0000234" => AppStrings.AuthMonitor.StatusLocked,
            _            => AppStrings.AuthMonitor.StatusUnknown
        };
    }
}
