/*
 * Reads the EditionID value from the Windows NT CurrentVersion key and returns it as a single row.
 * No rows are returned off Windows, when the value is missing, or on any error.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace FirewallToolkit.Services.GeoAudit.Scanners
{
    /// <summary>
    /// Reads the Windows edition, which names country-specific editions such as
    /// CoreCountrySpecific.
    /// </summary>
    public class LicenseScanner : IGeoAuditScanner
    {
        public List<GeoAuditEntry> Scan()
        {
            var entries = new List<GeoAuditEntry>();
            if (!OperatingSystem.IsWindows())
                return entries;

            try
            {
                // Read from HKLM, so the value is machine-wide.
                var edition = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "EditionID", null)?.ToString();
                if (!string.IsNullOrEmpty(edition))
                    entries.Add(new GeoAuditEntry("Registry", @"Windows NT\CurrentVersion\EditionID", edition));
            }
            catch { }
            return entries;
        }
    }
}
