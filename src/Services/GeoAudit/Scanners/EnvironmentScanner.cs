using System;
using System.Collections.Generic;

namespace FirewallToolkit.Services.GeoAudit.Scanners
{
    /// <summary>
    /// Reads the LANG and TZ environment variables, which are usually set on Linux and unset on
    /// Windows.
    /// </summary>
    public class EnvironmentScanner : IGeoAuditScanner
    {
        public List<GeoAuditEntry> Scan()
        {
            return
            [
                new GeoAuditEntry("Environment", "LANG (locale)", Environment.GetEnvironmentVariable("LANG")),
                new GeoAuditEntry("Environment", "TZ (ActiveTimeZone)", Environment.GetEnvironmentVariable("TZ")),
            ];
        }
    }
}
