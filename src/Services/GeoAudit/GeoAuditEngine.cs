using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Security.Principal;
using FirewallToolkit.Resources;
using FirewallToolkit.Services.GeoAudit.Scanners;

namespace FirewallToolkit.Services.GeoAudit {
    public class GeoAuditRow {
        public string Source { get; set; } = "";
        public string Location { get; set; } = "";
        public string Value { get; set; } = "";
        public string Region { get; set; } = "";
        public string RowType { get; set; } = "Data";
    }

    /// <summary>
    /// Runs every scanner in a fixed order, streams each finding as a row through addRow, and feeds
    /// the aggregator, which reports the combined verdict through logVerdict.
    /// </summary>
    public class GeoAuditEngine {
        private readonly Action<GeoAuditRow> _addRow;
        private readonly Action<string, string> _logVerdict;
        private readonly GeoAuditAggregator _aggregator;
        private readonly GeoIpService _geoIpService;

        public GeoAuditEngine(Action<GeoAuditRow> addRow, Action<string, string> logVerdict, GeoIpService geoIpService) {
            _addRow = addRow;
            _logVerdict = logVerdict;
            _aggregator = new GeoAuditAggregator(logVerdict);
            _geoIpService = geoIpService;
        }

        /// <summary>
        /// Runs synchronously, and FetchPublicIp can block for up to five seconds, so callers
        /// should keep this off the UI thread.
        /// </summary>
        public void Run() {
            string ts = DateTime.Now.ToString(AppStrings.GeoAudit_TimestampFormat);
            string elev = IsAdmin() ? AppStrings.GeoAudit_ElevAdmin : AppStrings.GeoAudit_ElevNoAdmin;
            _logVerdict(
                $"\n=== GEO AUDIT  {ts}  |  {Environment.MachineName}\\{Environment.UserName}  |  {elev} ===",
                "Data");

            // Writes an empty line so the header stands apart from the rows that follow.
            _logVerdict("", "Data");

            RunScanner(Strings.GeoAudit_Block_NlsApi, new ApiScanner());
            RunScanner(Strings.GeoAudit_Block_Registry, new RegistryScanner());
            RunScanner(Strings.GeoAudit_Block_Network, new NetworkScanner());
            RunScanner(Strings.GeoAudit_Block_Wmi, new WmiScanner());
            RunScanner(Strings.GeoAudit_Block_RootCerts, new CertScanner());
            RunScanner(Strings.GeoAudit_Block_Telephony, new TelephonyScanner());
            RunScanner(Strings.GeoAudit_Block_Location, new GeoLocationScanner());
            RunScanner(Strings.GeoAudit_Block_WindowsLicense, new LicenseScanner());
            RunScanner(Strings.GeoAudit_Block_Misc, new MiscScanner());
            RunScanner(Strings.GeoAudit_Block_StoreAccount, new StoreAccountScanner());
            RunScanner(Strings.GeoAudit_Block_DotNetCulture, new DotNetCultureScanner());
            RunScanner(Strings.GeoAudit_Block_Environment, new EnvironmentScanner());
            RunScanner(Strings.GeoAudit_Block_OsMetadata, new OsMetadataScanner());
            RunScanner(Strings.GeoAudit_Block_WifiCountry, new WifiCountryScanner());
            RunScanner(Strings.GeoAudit_Block_SimMcc, new SimMccScanner());

            // The public IP block runs after every local scanner, and the analysis runs last so
            // that it sees every entry and hit.
            RunIpScan();

            _aggregator.OutputAnalysis();
        }

        /// <summary>
        /// Fetches the public IP and, when a GeoIpService is available, looks it up
        /// (Country, ISO, City, Timezone, ASN org). Emits one row per non-blank field.
        /// </summary>
        private void RunIpScan() {
            _addRow(new GeoAuditRow {
                Source = "",
                Location = AppStrings.GeoAudit_BlockSeparator + Strings.GeoAudit_Block_PublicIp + AppStrings.GeoAudit_BlockSeparator,
                Value = "",
                Region = "",
                RowType = "Block"
            });

            try {
                string publicIp = FetchPublicIp();

                // A failed or empty fetch still produces a row, shown as a "Warn" row, so the
                // block never ends up without content.
                if (string.IsNullOrEmpty(publicIp)) {
                    AddIpEntry(AppStrings.GeoAudit_ScannerName_PublicIP, AppStrings.GeoAudit_IpField_Ip, AppStrings.GeoAudit_LowercaseNone, null);
                    return;
                }

                AddIpEntry(AppStrings.GeoAudit_ScannerName_PublicIP, AppStrings.GeoAudit_IpField_Ip, publicIp, null);

                // The lookup is optional. Without a GeoIpService, only the raw address is listed.
                if (_geoIpService == null) return;

                var result = _geoIpService.LookupDetailed(publicIp);
                if (result == null) return;
                bool Known([NotNullWhen(true)] string? value) => !string.IsNullOrEmpty(value) && value != Strings.Common_NotAvailable;

                if (Known(result.Country))
                    AddIpEntry(AppStrings.GeoAudit_ScannerName_PublicIP, AppStrings.GeoAudit_IpField_Country, result.Country, null);
                if (Known(result.CountryIso))
                    AddIpEntry(AppStrings.GeoAudit_ScannerName_PublicIP, AppStrings.GeoAudit_IpField_CountryIso, result.CountryIso, result.CountryIso);
                if (Known(result.City))
                    AddIpEntry(AppStrings.GeoAudit_ScannerName_PublicIP, AppStrings.GeoAudit_IpField_City, result.City, null);
                if (Known(result.TimeZone))
                    AddIpEntry(AppStrings.GeoAudit_ScannerName_PublicIP, AppStrings.GeoAudit_IpField_TimeZone, result.TimeZone, null);
                if (Known(result.AsnOrg))
                    AddIpEntry(AppStrings.GeoAudit_ScannerName_PublicIP, AppStrings.GeoAudit_IpField_Asn, result.AsnOrg, null);
            }
            catch (Exception ex) {
                AddIpEntry(AppStrings.GeoAudit_ScannerName_PublicIP, AppStrings.GeoAudit_IpField_Status, ex.Message, null);
            }
        }

