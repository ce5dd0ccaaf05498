using System.Collections.Generic;

namespace FirewallToolkit.Services.GeoAudit.Scanners
{
    /// <summary>
    /// One source of region traces. Scan returns its findings as Source, Location and Value; a
    /// scanner whose source this platform lacks returns an empty list.
    /// </summary>
    public interface IGeoAuditScanner
    {
        List<GeoAuditEntry> Scan();
    }
}
