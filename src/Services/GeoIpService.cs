/*
 * Looks up location and network-owner data for IP address strings in two MaxMind databases, one
 * holding city and country records and one holding autonomous-system records, each loaded fully
 * into memory. The constructor opens both readers and logs a failure instead of throwing. Reload
 * opens new readers, swaps them in, clears the result cache and disposes the old readers after a
 * delay. LookupAsync skips private and loopback addresses, joins both database records with a host
 * name taken from the optional DNS cache or from reverse DNS, and caches the combined result per
 * address string. LookupDetailed reads more fields from the same readers, with no caching and no
 * host name.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using FirewallToolkit.Common;
using FirewallToolkit.Resources;
using MaxMind.Db;

namespace FirewallToolkit.Services;

/// <summary>
/// Service for IP geolocation lookup using GeoLite2 databases (City and ASN).
/// </summary>
public sealed class GeoIpService : IDisposable
{
    /// <summary>
    /// Stays null when either database file is missing at construction, and country and city then
    /// stay not-available. Reload replaces it.
    /// </summary>
    private Reader? _cityReader;
    /// <summary>
    /// Stays null under the same conditions as the city reader, and the organization then stays
    /// not-available.
    /// </summary>
    private Reader? _asnReader;
    /// <summary>
    /// Null until SetDnsCache is called; until then every uncached lookup goes straight to reverse
    /// DNS.
    /// </summary>
    private DnsCacheService? _dnsCache;
    public void SetDnsCache(DnsCacheService dnsCache) => _dnsCache = dnsCache;
    /// <summary>
    /// Keyed by the exact string passed in, so two spellings of one IPv6 address get separate
    /// entries. Only Reload removes entries.
    /// </summary>
    private readonly ConcurrentDictionary<string, GeoResult> _cache = new();

    /// <summary>
    /// An open failure is logged and swallowed, so the object is still built. If the city file
    /// opened but the ASN file failed, the city reader stays set and the ASN reader stays null.
    /// </summary>
    public GeoIpService()
    {
        try
        {
            OpenReaders();
        }
        catch (Exception ex)
        {
            AppLogger.Error("[GeoIP] Failed to open databases: " + ex.Message, ex);
        }
    }

    /// <summary>
    /// Needs both files. If either is missing, neither reader is opened, even when the other file
    /// exists.
    /// </summary>
    private void OpenReaders()
    {
        var cityPath = AppPaths.GeoLiteCityPath;
        var asnPath = AppPaths.GeoLiteAsnPath;

        if (!File.Exists(cityPath) || !File.Exists(asnPath))
        {
            AppLogger.Warn("[GeoIP] One or both database files not found");
            return;
        }

        _cityReader = new Reader(cityPath, FileAccessMode.Memory);
        _asnReader = new Reader(asnPath, FileAccessMode.Memory);

        AppLogger.Info(string.Format(
            Strings.GeoIp_DbLoaded,
            _cityReader.Metadata.BuildDate.ToString("yyyy-MM-dd"),
            _asnReader.Metadata.BuildDate.ToString("yyyy-MM-dd")));
    }

    /// <summary>
    /// Unlike the constructor, failures while opening the files reach the caller. If a file is
    /// missing, the current readers and cache are left untouched.
    /// </summary>
    public void Reload()
    {
        var cityPath = AppPaths.GeoLiteCityPath;
        var asnPath = AppPaths.GeoLiteAsnPath;

        if (!File.Exists(cityPath) || !File.Exists(asnPath))
        {
            AppLogger.Warn("[GeoIP] Cannot reload: one or both database files not found");
            return;
        }

        // Both new readers are opened before any field is changed, so if either file fails to
        // open, the exception leaves the current readers in place. If the ASN file fails, the
        // already opened city reader is disposed.
        var newCityReader = new Reader(cityPath, FileAccessMode.Memory);
        Reader newAsnReader;
        try { newAsnReader = new Reader(asnPath, FileAccessMode.Memory); }
        catch { newCityReader.Dispose(); throw; }

        // Swap in the new readers before disposing the old ones
        var oldCity = _cityReader;
        var oldAsn = _asnReader;
        _cityReader = newCityReader;
        _asnReader = newAsnReader;
        // Cleared after the swap so that results from the old databases are dropped. A lookup
        // already running can still add its result after this point.
        _cache.Clear();

        AppLogger.Info(string.Format(
            Strings.GeoIp_DbLoaded,
            newCityReader.Metadata.BuildDate.ToString("yyyy-MM-dd"),
            newAsnReader.Metadata.BuildDate.ToString("yyyy-MM-dd")));

        // Defer disposal of old readers so in-flight lookups
        // don't access disposed readers.
        _ = Task.Run(async () =>
        {
            // The task is not awaited, so Reload returns before the old readers are released.
            // Errors during disposal are ignored.
            await Task.Delay(TimeSpan.FromSeconds(10));
            try { oldCity?.Dispose(); } catch { }
            try { oldAsn?.Dispose(); } catch { }
        });
    }

    /// <summary>
    /// Each of the four result fields stays Common_NotAvailable when its source yields nothing. A
    /// blank or internal address returns that all-not-available result at once, with no cache entry
    /// and no DNS query.
    /// </summary>
    public async Task<GeoResult> LookupAsync(string ip, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(ip) || !IsExternalIp(ip))
            return new GeoResult(Strings.Common_NotAvailable, Strings.Common_NotAvailable, Strings.Common_NotAvailable, Strings.Common_NotAvailable);

        // Cached results include the host name; a reverse lookup that was cancelled or timed out
        // is not cached, so the next lookup of that address tries again.
        if (_cache.TryGetValue(ip, out var cached))
        {
            AppLogger.Debug(Strings.GeoIp_CacheHit + ip);
            return cached;
        }

        // Times the database step on its own (mmdbMs) and the whole lookup, for the debug log.
        var sw = System.Diagnostics.Stopwatch.StartNew();

        var country = Strings.Common_NotAvailable;
        var city = Strings.Common_NotAvailable;
        var asnOrg = Strings.Common_NotAvailable;
        var hostname = Strings.Common_NotAvailable;

        // MMDB lookups
        try
        {
            // A string that does not parse as an address skips this block and keeps its fields
            // not-available.
            if (_cityReader != null && IPAddress.TryParse(ip, out var ipAddr))
            {
                // Find returns nested dictionaries, or null when no record covers the address.
                // ExtractName takes names.en from the "country" and "city" sections.
                var cityData = _cityReader.Find<Dictionary<string, object>>(ipAddr);

                if (cityData != null)
                {
                    country = ExtractName(cityData, "country");
                    city = ExtractName(cityData, "city");
                }
            }
        }
        catch { }

        // The ASN query has its own try block, so a failure in the city query does not stop it.
        try
        {
            if (_asnReader != null && IPAddress.TryParse(ip, out var ipAddrAsn))
            {
                var asnData = _asnReader.Find<Dictionary<string, object>>(ipAddrAsn);

                if (asnData != null)
                {
                    // Only the organization name is used here. The AS number is read only by
                    // LookupDetailed.
                    if (asnData.TryGetValue("autonomous_system_organization", out var orgVal))
                        asnOrg = orgVal?.ToString() ?? Strings.Common_NotAvailable;
                }
            }
        }
        catch { }

        var mmdbMs = sw.ElapsedMilliseconds;

        // DNS cache (instant, no network call)
        var dnsResult = _dnsCache?.TryResolve(ip);
        // A null or empty answer from the DNS cache falls through to reverse DNS.
        if (!string.IsNullOrEmpty(dnsResult))
        {
            hostname = dnsResult;
            AppLogger.Debug(Strings.GeoIp_CacheHit + ip + " → " + hostname);
        }
        else
        {
            // Reverse DNS with 2-second timeout
            try
            {
                var dnsSw = System.Diagnostics.Stopwatch.StartNew();
                using var cts = CancellationTokenSource.CreateLinkedTokenSource(ct);
                // The timeout is linked to the caller's token, so either the 2000 ms limit or
                // caller cancellation ends the reverse lookup. Caller cancellation is passed on;
                // a timeout returns the host name as not-available without caching it.
                cts.CancelAfter(2000);
                var entry = await Dns.GetHostEntryAsync(ip, cts.Token);
                // A host name equal to the input means no name came back, so hostname stays
                // not-available.
                if (!string.IsNullOrEmpty(entry.HostName) && entry.HostName != ip)
                    hostname = entry.HostName;
                AppLogger.Debug(Strings.GeoIp_CacheMiss + ip + " → " + hostname + Strings.GeoIp_Took + dnsSw.ElapsedMilliseconds + Strings.GeoIp_Ms);
            }
            catch (OperationCanceledException)
            {
                // Only the caller's token is checked here, which separates caller cancellation
                // (rethrown) from the internal 2000 ms timeout.
                ct.ThrowIfCancellationRequested();
                return new GeoResult(country, city, asnOrg, hostname);
            }
            catch { }
        }

        // Reached after a successful reverse lookup or after a failure other than cancellation. In
        // the second case the not-available host name is cached and not retried until Reload.
        var result = new GeoResult(country, city, asnOrg, hostname);
        // If two lookups of the same address finish together, TryAdd keeps the first entry. The
        // later caller still gets its own result.
        _cache.TryAdd(ip, result);

        AppLogger.Debug(Strings.GeoIp_MmdbQuery + ip + " → " + country + " | " + city + " | " + asnOrg + Strings.GeoIp_Mmdb + mmdbMs + Strings.GeoIp_Ms + Strings.GeoIp_Total + sw.ElapsedMilliseconds + Strings.GeoIp_Ms);

        return result;
    }

    /// <summary>
    /// A synchronous lookup that does not filter with IsExternalIp, does not cache, and does not
    /// resolve a host name; the last field is always not-available.
    /// </summary>
    public DetailedGeoResult LookupDetailed(string ip)
    {
        var continent = Strings.Common_NotAvailable; var continentCode = Strings.Common_NotAvailable;
        var country = Strings.Common_NotAvailable; var countryCode = Strings.Common_NotAvailable;
        var city = Strings.Common_NotAvailable;
        var region = Strings.Common_NotAvailable; var regionCode = Strings.Common_NotAvailable;
        var postal = Strings.Common_NotAvailable;
        double? latitude = null; double? longitude = null;
        var timeZone = Strings.Common_NotAvailable;
        int? accuracyRadius = null;
        int? asn = null; var asnOrg = Strings.Common_NotAvailable;

        // City/country/geo lookup
        try
        {
            // All city fields are read in one try block. A value that Convert rejects ends the
            // block: fields set before it keep their values and the rest stay unset.
            if (_cityReader != null && IPAddress.TryParse(ip, out var addr))
            {
                var data = _cityReader.Find<Dictionary<string, object>>(addr);
                if (data != null)
                {
                    continent = ExtractName(data, "continent");
                    continentCode = ExtractField(data, "continent", "code");
                    country = ExtractName(data, "country");
                    countryCode = ExtractField(data, "country", "iso_code");
                    city = ExtractName(data, "city");

                    // Subdivisions in City DB is a list — take first entry's names
                    if (data.TryGetValue("subdivisions", out var subObj) && subObj is List<object> subs && subs.Count > 0)
                    {
                        // If the first list item is not a dictionary, region and regionCode stay
                        // not-available.
                        if (subs[0] is Dictionary<string, object> sub0)
                        {
                            region = ExtractNameFromDict(sub0); // names.en
                            if (sub0.TryGetValue("iso_code", out var sc))
                            {
                                regionCode = sc?.ToString() ?? Strings.Common_NotAvailable;
                            }
                        }
                    }

                    // Postal sub-dict
                    if (data.TryGetValue("postal", out var postalObj) && postalObj is Dictionary<string, object> postalDict
                        && postalDict.TryGetValue("code", out var postalVal))
                    {
                        postal = postalVal?.ToString() ?? Strings.Common_NotAvailable;
                    }

                    // Location sub-dict
                    if (data.TryGetValue("location", out var locObj) && locObj is Dictionary<string, object> loc)
                    {
                        if (loc.TryGetValue("latitude", out var latVal)) latitude = Convert.ToDouble(latVal);
                        if (loc.TryGetValue("longitude", out var lonVal)) longitude = Convert.ToDouble(lonVal);
                        if (loc.TryGetValue("time_zone", out var tzVal))
                        {
                            timeZone = tzVal?.ToString() ?? Strings.Common_NotAvailable;
                        }
                        if (loc.TryGetValue("accuracy_radius", out var arVal)) accuracyRadius = Convert.ToInt32(arVal);
                    }
                }
            }
        }
        catch { }

        // ASN lookup
        try
        {
            if (_asnReader != null && IPAddress.TryParse(ip, out var addr))
            {
                var data = _asnReader.Find<Dictionary<string, object>>(addr);
                if (data != null)
                {
                    // Convert.ToInt32 throws for a number above 2147483647, for example
                    // 4200000000. That exception is swallowed before the organization line runs,
                    // so asnOrg also stays not-available.
                    if (data.TryGetValue("autonomous_system_number", out var asnObj)) asn = Convert.ToInt32(asnObj);
                    if (data.TryGetValue("autonomous_system_organization", out var orgObj))
                        asnOrg = orgObj?.ToString() ?? Strings.Common_NotAvailable;
                }
            }
        }
        catch { }

        return new DetailedGeoResult(continent, continentCode, country, countryCode, city, region, regionCode, postal,
            latitude, longitude, timeZone, accuracyRadius, asn, asnOrg, Strings.Common_NotAvailable);
    }

    /// <summary>
    /// Goes through LookupAsync, so it filters the address, resolves a host name and caches the
    /// result even though only the country is returned.
    /// </summary>
    public async Task<string> LookupCountryAsync(string ip, CancellationToken ct = default)
    {
        var result = await LookupAsync(ip, ct);
        return result.Country;
    }

    /// <summary>
    /// For data shaped as {"country": {"names": {"en": X}}} with key "country", the result is X. A
    /// missing or non-dictionary level gives not-available.
    /// </summary>
    private static string ExtractName(Dictionary<string, object> data, string key)
    {
        if (!data.TryGetValue(key, out var val) || val is not Dictionary<string, object> dict)
            return Strings.Common_NotAvailable;

        return ExtractNameFromDict(dict);
    }

    private static string ExtractNameFromDict(Dictionary<string, object> dict)
    {
        if (!dict.TryGetValue("names", out var namesVal) || namesVal is not Dictionary<string, object> names)
            return Strings.Common_NotAvailable;

        if (names.TryGetValue("en", out var enVal))
            return enVal?.ToString() ?? Strings.Common_NotAvailable;

        return Strings.Common_NotAvailable;
    }

    /// <summary>
    /// Reads one level down, data[section][field], as a string; for example ("country",
    /// "iso_code"). A missing section or field gives not-available.
    /// </summary>
    private static string ExtractField(Dictionary<string, object> data, string section, string field)
    {
        if (!data.TryGetValue(section, out var val) || val is not Dictionary<string, object> dict)
            return Strings.Common_NotAvailable;

        if (dict.TryGetValue(field, out var fieldVal))
            return fieldVal?.ToString() ?? Strings.Common_NotAvailable;

        return Strings.Common_NotAvailable;
    }

    /// <summary>
    /// Tests string prefixes without parsing, and the tests are case-sensitive, so "FE80::1" counts
    /// as external. For any non-blank input the result is the opposite of IsLocalIp's.
    /// </summary>
    private static bool IsExternalIp(string addr)
    {
        if (addr == "127.0.0.1" || addr == "0.0.0.0" || addr == "::1" || addr == "::" || addr.StartsWith("fe80:"))
            return false;
        if (addr.StartsWith("192.168.") || addr.StartsWith("10."))
            return false;
        if (addr.StartsWith("127."))
            return false;
        if (addr.StartsWith("172."))
        {
            var parts = addr.Split('.');
            if (parts.Length >= 2 && int.TryParse(parts[1], out var second) && second >= 16 && second <= 31)
                return false;
        }
        if (addr.StartsWith("169.254.") || addr.StartsWith("fd") || addr.StartsWith("fc"))
            return false;
        return true;
    }

    /// <summary>
    /// Returns true for blank input; otherwise it runs the same prefix checks as IsExternalIp with
    /// the results inverted.
    /// </summary>
    public static bool IsLocalIp(string addr)
    {
        if (string.IsNullOrWhiteSpace(addr)) return true;
        if (addr == "127.0.0.1" || addr == "0.0.0.0" || addr == "::1" || addr == "::" || addr.StartsWith("fe80:"))
            return true;
        if (addr.StartsWith("192.168.") || addr.StartsWith("10."))
            return true;
        if (addr.StartsWith("127."))
            return true;
        if (addr.StartsWith("172."))
        {
            var parts = addr.Split('.');
            if (parts.Length >= 2 && int.TryParse(parts[1], out var second) && second >= 16 && second <= 31)
                return true;
        }
        if (addr.StartsWith("169.254.") || addr.StartsWith("fd") || addr.StartsWith("fc"))
            return true;
        return false;
    }

    /// <summary>
    /// Releases the current readers at once. Readers replaced by a Reload are released by that
    /// Reload's own delayed task.
    /// </summary>
    public void Dispose()
    {
        _cityReader?.Dispose();
        _asnReader?.Dispose();
    }
}
