/*
 * Returns one row with the NtpServer value from the W32Time parameters key. No rows are returned
 * off Windows, when the value is empty or absent, or when reading fails.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace FirewallToolkit.Services.GeoAudit.Scanners
{
    /// <summary>
    /// Reads the NTP server the Windows time service uses.
    /// </summary>
    public class MiscScanner : IGeoAuditScanner
    {
        public List<GeoAuditEntry> Scan()
        {
            var entries = new List<GeoAuditEntry>();
            if (!OperatingSystem.IsWindows())
                return entries;

            try
            {
                // The value is kept as text, exactly as stored.
                var server = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\W32Time\Parameters", "NtpServer", null)?.ToString();
                if (!string.IsNullOrEmpty(server))
                    entries.Add(new GeoAuditEntry("Registry", @"HKLM\SYSTEM\CurrentControlSet\Services\W32Time\Parameters\NtpServer", server));
            }
            catch { }
            return entries;
        }
    }
}