        /// <summary>
        /// Builds a row from a location/value pair with the same classification
        /// as RunScanner. Used for per-field IP lookup results that don't come
        /// from a GeoAuditScanner.
        /// </summary>
        private void AddIpEntry(string source, string location, string value, string resolvedCountry) {
            string level = CountryResolver.ClassifyLevel(source, location);
            // An explicit country wins. Otherwise, OS-level entries are never resolved into hits,
            // just as in RunScanner.
            string detected = resolvedCountry ?? (level == AppStrings.GeoAudit_Level_OS ? null : CountryResolver.Resolve(location, value));

            _aggregator.AddEntry(source, location, value, level);
            if (detected != null)
                _aggregator.AddHit(detected, level, location, value);

            // Must stay in step with the rowType rule in RunScanner, so that IP rows and scanner
            // rows are coloured alike.
            string rowType = detected != null ? "Hit"
                           : value == AppStrings.GeoAudit_LowercaseNone || value.StartsWith(AppStrings.GeoAudit_LowercaseNoPrefix) || value == AppStrings.GeoAudit_LowercaseBlank ? "Warn"
                           : "Data";

            _addRow(new GeoAuditRow {
                Source = source,
                Location = location,
                Value = value,
                Region = CountryResolver.GetCountryName(detected),
                RowType = rowType
            });
        }

        private static string FetchPublicIp() {
            try {
                // A short timeout keeps the blocking wait below it bounded. Every failure,
                // including a timeout, yields null.
                using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
                var task = http.GetStringAsync(AppStrings.GeoAudit_IpLookupUrl);
                // Trims the surrounding whitespace, such as a trailing newline, so the value can
                // be passed straight to the lookup.
                return task.GetAwaiter().GetResult()?.Trim();
            }
            catch { return null; }
        }

        private void RunScanner(string title, IGeoAuditScanner scanner) {
            _addRow(new GeoAuditRow {
                Source = "",
                Location = AppStrings.GeoAudit_BlockSeparator + title + AppStrings.GeoAudit_BlockSeparator,
                Value = "",
                Region = "",
                RowType = "Block"
            });

            try {
                // The scanner is enumerated lazily, so a throw partway through keeps the rows
                // already added and then adds one error row for the block.
                foreach (var entry in scanner.Scan()) {
                    string level = CountryResolver.ClassifyLevel(entry.Source, entry.Location);
                    // OS-level entries are kept for the analysis but never count as a country hit.
                    string detected = level == AppStrings.GeoAudit_Level_OS ? null : CountryResolver.Resolve(entry.Location, entry.Value);
                    _aggregator.AddEntry(entry.Source, entry.Location, entry.Value, level);
                    if (detected != null)
                        _aggregator.AddHit(detected, level, entry.Location, entry.Value);

                    string rowType = detected != null ? "Hit"
                                   : entry.Value == AppStrings.GeoAudit_LowercaseNone || entry.Value.StartsWith(AppStrings.GeoAudit_LowercaseNoPrefix) || entry.Value == AppStrings.GeoAudit_LowercaseBlank ? "Warn"
                                   : "Data";

                    _addRow(new GeoAuditRow
                    {
                        Source = entry.Source,
                        Location = entry.Location,
                        Value = entry.Value,
                        Region = CountryResolver.GetCountryName(detected),
                        RowType = rowType
                    });
                }
            }
            catch (Exception ex) {
                _addRow(new GeoAuditRow
                {
                    Source = AppStrings.GeoAudit_Level_Error,
                    Location = title,
                    Value = AppStrings.GeoAudit_ScannerErrorPrefix + ex.Message,
                    Region = "",
                    RowType = "Warn"
                });
            }
        }

        public static bool IsAdmin() {
            try {
                return new WindowsPrincipal(WindowsIdentity.GetCurrent())
                    .IsInRole(WindowsBuiltInRole.Administrator);
            } catch { return false; }
        }
    }
}
