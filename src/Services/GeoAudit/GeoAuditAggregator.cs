/*
 * Collects raw system readings and country-tagged hits, then prints a sectioned regional verdict
 * one line at a time through the emit callback. Callers feed data with AddEntry and AddHit, then
 * call OutputAnalysis. Nothing is cleared afterwards, so a second call repeats the report over the
 * same lists. OutputAnalysis first works out the key regions: public IP, Wi-Fi, SIM, and the most
 * frequent country per level. It gets them from small helpers that scan the two lists in insertion
 * order, then prints indicator sections and compares those regions to report matches, conflicts
 * and VPN signs. The second emit argument carries a color value such as Blue or Magenta.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FirewallToolkit.Resources;

namespace FirewallToolkit.Services.GeoAudit;

public partial class GeoAuditAggregator(Action<string, string> emit)
{
    /// <summary>
    /// Every report line goes through this callback together with a color value, including blank
    /// spacer lines sent as an empty string.
    /// </summary>
    private readonly Action<string, string> _emit = emit;

    /// <summary>
    /// Backing field for DateFormatFull; the table is built on first access and then reused by
    /// every instance.
    /// </summary>
    private static Dictionary<string, string>? _dateFormatFull;

    /// <summary>
    /// Maps a GeoData short-date pattern to a readable verdict text, some with the shared "etc."
    /// suffix appended. Index initializers assign rather than add, so if two GeoData keys were
    /// equal the later line would win instead of throwing. Both callers fall back to the
    /// unknown-format text on a miss.
    /// </summary>
    private static Dictionary<string, string> DateFormatFull =>
        _dateFormatFull ??= new Dictionary<string, string>
        {
            [GeoData.DateFormatMdY] = Strings.GeoAudit_Verdict_Us + Strings.GeoAudit_Verdict_Etc,
            [GeoData.DateFormatDmY] = Strings.GeoAudit_Verdict_Euro + Strings.GeoAudit_Verdict_Etc,
            [GeoData.DateFormatYmd] = Strings.GeoAudit_Verdict_Asia,
            [GeoData.DateFormatCzech] = Strings.GeoAudit_Verdict_EuroCzech + Strings.GeoAudit_Verdict_Etc,
            [GeoData.DateFormatDmYDot] = Strings.GeoAudit_Verdict_EuroRussia,
            [GeoData.DateFormatJapan] = Strings.GeoAudit_Verdict_Japan,
            [GeoData.DateFormatSweden] = Strings.GeoAudit_Verdict_Sweden,
        };

    /// <summary>
    /// DetectVpn matches these as substrings of upper-cased text, so they must stay upper case.
    /// "PIA " and "PIA-" match only when a space or hyphen follows those letters.
    /// </summary>
    private static readonly string[] VpnKeywords =
    [
        "EXPRESSVPN", "NORDVPN", "PROTONVPN", "TUNNELBEAR", "MULLVAD", "CYBER GHOST",
        "HOTSPOT SHIELD", "SURFSHARK", "PRIVATEVPN", "WINDSCRIBE", "ZENMATE", "PRIVADO",
        "STRONGVPN", "VYPRVPN", "AZIREVPN", "IPVANISH", "PIA ", "PIA-", "ANONYMIZED ADDRESS", "ANONYMIZED-ADDRESS", "CANADIAN PRIVATE NETWORK",
        "PRIVATE INTERNET ACCESS", "NETWORK PROTECTION - FI", "NETWORK PROTECTION",
        "SOLID STATE SECURITY", "SHIELD VPN", "ULTRA VPN", "ULTRAVPN", "IMGLOBE",
        "TIMEWARP CLOUD", "DESIRED STAR", "NETBIOSGATE", "FINSERVER", "IP VICTORYZONE"
    ];

    /// <summary>
    /// AddHit drops null countries, so every stored Country is non-null; FindTopRegion relies on
    /// this when using it as a dictionary key.
    /// </summary>
    private readonly List<RegionHit> _hits = [];
    /// <summary>
    /// The lookup helpers return the first qualifying entry, so an earlier entry wins over a later
    /// one with the same location.
    /// </summary>
    private readonly List<RawEntry> _entries = [];

    /// <summary>
    /// Null source, location and value become empty strings, so later ToUpperInvariant and Contains
    /// calls need no null checks; Level stays nullable.
    /// </summary>
    public void AddEntry(string? source, string? location, string? value, string? level)
        => _entries.Add(new RawEntry { Source = source ?? "", Location = location ?? "", Value = value ?? "", Level = level });

    /// <summary>
    /// A hit without a country carries no region signal, so it is dropped rather than stored.
    /// </summary>
    public void AddHit(string? country, string level, string source, string value)
    {
        if (country is null)
            return;
        // The null fallback on level guards callers that pass null despite the non-nullable
        // parameter.
        _hits.Add(new RegionHit { Country = country, Level = level ?? "", Source = source, Value = value });
    }

    /// <summary>
    /// Prints the whole report, so all entries and hits must be added first. The key regions are
    /// computed once up front and reused by every section, so the sections agree with each other.
    /// </summary>
    public void OutputAnalysis()
    {
        var sep = new string('=', 100);
        // The column alignments used below (-22, -10, -15, -24) pad short values only; longer
        // values are not cut and push later columns to the right.
        _emit("", DayBlue);
        _emit(sep, Blue);
        _emit($"  {Strings.GeoAudit_Verdict_Title}", Blue);
        _emit(sep, Blue);

        // Key indicators
        var publicIpRegion = FindPublicIpRegion();
        // Each of these reads takes the first entry whose source contains TimeZoneLevel and whose
        // location contains the fragment. Values that are N/A, the dash placeholder or 0x-prefixed
        // are skipped.
        var timezoneIana = FindRawValueByLocFragment(TimeZoneLevel, TimeZoneKeyNameField);
        var activeTimeBias = FindRawValueByLocFragment(TimeZoneLevel, "ACTIVETIMEBIAS");
        var asnOrg = FindRawValueByLocFragment(TimeZoneLevel, "DISPLAYNAME");
        var decimalSep = FindRawValueByLocFragment(TimeZoneLevel, DecimalField);
        var ipShortDate = FindRawValueByLocFragment(TimeZoneLevel, "SSHORTDATE");
        var ipCity = FindRawValueByLocFragment(TimeZoneLevel, CityField);
        var ipTimezone = FindRawValueByLocFragment(TimeZoneLevel, TimeZoneLevel);
        var wifiRegion = FindWifiRegion();
        var simRegion = FindSimRegion();
        var userRegion = FindTopRegion(UserLevel);
        var sysRegion = FindTopRegion(SystemLevel);
        var tzRegion = FindTopRegion(TimeZoneLevel);
        // The real location prefers the public IP country, then the Wi-Fi region, then the SIM
        // region. For example, with no IP country, Wi-Fi "DE" and SIM "FR", the result is "DE".
        var realLocation = publicIpRegion ?? wifiRegion ?? simRegion;

        // VPN detection
        bool vpnDetected = DetectVpn(activeTimeBias, asnOrg, decimalSep);

        // ==================== SECTION 1: Key Indicators ====================
        _emit("", DayBlue);
        _emit($"--- {Strings.GeoAudit_Verdict_Sec1} ---", Blue);
        _emit($"{Strings.GeoAudit_Verdict_Source,-22}    {Strings.GeoAudit_Verdict_Region,-10}    {Strings.GeoAudit_Verdict_Details}", DayBlue);

        if (publicIpRegion is not null)
        {
            // The details are built only from the parts that were found. For example, only a city
            // "Berlin" gives ", Berlin", and adding an IANA zone "Europe/Berlin" in front gives "
            // → Europe/Berlin, Berlin".
            var ipDetails = "";
            if (ipShortDate is not null) ipDetails += ipShortDate;
            if (timezoneIana is not null) ipDetails += " → " + timezoneIana;
            if (ipCity is not null) ipDetails += ", " + ipCity;
            if (activeTimeBias is not null)
                ipDetails += $" ({activeTimeBias})";
            _emit($"{Strings.GeoAudit_Verdict_PubIP,-22}    {publicIpRegion,-10}    {ipDetails}", Gray);
            // The VPN warning is tied to the public IP row because the keyword check runs over
            // readings from that same lookup.
            if (vpnDetected)
                _emit("  ⚠️ " + Strings.GeoAudit_Verdict_VpnHost, Magenta);
        }
        else
            _emit($"{Strings.GeoAudit_Verdict_PubIP,-22}    {Strings.GeoAudit_Verdict_NA,-10}    {Strings.GeoAudit_Verdict_NotChecked}", DayBlue);

        if (wifiRegion is not null)
            _emit($"{Strings.GeoAudit_Verdict_Wifi,-22}    {wifiRegion,-10}    ", Gray);
        else
            _emit($"{Strings.GeoAudit_Verdict_Wifi,-22}    {Strings.GeoAudit_Verdict_NA,-10}    {Strings.GeoAudit_Verdict_NotDetected}", DayBlue);

        if (simRegion is not null)
            _emit($"{Strings.GeoAudit_Verdict_ModemSim,-22}    {simRegion,-10}    ", Gray);
        else
            _emit($"{Strings.GeoAudit_Verdict_ModemSim,-22}    {Strings.GeoAudit_Verdict_NA,-10}    {Strings.GeoAudit_Verdict_ModemNotFound}", DayBlue);

        // ==================== SECTION 2: User settings ====================
        _emit("", DayBlue);
        _emit($"--- {Strings.GeoAudit_Verdict_Sec2} ---", Blue);
        _emit($"{Strings.GeoAudit_Verdict_Source,-22}    {Strings.GeoAudit_Verdict_Region,-10}    {Strings.GeoAudit_Verdict_SourceCount}", DayBlue);
        // OutputGroupedLevel prints nothing when the level has no top country, so either of these
        // rows can be absent.
        OutputGroupedLevel(UserLevel, userRegion, Strings.GeoAudit_Verdict_RegionalConfig);
        OutputGroupedLevel(TimeZoneLevel, tzRegion, Strings.GeoAudit_Verdict_Timezone);
        // SHORTDATE-based date format
        var shortDateFormat = FindRawValue("SSHORTDATE");
        // The pattern feeds two separate lookups. A miss in the ISO2 table prints "N/A" in the
        // region column, and a miss in the description table prints the unknown-format text.
        if (shortDateFormat is not null && shortDateFormat != "N/A")
        {
            string? countryRegion = null;
            if (GeoData.DateFormatToIso2.TryGetValue(shortDateFormat, out var drIso)) countryRegion = drIso;
            string fullDesc = DateFormatFull.TryGetValue(shortDateFormat, out var df) ? df : Strings.GeoAudit_Verdict_UnknownFormat;
            _emit($"{Strings.GeoAudit_Verdict_DateFormat,-22}    {(countryRegion is not null ? countryRegion + " " : "N/A"),-10}    {shortDateFormat}  ({Strings.GeoAudit_Verdict_Also} {fullDesc})", DayBlue);
        }
        // Counts user-level hits whose source or value contains RootCertStore, ignoring case and
        // country.
        var rootCertHits = CountHitsForLevelContaining(UserLevel, RootCertStore);
        var currentCulture = FindRawValue(CurrentCultureField);
        // Certificate rows are counted in the user level. The row prints only when a user
        // region exists to attach them to.
        if (rootCertHits > 0 && userRegion is not null)
            _emit($"{Strings.GeoAudit_Verdict_CertStore,-22}    {userRegion,-10}    {rootCertHits} ({Strings.GeoAudit_Verdict_Certs}{(currentCulture is not null ? " | " + currentCulture : "")})", Gray);

        // ==================== SECTION 3: Timestamps / App traces ====================
        _emit("", DayBlue);
        _emit($"--- {Strings.GeoAudit_Verdict_Sec3} ---", Blue);
        _emit($"{Strings.GeoAudit_Verdict_Source,-22}    {Strings.GeoAudit_Verdict_Region,-10}    {Strings.GeoAudit_Verdict_SourceCount}", DayBlue);
        OutputGroupedLevel(SystemLevel, sysRegion, Strings.GeoAudit_Verdict_SystemSettings);
        // Counts every system-level hit whose source mentions WINREG.HISTORY, whatever its
        // country, and prints the count against the system top region.
        var winRegHistoryCount = 0;
        foreach (var h in _hits)
            if (h.Level == SystemLevel && h.Source.ToUpperInvariant().Contains("WINREG.HISTORY"))
                winRegHistoryCount++;
        if (winRegHistoryCount > 0 && sysRegion is not null)
            _emit($"{Strings.GeoAudit_Verdict_RegHistory,-22}    {sysRegion,-10}    {winRegHistoryCount}", Gray);

        var installUiLanguage = FindRawValue(InstalledUiField);
        // Uses the same source-or-value count as the certificate row; the install UI language is
        // appended in parentheses only when found.
        var defaultProfileHits = CountHitsForLevelContaining(SystemLevel, DefaultProfile);
        if (defaultProfileHits > 0 && sysRegion is not null)
            _emit($"{Strings.GeoAudit_Verdict_SystemSettings,-22}    {sysRegion,-10}    {defaultProfileHits}{(installUiLanguage is not null ? "  " + Strings.GeoAudit_Verdict_InstallUiLanguage + installUiLanguage + ")" : "")}", Gray);
        // Unlike the counts above, this one ignores level and filters on country equal to the
        // system region. When sysRegion is null no hit can match, because stored countries are
        // never null, so the row stays hidden.
        var appHistParams = 0;
        foreach (var h in _hits)
        {
            var s = (h.Source ?? "").ToUpperInvariant();
            if (s.Contains("APPHIST") || s.Contains("PARAMS") || s.Contains("PARAMETERS"))
                if (h.Country == sysRegion) appHistParams++;
        }
        if (appHistParams > 0 && sysRegion is not null)
            _emit($"{Strings.GeoAudit_Verdict_AppHistParams,-22}    {sysRegion,-10}    {appHistParams}", Gray);

        // Section 4 prints only if at least one root-certificate hit with a country exists, with
        // one row per distinct country and value prefix.
        var certCountries = DedupCerts();
        if (certCountries.Count > 0)
        {
            _emit("", DayBlue);
            _emit($"--- {Strings.GeoAudit_Verdict_Sec4} ---", Blue);
            _emit($"{Strings.GeoAudit_Verdict_Country,-10}    {Strings.GeoAudit_Verdict_Certificate}", DayBlue);
            foreach (var kv in certCountries)
                _emit($"{kv.Key,-10}    {kv.Value}", Gray);
        }

        // ==================== SECTION 5: Regional indicators ====================
        _emit("", DayBlue);
        _emit($"--- {Strings.GeoAudit_Verdict_Sec5} ---", Blue);

        // Currency indicators
        OutputCurrencyIndicators();

        // Date format
        if (shortDateFormat is not null && shortDateFormat != "N/A")
        {
            // Section 5 repeats the date pattern with only its long description, without the ISO2
            // lookup used in section 2.
            string full = DateFormatFull.TryGetValue(shortDateFormat, out var fullDesc) ? fullDesc : Strings.GeoAudit_Verdict_UnknownFormat;
            _emit($"{Strings.GeoAudit_Verdict_DateFormat,-15}    {shortDateFormat}    {full}", DayBlue);
        }

        // Decimal separator
        OutputDecimalIndicator();

        // Measurement system (iMeasure)
        var iMeasure = FindRawValue(MeasureField);
        // "0" prints as metric and "1" as imperial; any other value is printed raw.
        if (iMeasure is not null && iMeasure != "N/A")
            _emit($"{Strings.GeoAudit_Verdict_Measure,-15}    {(iMeasure == "0" ? Strings.GeoAudit_Verdict_Metric : iMeasure == "1" ? Strings.GeoAudit_Verdict_Imperial : iMeasure)}", DayBlue);

        // First day of week
        var iFirstDay = FindRawValue(FirstDayOfWeekField);
        if (iFirstDay is not null && iFirstDay != "N/A")
        {
            // Only "0", "6" and "5" get day names; other values are printed as they are.
            var dayName = iFirstDay == "0" ? Strings.GeoAudit_Verdict_Monday : iFirstDay == "6" ? Strings.GeoAudit_Verdict_Sunday : iFirstDay == "5" ? Strings.GeoAudit_Verdict_Saturday : iFirstDay;
            _emit($"{Strings.GeoAudit_Verdict_FirstDay,-15}    {dayName}", DayBlue);
        }

        // Calendar type
        var sCalendar = FindRawValue(CalendarTypeField);
        if (sCalendar is not null && sCalendar != "N/A")
        {
            // A case-insensitive "neutral" substring adds the neutral marker after the calendar
            // value.
            var neutral = sCalendar.ToLowerInvariant().Contains("neutral") ? " " + Strings.GeoAudit_Verdict_Neutral : "";
            _emit($"{Strings.GeoAudit_Verdict_Calendar,-15}    {sCalendar}{neutral}", DayBlue);
        }

        // NTP server
        var ntpServer = FindRawValue(NtpServerField);
        if (ntpServer is not null && ntpServer != "N/A")
        {
            // This check is case-sensitive, so only the exact lower-case phrase adds the
            // standard-NTP note.
            var ntpNote = ntpServer.Contains("domain controller") ? " " + Strings.GeoAudit_Verdict_NtpStandard : "";
            _emit($"{Strings.GeoAudit_Verdict_NtpServer,-15}    {ntpServer}{ntpNote}", DayBlue);
        }

        // Windows location
        var winLocPath = FindRawValueByPath(MachineLocationConsentKey);
        // The machine-wide consent key is preferred; the user key is read only when the machine
        // key gave nothing.
        if (winLocPath is null)
            winLocPath = FindRawValueByPath(UserLocationConsentKey);
        if (winLocPath is not null && winLocPath != "N/A")
        {
            // Any value containing "denied", in any case, is replaced with the deny text; other
            // values print raw.
            var winLoc = winLocPath.ToLowerInvariant().Contains("denied") ? Strings.GeoAudit_Verdict_GeoDeny : winLocPath;
            _emit($"{Strings.GeoAudit_Verdict_Geolocation,-15}    {winLoc}", DayBlue);
        }

        // Domain membership
        OutputDomainIndicator();
        // Each of these helpers prints its own row or nothing at all.
        OutputInstallAgeIndicator();
        OutputMuiIndicator();

        // .NET hints
        if (currentCulture is not null)
            _emit($"{"  (.NET CU)",-22}    {currentCulture}    {Strings.GeoAudit_Verdict_DotNetUser} {userRegion ?? "?"}", DayBlue);
        // The install UI language is not printed a second time when it equals the current culture
        // shown just above.
        if (installUiLanguage is not null && installUiLanguage != currentCulture)
            _emit($"{"  (.NET Install)",-22}    {installUiLanguage}    {Strings.GeoAudit_Verdict_DotNetInstall} {sysRegion ?? "?"}", DayBlue);

        // This is called before the section 6 header, so its network-history and VPN-profile rows
        // appear at the end of section 5. The returned list is used again near the end for the
        // confirmation lines.
        var vpnProfiles = CollectVpnProfiles();

        _emit("", DayBlue);
        _emit($"--- {Strings.GeoAudit_Verdict_Sec6} ---", Blue);

        // This block follows the same precedence as realLocation, but also names which source
        // decided it.
        if (publicIpRegion is not null)
        {
            var ipDetail = publicIpRegion;
            if (timezoneIana is not null)
                ipDetail += $" ({timezoneIana})";
            ipDetail += $" {Strings.GeoAudit_Verdict_ByPublicIP}";
            _emit($"{Strings.GeoAudit_Verdict_RealLoc,-24}    {ipDetail}", BrightGreen);
            if (ipShortDate is not null)
                _emit($"  {ipShortDate}, {activeTimeBias ?? "?"}", BrightGreen);
            if (vpnDetected)
            {
                _emit("  ⚠️ " + Strings.GeoAudit_Verdict_VpnHost + ".", Magenta);
                _emit("     " + Strings.GeoAudit_Verdict_RealLocMayDiffer, Magenta);
            }
        }
        else if (wifiRegion is not null)
            _emit($"{Strings.GeoAudit_Verdict_RealLoc,-24}    {wifiRegion}    {Strings.GeoAudit_Verdict_ByWifi}", BrightGreen);
        else if (simRegion is not null)
            _emit($"{Strings.GeoAudit_Verdict_RealLoc,-24}    {simRegion}    {Strings.GeoAudit_Verdict_BySim}", BrightGreen);
        else
            _emit($"{Strings.GeoAudit_Verdict_RealLoc,-24}    {Strings.GeoAudit_Verdict_NotDetermined}", BrightGreen);

        _emit("", DayBlue);
        if (sysRegion is not null)
        {
            // Source counts use distinct source|value pairs, so repeated identical hits count
            // once.
            var sysCount = CountForLevelDedup(sysRegion, SystemLevel);
            _emit($"{Strings.GeoAudit_Verdict_SysRegion,-24}    {sysRegion}    ({sysCount} {Strings.GeoAudit_Verdict_SourcesShort})", BrightGreen);
            _emit("     " + Strings.GeoAudit_Verdict_SetDuringInstall, BrightGreen);
        }
        if (userRegion is not null)
        {
            var usrCount = CountForLevelDedup(userRegion, UserLevel);
            _emit($"{Strings.GeoAudit_Verdict_UserRegion,-24}    {userRegion}    ({usrCount} {Strings.GeoAudit_Verdict_SourcesShort})", BrightGreen);
            _emit("     " + Strings.GeoAudit_Verdict_SetByUser, BrightGreen);
        }

        _emit("", DayBlue);
        if (tzRegion is not null)
        {
            // The time zone key name is read first, with the time zone ID as fallback.
            var tzKeyName = FindRawValue(TimeZoneKeyNameField) ?? FindRawValue(TimeZoneIdField);
            var tzDetail = tzRegion;
            if (tzKeyName is not null)
                tzDetail += $" ({tzKeyName})";
            // The note stops at the first match, in the order user, system, real location. For
            // example, timezone "DE", user "FR" and system "DE" gives the system-match note even
            // if the real location is also "DE".
            var tzNote = tzRegion == userRegion ? "  " + Strings.GeoAudit_Verdict_TzMatchUser :
                          tzRegion == sysRegion ? "  " + Strings.GeoAudit_Verdict_TzMatchSys :
                          tzRegion == realLocation ? "  " + Strings.GeoAudit_Verdict_TzMatchReal :
                          "  " + Strings.GeoAudit_Verdict_TzNoMatch;
            _emit($"{Strings.GeoAudit_Verdict_Timezone,-24}    {tzDetail}{tzNote}", BrightGreen);
        }

        // VPN detection via IP vs TZ
        if (ipTimezone is not null && tzRegion is not null)
        {
            // The IP-side IANA zone and the local time zone name are mapped to countries
            // separately. If both are known, a match or mismatch line prints. If only the IANA
            // side is known, a plain line prints. If only the local side is known, nothing prints.
            string? ianaCountry = null;
            if (GeoData.IanaTimezoneToIso2.TryGetValue(ipTimezone, out var ianaIso)) ianaCountry = ianaIso;

            var displayRaw = FindRawValue(TimeZoneKeyNameField) ?? FindRawValue(TimeZoneIdField);
            string? dispCountry = null;
            if (displayRaw is not null && GeoData.TimeZoneToIso2.TryGetValue(displayRaw, out var dispIso))
                dispCountry = dispIso;

            if (ianaCountry is not null && dispCountry is not null)
            {
                if (ianaCountry == dispCountry)
                    _emit("  ✅ " + ipTimezone + " → " + ianaCountry + ", " + displayRaw + " → " + dispCountry + " " + Strings.GeoAudit_Verdict_TzIpMatch, BrightGreen);
                else
                    _emit("  ❌ " + ipTimezone + " → " + ianaCountry + ", " + displayRaw + " → " + dispCountry + " " + Strings.GeoAudit_Verdict_TzIpMismatch, Magenta);
            }
            else if (ianaCountry is not null)
                _emit($"{Strings.GeoAudit_Verdict_TzByIp,-24}    {ipTimezone} → {ianaCountry}", BrightGreen);
        }

        // These two rows always print, using the not-detected text when a region is missing.
        _emit($"{Strings.GeoAudit_Verdict_WifiRegion,-24}    {(wifiRegion is null ? Strings.GeoAudit_Verdict_NotDetected : wifiRegion)}", BrightGreen);
        _emit($"{Strings.GeoAudit_Verdict_ModemSim,-24}    {(simRegion is null ? Strings.GeoAudit_Verdict_NotDetected : simRegion)}", BrightGreen);

        // Conflicts
        _emit("", DayBlue);
        // Collects the distinct regions among real location, user and system, in that order,
        // skipping nulls. For example, real "DE", user "DE" and system "US" give two regions, "DE,
        // US", and a conflict. A single known region never conflicts.
        var regions = new List<string>();
        if (realLocation is not null && !regions.Contains(realLocation)) regions.Add(realLocation);
        if (userRegion is not null && !regions.Contains(userRegion)) regions.Add(userRegion);
        if (sysRegion is not null && !regions.Contains(sysRegion)) regions.Add(sysRegion);
        var hasConflict = regions.Count > 1;
        _emit($"{Strings.GeoAudit_Verdict_Conflict,-24}    {(hasConflict ? string.Format(Strings.GeoAudit_Verdict_ConflictYes, regions.Count, string.Join(", ", regions)) : Strings.GeoAudit_Verdict_ConflictNo)}", BrightGreen);
        _emit("", DayBlue);

        // Interpretation
        if (userRegion is not null && sysRegion is not null && userRegion == sysRegion)
            _emit(string.Format(Strings.GeoAudit_Verdict_AllMatch, userRegion), BrightGreen);
        else if (userRegion is not null && sysRegion is not null)
        {
            _emit(string.Format(Strings.GeoAudit_Verdict_WinInstalled, sysRegion), BrightGreen);
            _emit(string.Format(Strings.GeoAudit_Verdict_UserChanged, userRegion), BrightGreen);
            _emit(string.Format(Strings.GeoAudit_Verdict_SysTracesRemain, sysRegion), BrightGreen);
        }
        else if (sysRegion is not null)
            _emit($"{Strings.GeoAudit_Verdict_SysRegion}: {sysRegion}.", BrightGreen);
        else if (userRegion is not null)
            _emit($"{Strings.GeoAudit_Verdict_UserRegion}: {userRegion}.", BrightGreen);
        else
            _emit($"{Strings.GeoAudit_Verdict_InsufficientData}", BrightGreen);

        // Uses the same precedence as tzNote. A time zone matching none of them prints a magenta
        // warning, with "?" standing in for any missing user or system region.
        if (tzRegion is not null)
        {
            if (tzRegion == userRegion)
                _emit($"{Strings.GeoAudit_Verdict_Timezone}  {Strings.GeoAudit_Verdict_TzMatchUser}.", BrightGreen);
            else if (tzRegion == sysRegion)
                _emit($"{Strings.GeoAudit_Verdict_Timezone}  {Strings.GeoAudit_Verdict_TzMatchSys}.", BrightGreen);
            else if (realLocation is not null && tzRegion == realLocation)
                _emit($"{Strings.GeoAudit_Verdict_Timezone}  {Strings.GeoAudit_Verdict_TzMatchReal}.", BrightGreen);
            else
                _emit(string.Format(Strings.GeoAudit_Verdict_TzWarning, tzRegion, userRegion ?? "?", sysRegion ?? "?"), Magenta);
        }

        if (realLocation is not null)
        {
            _emit("", DayBlue);
            // Compares the real location with the user and system regions. The no-match branch
            // adds the VPN-or-moved text even when no keyword matched, and a keyword match adds
            // its own line after that.
            if (realLocation == userRegion && realLocation == sysRegion)
                _emit(string.Format(Strings.GeoAudit_Verdict_IpMatchAll, realLocation), BrightGreen);
            else if (realLocation == userRegion)
                _emit(string.Format(Strings.GeoAudit_Verdict_IpMatchUser, realLocation), BrightGreen);
            else if (realLocation == sysRegion)
            {
                _emit(string.Format(Strings.GeoAudit_Verdict_IpMatchSys, realLocation, sysRegion), BrightGreen);
                if (userRegion is not null)
                    _emit(string.Format(Strings.GeoAudit_Verdict_UserChangedButIn, userRegion, realLocation), BrightGreen);
            }
            else
            {
                _emit(string.Format(Strings.GeoAudit_Verdict_RealLocNoMatch, realLocation, sysRegion ?? "?", userRegion ?? "?"), BrightGreen);
                _emit($"{Strings.GeoAudit_Verdict_VpnOrMoved}", BrightGreen);
            }

            if (vpnDetected)
                _emit(string.Format(Strings.GeoAudit_Verdict_IpBelongsVpn, realLocation), Magenta);
        }

        // A VPN-like profile name prints the confirmation lines independently of the DetectVpn
        // result.
        if (vpnProfiles.Count > 0)
        {
            _emit(string.Format(Strings.GeoAudit_Verdict_VpnProfiles, string.Join(", ", vpnProfiles)), Magenta);
            _emit($"{Strings.GeoAudit_Verdict_VpnConfirmed}", Magenta);
        }

        // Note on certificates from VPN
        var extraCerts = new List<string>();
        // Lists each certificate country once if it differs from both the system and user regions.
        // If the public IP country is among them, an extra line says so.
        foreach (var kv in certCountries)
        {
            if (kv.Key != sysRegion && kv.Key != userRegion && !extraCerts.Contains(kv.Key)) extraCerts.Add(kv.Key);
        }
        if (extraCerts.Count > 0)
        {
            _emit("", DayBlue);
            _emit(string.Format(Strings.GeoAudit_Verdict_CertTraces, string.Join(", ", extraCerts)), BrightGreen);
            if (publicIpRegion is not null && extraCerts.Contains(publicIpRegion))
                _emit(string.Format(Strings.GeoAudit_Verdict_CertMatchesIp, publicIpRegion), BrightGreen);
        }

        _emit("", DayBlue);
        _emit($"---{new string('-', 90)}", Blue);
    }

    /// <summary>
    /// Prints one summary row for a level: the top country, its distinct source|value count, and a
    /// short list of hit values. Returns with no output when there is no top country or its count
    /// is zero.
    /// </summary>
    private void OutputGroupedLevel(string level, string? topCountry, string label)
    {
        if (topCountry is null) return;
        var count = CountForLevelDedup(topCountry, level);
        if (count == 0) return;

        // Collect unique sources from the top country dedup
        var sources = new StringBuilder();
        // Values are appended in hit order, each shortened to at most 30 characters, and the first
        // one always goes in. Later values stop the list once the current length plus the next
        // value would exceed 60. For example, a length of 52 and a 12-character value end the
        // list; the ", " separator is not counted in that test.
        foreach (var h in _hits)
        {
            if (h.Level == level && h.Country == topCountry)
            {
                var val = Shorten(h.Value);
                if (sources.Length > 0 && sources.Length + val.Length > 60) break;
                if (sources.Length > 0) sources.Append(", ");
                sources.Append(val);
            }
        }

        _emit($"{label,-22}    {topCountry,-10}    {count}  ({sources})", Gray);
    }

    /// <summary>
    /// Counts hits at the level whose source or value contains the fragment, compared in upper
    /// case; the country is not checked.
    /// </summary>
    private int CountHitsForLevelContaining(string level, string sourceFragment)
    {
        var frag = sourceFragment.ToUpperInvariant();
        var count = 0;
        foreach (var h in _hits)
        {
            if (h.Level == level)
            {
                var src = (h.Source ?? "").ToUpperInvariant();
                var val = (h.Value ?? "").ToUpperInvariant();
                if (src.Contains(frag) || val.Contains(frag))
                    count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Keeps the first root-certificate hit for each pair of country and first 30 value characters.
    /// For example, two "DE" hits whose values share their first 30 characters count once. Math.Min
    /// lets values shorter than 30 characters use the whole value, and results keep the order of
    /// first appearance.
    /// </summary>
    private List<KeyValuePair<string, string>> DedupCerts()
    {
        var result = new List<KeyValuePair<string, string>>();
        var seen = new HashSet<string>();
        foreach (var h in _hits)
        {
            if (h.Level != RootCertLevel) continue;
            if (h.Country is null) continue;
            var key = h.Country + "|" + (h.Value ?? "").Substring(0, Math.Min(30, (h.Value ?? "").Length));
            if (!seen.Contains(key))
            {
                seen.Add(key);
                result.Add(new KeyValuePair<string, string>(h.Country, Shorten(h.Value)));
            }
        }
        return result;
    }

    /// <summary>
    /// Joins the three inputs with spaces, upper-cases the result and returns true at the first
    /// keyword found as a substring. Null inputs count as empty, so all-null input returns false.
    /// </summary>
    private static bool DetectVpn(string? isp, string? org, string? asName)
    {
        var combined = ((isp ?? "") + " " + (org ?? "") + " " + (asName ?? "")).ToUpperInvariant();
        foreach (var kw in VpnKeywords)
            if (combined.Contains(kw)) return true;
        return false;
    }

    /// <summary>
    /// Returns the first entry linked to TimeZoneLevel by source or location whose location has
    /// COUNTRYCODE and whose value is exactly two characters, upper-cased, so "de" becomes "DE".
    /// Longer values are skipped, not truncated.
    /// </summary>
    private string? FindPublicIpRegion()
    {
        foreach (var e in _entries)
        {
            var src = (e.Source ?? "").ToUpperInvariant();
            var loc = e.Location.ToUpperInvariant();
            if (src.Contains(TimeZoneLevel) || loc.Contains(TimeZoneLevel))
                if (loc.Contains("COUNTRYCODE") && e.Value.Length == 2)
                    return e.Value.ToUpperInvariant();
        }
        return null;
    }

    /// <summary>
    /// Collects the distinct values of entries at the Hkcu level in arrival order, skipping N/A,
    /// the dash placeholder and 0x-prefixed values, and prints them on one line.
    /// </summary>
    private void OutputMuiIndicator()
    {
        var mui = new List<string>();
        foreach (var e in _entries)
        {
            if (e.Level == Hkcu && e.Value != "N/A" && e.Value != "\u2014" && !e.Value.StartsWith("0x"))
                if (!mui.Contains(e.Value)) mui.Add(e.Value);
        }
        if (mui.Count > 0)
            _emit($"{Strings.GeoAudit_Verdict_MuiLangs,-15}    {string.Join(", ", mui)}  {Strings.GeoAudit_Verdict_MuiHint}", DayBlue);
    }

    /// <summary>
    /// Scans the currency symbol fields and keeps the first user-side and first system-side value.
    /// A location matching both user and system markers counts as user, because that test runs
    /// first.
    /// </summary>
    private void OutputCurrencyIndicators()
    {
        string? userCurr = null;
        string? sysCurr = null;
        foreach (var e in _entries)
        {
            var loc = e.Location.ToUpperInvariant();
            if (loc.Contains("SCURRENCY") || loc.Contains("SINTLSYMBOL"))
            {
                if (e.Value != "N/A" && e.Value != "\u2014")
                {
                    if (loc.Contains(UserLevel) || loc.Contains(Hkcu))
                    { if (userCurr is null) userCurr = e.Value.Trim(); }
                    else if (loc.Contains(DefaultProfileKey) || loc.Contains(SystemLevel))
                    { if (sysCurr is null) sysCurr = e.Value.Trim(); }
                }
            }
        }

        if (userCurr is not null)
            _emit($"{Strings.GeoAudit_Verdict_CurrUser,-15}    {userCurr}  {ResolveCurrencyHint(userCurr.ToUpperInvariant())}", DayBlue);
        // The system currency row is skipped when its trimmed value equals the user one exactly.
        if (sysCurr is not null && sysCurr != userCurr)
            _emit($"{Strings.GeoAudit_Verdict_CurrSys,-15}    {sysCurr}  {ResolveCurrencyHint(sysCurr.ToUpperInvariant())}", DayBlue);
    }

    /// <summary>
    /// Expects an upper-cased symbol. "€" maps to the eurozone text, other known symbols map to an
    /// ISO2 code through GeoData, and unknown symbols are returned unchanged.
    /// </summary>
    private static string ResolveCurrencyHint(string cur)
    {
        if (cur == "€") return Strings.GeoAudit_Verdict_Eurozone;
        return GeoData.CurrencyToIso2.TryGetValue(cur, out var iso) ? iso : cur;
    }

    private void OutputDecimalIndicator()
    {
        var dec = FindRawValue(DecimalField);
        if (dec is not null && dec != "N/A")
        {
            // "," and "." get named labels; any other separator prints raw.
            var label = dec == "," ? Strings.GeoAudit_Verdict_DecComma : dec == "." ? Strings.GeoAudit_Verdict_DecDot : dec;
            _emit($"{Strings.GeoAudit_Verdict_Decimal,-15}    {label}", DayBlue);
        }
    }

    /// <summary>
    /// The first entry whose location contains DOMAINORWORKGROUP and VALUEDATA but not MACHINE sets
    /// the value. "WORKGROUP" in any case prints the workgroup label; anything else prints the
    /// domain label formatted with the name.
    /// </summary>
    private void OutputDomainIndicator()
    {
        string? domain = null;
        foreach (var e in _entries)
        {
            var loc = e.Location.ToUpperInvariant();
            if (loc.Contains("DOMAINORWORKGROUP") && loc.Contains("VALUEDATA") && !loc.Contains("MACHINE") && e.Value != "N/A" && !e.Value.StartsWith("0x"))
            {
                domain = e.Value.Trim();
                break;
            }
        }
        if (domain is not null)
        {
            var label = domain.ToUpperInvariant() == "WORKGROUP" ? Strings.GeoAudit_Verdict_Workgroup : string.Format(Strings.GeoAudit_Verdict_DomainAD, domain);
            _emit($"{Strings.GeoAudit_Verdict_NetType,-15}    {label}", DayBlue);
        }
    }

    /// <summary>
    /// Takes the first INSTALLDATE entry under a SUBVER location, strips "UTC" and parses the rest
    /// with DateTime.TryParse, which uses the current culture. An unparseable value prints nothing.
    /// </summary>
    private void OutputInstallAgeIndicator()
    {
        string? installDate = null;
        foreach (var e in _entries)
        {
            if (e.Location.ToUpperInvariant().Contains("INSTALLDATE") && e.Location.ToUpperInvariant().Contains("SUBVER") &&
                e.Value != "N/A" && !e.Value.StartsWith("0x"))
            {
                installDate = e.Value.Trim();
                break;
            }
        }
        if (installDate is null) return;

        if (!DateTime.TryParse(installDate.Replace("UTC", "").Trim(), out var d)) return;
        var age = DateTime.UtcNow - d;
        // Ages are truncated to whole units. For example, 10 days gives 1 week, 45 days gives 1
        // month (45/30) and 400 days gives 1 year; anything under 7 days also gets the
        // fresh-install note.
        var ageStr = age.TotalDays < 1 ? Strings.GeoAudit_Verdict_LessThanDay :
                    age.TotalDays < 2 ? Strings.GeoAudit_Verdict_1DayAgo :
                    age.TotalDays < 7 ? string.Format(Strings.GeoAudit_Verdict_DaysAgo, (int)age.TotalDays) :
                    age.TotalDays < 30 ? string.Format(Strings.GeoAudit_Verdict_WeeksAgo, (int)(age.TotalDays / 7)) :
                    age.TotalDays < 365 ? string.Format(Strings.GeoAudit_Verdict_MonthsAgo, (int)(age.TotalDays / 30)) :
                    string.Format(Strings.GeoAudit_Verdict_YearsAgo, (int)(age.TotalDays / 365));
        var freshNote = age.TotalDays < 7 ? " " + Strings.GeoAudit_Verdict_FreshInstall : "";
        _emit($"{Strings.GeoAudit_Verdict_OsInstall,-15}    {d:yyyy-MM-dd HH:mm}  ({ageStr}){freshNote}", DayBlue);
    }

    /// <summary>
    /// Prints a history row of distinct network profile descriptions and returns the ones
    /// containing a VPN keyword, which also get their own row. These lower-case keywords are
    /// separate from VpnKeywords, and "vpn" alone matches any name containing it.
    /// </summary>
    private List<string> CollectVpnProfiles()
    {
        var seen = new HashSet<string>();
        var profiles = new List<string>();
        var vpnProfiles = new List<string>();
        var knownVpn = new[] { "vpn", "expressvpn", "nordvpn", "protonvpn", "mullvad", "surfshark", "hotspot shield", "cyber ghost", "tunnelbear", "privateinternet access", "windscribe", "ipvanish", "vyprvpn", "strongvpn" };

        foreach (var e in _entries)
        {
            if (e.Location.ToUpperInvariant().Contains("DESCRIPTION") &&
                e.Value != "N/A" && !e.Value.StartsWith("0x"))
            {
                // Strips a trailing " #N" counter, so "Office Net #2" becomes "Office Net" and
                // numbered copies merge with the base name.
                var clean = System.Text.RegularExpressions.Regex.Replace(e.Value.Trim(), @"\s*#\d+$", "");
                if (!string.IsNullOrEmpty(clean))
                {
                    if (!seen.Contains(clean)) { seen.Add(clean); profiles.Add(clean); }
                    // up holds the lower-cased name for keyword matching only; the original casing
                    // is what gets stored and printed.
                    var up = clean.ToLowerInvariant();
                    foreach (var kw in knownVpn)
                        if (up.Contains(kw) && !vpnProfiles.Contains(clean)) { vpnProfiles.Add(clean); break; }
                }
            }
        }

        if (profiles.Count > 0)
            _emit($"{Strings.GeoAudit_Verdict_NetHistory,-15}    {string.Join(", ", profiles)}", DayBlue);
        if (vpnProfiles.Count > 0)
            _emit($"{Strings.GeoAudit_Verdict_VpnProfilesLabel,-15}    {string.Join(", ", vpnProfiles)}  {Strings.GeoAudit_Verdict_VpnConfirmHint}", Magenta);

        return vpnProfiles;
    }

    /// <summary>
    /// Returns the first two-letter region found in a hex dump under the WLAN 802.11d location.
    /// </summary>
    private string? FindWifiRegion()
    {
        // Needs a 0x-prefixed value of at least 11 characters. The two characters at offset 9 are
        // upper-cased and accepted only if both are A–Z; otherwise the scan moves to the next
        // entry.
        foreach (var e in _entries)
        {
            if (e.Location.ToUpperInvariant().Contains(WlanCountryField) && e.Value.StartsWith("0x") && e.Value.Length >= 11)
            {
                var hex = e.Value.Substring(9, 2).ToUpperInvariant();
                if (hex[0] >= 'A' && hex[0] <= 'Z' && hex[1] >= 'A' && hex[1] <= 'Z')
                    return hex;
            }
        }
        return null;
    }

    /// <summary>
    /// The first hit whose source mentions either field decides the SIM region, whatever that hit's
    /// level.
    /// </summary>
    private string? FindSimRegion()
    {
        foreach (var h in _hits)
        {
            var src = (h.Source ?? "").ToUpperInvariant();
            if (src.Contains(NetshMbnField) || src.Contains(ImsiField))
                return h.Country;
        }
        return null;
    }

    /// <summary>
    /// Requires both the source hint and the location fragment as case-insensitive substrings, and
    /// skips N/A, the dash placeholder and 0x-prefixed values.
    /// </summary>
    private string? FindRawValueByLocFragment(string sourceHint, string locFragment)
    {
        var src = sourceHint.ToUpperInvariant();
        var loc = locFragment.ToUpperInvariant();
        foreach (var e in _entries)
        {
            var eSrc = (e.Source ?? "").ToUpperInvariant();
            var eLoc = e.Location.ToUpperInvariant();
            if (eSrc.Contains(src) && eLoc.Contains(loc) &&
                e.Value != "N/A" && !e.Value.StartsWith("0x") && e.Value != "—")
                return e.Value;
        }
        return null;
    }

    /// <summary>
    /// Works like FindRawValueByLocFragment but ignores the source, so the first entry matching
    /// only the location fragment wins.
    /// </summary>
    private string? FindRawValue(string locFragment)
    {
        var loc = locFragment.ToUpperInvariant();
        foreach (var e in _entries)
        {
            if (e.Location.ToUpperInvariant().Contains(loc) &&
                e.Value != "N/A" && e.Value != "\u2014" && !e.Value.StartsWith("0x"))
                return e.Value;
        }
        return null;
    }

    /// <summary>
    /// Matches on location only and skips N/A and 0x-prefixed values; a dash-only value is not
    /// filtered here.
    /// </summary>
    private string? FindRawValueByPath(string pathFragment)
    {
        var frag = pathFragment.ToUpperInvariant();
        foreach (var e in _entries)
        {
            if (e.Location.ToUpperInvariant().Contains(frag) &&
                e.Value != "N/A" && !e.Value.StartsWith("0x"))
                return e.Value;
        }
        return null;
    }

    /// <summary>
    /// Counts hits per country at the level and returns the most frequent. Because the comparison
    /// is strict, a tie keeps whichever country the dictionary enumerates first; no hits gives
    /// null.
    /// </summary>
    private string? FindTopRegion(string level)
    {
        var counts = new Dictionary<string, int>();
        foreach (var h in _hits)
        {
            if (h.Level == level)
            {
                if (!counts.ContainsKey(h.Country)) counts[h.Country] = 0;
                counts[h.Country]++;
            }
        }
        string? top = null;
        int max = 0;
        foreach (var kv in counts)
            if (kv.Value > max) { max = kv.Value; top = kv.Key; }
        return top;
    }

    /// <summary>
    /// Counts distinct source|value pairs for one country at one level. For example, hits (A,x),
    /// (A,x) and (B,x) give 2.
    /// </summary>
    private int CountForLevelDedup(string country, string level)
    {
        var seen = new HashSet<string>();
        foreach (var h in _hits)
            if (h.Country == country && h.Level == level)
                seen.Add(h.Source + "|" + h.Value);
        return seen.Count;
    }

    /// <summary>
    /// Strings longer than 30 characters become the first 27 plus "...", exactly 30 long; null
    /// becomes an empty string.
    /// </summary>
    private static string Shorten(string? s)
    {
        if (s is null)
            return "";
        return s.Length > 30 ? s.Substring(0, 27) + "..." : s;
    }
}
