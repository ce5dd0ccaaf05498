/*
 * Walks each subkey of the machine's Telephony\Locations key and returns a row with its Country
 * value, labelled with the subkey name. Locations without a Country value are skipped. Any error
 * ends the walk but keeps the rows already gathered.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace FirewallToolkit.Services.GeoAudit.Scanners
{
    /// <summary>
    /// Reads the country calling code of each TAPI dialing location.
    /// </summary>
    public class TelephonyScanner : IGeoAuditScanner
    {
        private const string LocationsKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Telephony\Locations";

        public List<GeoAuditEntry> Scan()
        {
            var entries = new List<GeoAuditEntry>();
            if (!OperatingSystem.IsWindows())
                return entries;

            try
            {
                // A missing Locations key gives no subkey names, and so no rows.
                using var locations = Registry.LocalMachine.OpenSubKey(LocationsKey);
                foreach (var name in locations?.GetSubKeyNames() ?? [])
                {
                    using var location = locations!.OpenSubKey(name);
                    // The value is turned into text with ToString, whatever its registry type.
                    var country = location?.GetValue("Country")?.ToString();
                    if (!string.IsNullOrEmpty(country))
                        entries.Add(new GeoAuditEntry("TAPI dialing rules", $@"Telephony\Locations\{name}\Country (phone code)", country));
                }
            }
            catch { }
            return entries;
        }
    }
}
