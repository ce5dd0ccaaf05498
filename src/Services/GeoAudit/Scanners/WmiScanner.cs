/*
 * Runs two WMI queries. Win32_OperatingSystem gives the OS locale, which is converted from a hex
 * LCID to a culture name. Win32_ComputerSystem gives the domain or workgroup. Each query has its
 * own try block, so a failure drops only that query's rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Management;

namespace FirewallToolkit.Services.GeoAudit.Scanners
{
    /// <summary>
    /// Reads the OS locale and the domain or workgroup through WMI.
    /// </summary>
    public class WmiScanner : IGeoAuditScanner
    {
        public List<GeoAuditEntry> Scan()
        {
            var entries = new List<GeoAuditEntry>();
            if (!OperatingSystem.IsWindows())
                return entries;

            try
            {
                // Locale is the LCID as hex text, for example "0419" for ru-RU.
                using var searcher = new ManagementObjectSearcher("SELECT Locale FROM Win32_OperatingSystem");
                // Parsed as base 16: for example, "0409" is 1033, which GetCultureInfo names
                // "en-US". An unknown LCID throws and skips the rest of this query.
                foreach (ManagementBaseObject os in searcher.Get())
                    if (os["Locale"] is string lcid)
                        entries.Add(new GeoAuditEntry("WMI Win32_OperatingSystem", "OS locale (Locale)", CultureInfo.GetCultureInfo(Convert.ToInt32(lcid, 16)).Name));
            }
            catch { }

            try
            {
                using var searcher = new ManagementObjectSearcher("SELECT Domain FROM Win32_ComputerSystem");
                // Empty domain strings add no row.
                foreach (ManagementBaseObject cs in searcher.Get())
                    if (cs["Domain"] is string domain && domain != "")
                        entries.Add(new GeoAuditEntry("WMI Win32_ComputerSystem", "DomainOrWorkgroup ValueData (Domain)", domain));
            }
            catch { }
            return entries;
        }
    }
}
