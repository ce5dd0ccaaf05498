using System;
using System.Collections.Generic;
using System.Globalization;

namespace FirewallToolkit.Services.GeoAudit.Scanners
{
    /// <summary>
    /// Reads the user's culture and region, the installed UI culture and the local time zone as
    /// .NET sees them.
    /// </summary>
    public class DotNetCultureScanner : IGeoAuditScanner
    {
        private const string SRC = ".NET";

        /// <summary>
        /// The user's culture as the process started, kept by App before it sets the UI language.
        /// </summary>
        public static CultureInfo StartCulture { get; set; } = CultureInfo.CurrentCulture;

        public List<GeoAuditEntry> Scan()
        {
            var entries = new List<GeoAuditEntry>();
            try
            {
                // The invariant culture has no name and its region "IV" is no country.
                var culture = StartCulture.Name;
                if (culture != "")
                {
                    entries.Add(new GeoAuditEntry(SRC, "CultureInfo.CurrentCulture", culture));
                    entries.Add(new GeoAuditEntry(SRC, "RegionInfo.CurrentRegion (country ISO)", new RegionInfo(culture).TwoLetterISORegionName));
                }
            }
            catch { }

            try
            {
                var installed = CultureInfo.InstalledUICulture.Name;
                if (installed != "")
                    entries.Add(new GeoAuditEntry(SRC, "InstalledUI locale", installed));
            }
            catch { }

            try
            {
                // Windows gives a Windows zone ID and Linux an IANA name; each row carries one form.
                var id = TimeZoneInfo.Local.Id;
                entries.Add(new GeoAuditEntry(SRC, "ActiveTimeZone (IANA)", TimeZoneInfo.TryConvertWindowsIdToIanaId(id, out var iana) ? iana : id));
                entries.Add(new GeoAuditEntry(SRC, "TimeZoneId (TimeZoneInfo.Local.Id)", TimeZoneInfo.TryConvertIanaIdToWindowsId(id, out var windowsId) ? windowsId : id));
            }
            catch { }
            return entries;
        }
    }
}
