using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Win32;

namespace FirewallToolkit.Services.GeoAudit.Scanners
{
    /// <summary>
    /// Reads when Windows was installed.
    /// </summary>
    public class OsMetadataScanner : IGeoAuditScanner
    {
        public List<GeoAuditEntry> Scan()
        {
            var entries = new List<GeoAuditEntry>();
            if (!OperatingSystem.IsWindows())
                return entries;

            try
            {
                // InstallDate is a DWORD of Unix seconds; it is written as ISO text so that the
                // aggregator parses it the same way under every culture.
                if (Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "InstallDate", null) is int seconds)
                {
                    var installed = DateTimeOffset.FromUnixTimeSeconds((uint)seconds).UtcDateTime;
                    entries.Add(new GeoAuditEntry("Registry", @"Windows NT\CurrentVersion\InstallDate (SubVer)",
                        installed.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " UTC"));
                }
            }
            catch { }
            return entries;
        }
    }
}
