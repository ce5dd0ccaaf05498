/*
 * Gathers regional settings from the registry as audit rows. These are the current user's locale
 * name, Geo nation and several format values, the default profile's locale name, a currency code
 * derived from each locale name, and the machine's time zone key name. Read and Currency return
 * null on any failure, and Add skips null or empty values. A missing setting therefore yields no
 * row and never stops the scan.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Win32;

namespace FirewallToolkit.Services.GeoAudit.Scanners
{
    /// <summary>
    /// Reads the regional settings of the current user and of the default profile (.DEFAULT, what
    /// Windows was set up with), and the machine's time zone.
    /// </summary>
    public class RegistryScanner : IGeoAuditScanner
    {
        private const string SRC = "Registry";
        private const string UserIntl = @"HKEY_CURRENT_USER\Control Panel\International";
        private const string DefaultIntl = @"HKEY_USERS\.DEFAULT\Control Panel\International";
        private const string TimeZoneKey = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\TimeZoneInformation";

        public List<GeoAuditEntry> Scan()
        {
            var entries = new List<GeoAuditEntry>();
            if (!OperatingSystem.IsWindows())
                return entries;

            // Kept in a variable because the currency row below is derived from it.
            var userLocale = Read(UserIntl, "LocaleName");
            Add(entries, SRC, @"HKCU\Control Panel\International\LocaleName (culture)", userLocale);
            Add(entries, SRC, @"HKCU\Control Panel\International\Geo\Nation (GeoID)", Read(UserIntl + @"\Geo", "Nation"));
            // Each value name becomes its own row under the user International key.
            foreach (var name in new[] { "sShortDate", "sDecimal", "iMeasure", "iFirstDayOfWeek", "iCalendarType" })
                Add(entries, SRC, @"HKCU\Control Panel\International\" + name, Read(UserIntl, name));
            // Not read from the registry: for example, LocaleName "en-US" gives the RegionInfo
            // ISOCurrencySymbol "USD".
            Add(entries, SRC, @"HKCU\Control Panel\International\sIntlSymbol (currency, from LocaleName)", Currency(userLocale));

            var defaultLocale = Read(DefaultIntl, "LocaleName");
            Add(entries, SRC, @"HKU\.DEFAULT\Control Panel\International\LocaleName", defaultLocale);
            Add(entries, SRC, @"HKU\.DEFAULT\Control Panel\International\sIntlSymbol (currency, from LocaleName)", Currency(defaultLocale));

            // The key lives under HKLM\SYSTEM, which stays out of the location: Resolve drops any
            // location naming SYSTEM.
            Add(entries, SRC + " HKLM", @"TimeZoneInformation\TimeZoneKeyName", Read(TimeZoneKey, "TimeZoneKeyName"));
            return entries;
        }

        private static string? Read(string key, string name)
        {
            // Registry.GetValue gives null for a missing key and the null default for a missing
            // value; any exception also yields null.
            try { return Registry.GetValue(key, name, null)?.ToString(); }
            catch { return null; }
        }

        private static string? Currency(string? locale)
        {
            // A neutral locale such as "en" makes RegionInfo throw, which returns null and drops
            // the row.
            try { return string.IsNullOrEmpty(locale) ? null : new RegionInfo(locale).ISOCurrencySymbol; }
            catch { return null; }
        }

        private static void Add(List<GeoAuditEntry> entries, string source, string location, string? value)
        {
            // Null and empty values add no row.
            if (!string.IsNullOrEmpty(value))
                entries.Add(new GeoAuditEntry(source, location, value));
        }
    }
}
