/*
 * Reports the machine's public IP address as a list of audit entries and, when a geolocation
 * service is supplied, adds rows describing where that address is located. Scan asks FetchPublicIp
 * for the address, which comes from a single HTTP request. It then passes the address to the
 * optional service and turns each non-empty field into its own labelled entry. Every entry carries
 * the same source label.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace FirewallToolkit.Services.GeoAudit.Scanners
{
    /// <summary>
    /// Detects the external public IP address and optionally enriches it with geolocation data.
    /// </summary>
    public class PublicIpScanner : IGeoAuditScanner
    {
        private const string SRC = "Public IP";
        private readonly GeoIpService? _geoIpService;

        /// <summary>
        /// When no service is given, Scan reports only the address.
        /// </summary>
        public PublicIpScanner(GeoIpService? geoIpService = null)
        {
            _geoIpService = geoIpService;
        }
        public List<GeoAuditEntry> Scan()
        {
            var entries = new List<GeoAuditEntry>();
            try
            {
                // FetchPublicIp returns null on any failure, so this one check covers being
                // offline, timeouts and blank replies.
                var publicIp = FetchPublicIp();
                if (string.IsNullOrEmpty(publicIp))
                {
                    entries.Add(new GeoAuditEntry(SRC, "IP Status", "Unable to determine public IP (offline or API unavailable)"));
                    return entries;
                }

                entries.Add(new GeoAuditEntry(SRC, "Public IP", publicIp));

                // Enrich with geolocation data if the service is available
                if (_geoIpService == null)
                    return entries;

                var geo = _geoIpService.LookupDetailed(publicIp);
                if (geo == null)
                    return entries;

                // Rows are added only for non-empty fields, in this fixed order, so missing data
                // gives fewer rows rather than blank ones.
                if (!string.IsNullOrEmpty(geo.Country))
                    entries.Add(new GeoAuditEntry(SRC, "Country", geo.Country));
                if (!string.IsNullOrEmpty(geo.CountryIso))
                    entries.Add(new GeoAuditEntry(SRC, "Country ISO", geo.CountryIso));
                if (!string.IsNullOrEmpty(geo.City))
                    entries.Add(new GeoAuditEntry(SRC, "City", geo.City));
                if (!string.IsNullOrEmpty(geo.TimeZone))
                    entries.Add(new GeoAuditEntry(SRC, "Time Zone", geo.TimeZone));
                if (!string.IsNullOrEmpty(geo.AsnOrg))
                    entries.Add(new GeoAuditEntry(SRC, "ISP / ASN Org", geo.AsnOrg));
            }
            catch (Exception ex)
            {
                // Rows added before the failure are kept, and the exception message is appended
                // after them.
                entries.Add(new GeoAuditEntry(SRC, "Geolocation", ex.Message));
            }
            return entries;
        }

        private static string? FetchPublicIp()
        {
            try
            {
                using var client = new HttpClient();
                client.Timeout = TimeSpan.FromSeconds(5);
                // Scan blocks on this call, and the five-second timeout limits how long it can
                // wait.
                var result = client.GetStringAsync("https://api.ipify.org").GetAwaiter().GetResult();
                return result?.Trim();
            }
            catch
            {
                return null;
            }
        }
    }
}
