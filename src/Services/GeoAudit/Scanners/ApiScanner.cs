/*
 * Asks Windows directly, through P/Invoke into kernel32, for the user default locale name, the
 * user's nation-level GeoID and the system default locale. It returns one audit entry for each
 * value obtained. Each call sits in its own try block, so a failing call drops only its own row.
 * Off Windows the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace FirewallToolkit.Services.GeoAudit.Scanners
{
    /// <summary>
    /// Reads the user and system locale and the user's GeoID through the Windows NLS API.
    /// </summary>
    public class ApiScanner : IGeoAuditScanner
    {
        private const string SRC = "Win32 API";
        /// <summary>
        /// Requests the nation-level GeoID.
        /// </summary>
        private const int GEOCLASS_NATION = 16;
        /// <summary>
        /// Buffer size in characters for a locale name, including the terminator.
        /// </summary>
        private const int LOCALE_NAME_MAX_LENGTH = 85;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetUserDefaultLocaleName(StringBuilder lpLocaleName, int cchLocaleName);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetSystemDefaultLocaleName(StringBuilder lpLocaleName, int cchLocaleName);

        [DllImport("kernel32.dll")]
        private static extern int GetUserGeoID(int geoClass);

        public List<GeoAuditEntry> Scan()
        {
            var entries = new List<GeoAuditEntry>();
            if (!OperatingSystem.IsWindows())
                return entries;

            try
            {
                var name = new StringBuilder(LOCALE_NAME_MAX_LENGTH);
                // These calls return the number of characters written, or 0 on failure, in which
                // case no row is added.
                if (GetUserDefaultLocaleName(name, name.Capacity) > 0)
                    entries.Add(new GeoAuditEntry(SRC, "GetUserDefaultLocaleName (user culture)", name.ToString()));
            }
            catch { }

            try
            {
                // The GeoID is stored as decimal text, with no check on its value.
                entries.Add(new GeoAuditEntry(SRC, "GetUserGeoID (GeoID, nation)", GetUserGeoID(GEOCLASS_NATION).ToString()));
            }
            catch { }

            try
            {
                // "System" stays in the source: a location naming it would never be resolved.
                var name = new StringBuilder(LOCALE_NAME_MAX_LENGTH);
                if (GetSystemDefaultLocaleName(name, name.Capacity) > 0)
                    entries.Add(new GeoAuditEntry(SRC + " GetSystemDefaultLocaleName", "Default locale (machine)", name.ToString()));
            }
            catch { }

            return entries;
        }
    }
}
