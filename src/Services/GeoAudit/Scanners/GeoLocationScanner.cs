/*
 * Reads the location consent Value under both HKLM and HKCU and returns one row per hive that has
 * it, so the verdict can see whether location access is denied.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace FirewallToolkit.Services.GeoAudit.Scanners
{
    /// <summary>
    /// Reads whether location access is allowed, machine-wide and for the current user.
    /// </summary>
    public class GeoLocationScanner : IGeoAuditScanner
    {
        private const string ConsentKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\location";

        public List<GeoAuditEntry> Scan()
        {
            var entries = new List<GeoAuditEntry>();
            if (!OperatingSystem.IsWindows())
                return entries;

            // Each pair holds the short hive name used in the row and the root name that
            // Registry.GetValue expects.
            foreach (var (hive, root) in new[] { ("HKLM", "HKEY_LOCAL_MACHINE"), ("HKCU", "HKEY_CURRENT_USER") })
            {
                try
                {
                    // A missing key or value yields null, and no row is added.
                    var value = Registry.GetValue($@"{root}\{ConsentKey}", "Value", null)?.ToString();
                    // "Deny" is reported as "Denied"; any other value is kept as read.
                    if (!string.IsNullOrEmpty(value))
                        entries.Add(new GeoAuditEntry("Registry", $@"{hive}\{ConsentKey}\Value", value == "Deny" ? "Denied" : value));
                }
                catch { }
            }
            return entries;
        }
    }
}
