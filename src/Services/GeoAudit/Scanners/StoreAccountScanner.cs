/*
 * Reads the Name value under the current user's International\Geo key, the country or region code,
 * and returns it as one row. Nothing is returned off Windows, when the value is empty, or on
 * error.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace FirewallToolkit.Services.GeoAudit.Scanners
{
    /// <summary>
    /// Reads the two-letter country/region the Store and the account settings use.
    /// </summary>
    public class StoreAccountScanner : IGeoAuditScanner
    {
        public List<GeoAuditEntry> Scan()
        {
            var entries = new List<GeoAuditEntry>();
            if (!OperatingSystem.IsWindows())
                return entries;

            try
            {
                // A per-user value under HKCU.
                var name = Registry.GetValue(@"HKEY_CURRENT_USER\Control Panel\International\Geo", "Name", null)?.ToString();
                if (!string.IsNullOrEmpty(name))
                    entries.Add(new GeoAuditEntry("Registry", @"HKCU\Control Panel\International\Geo\Name (Store country/region)", name));
            }
            catch { }
            return entries;
        }
    }
}
