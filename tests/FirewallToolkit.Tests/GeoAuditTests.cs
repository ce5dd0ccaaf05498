/*
 * Tests GeoAuditEngine and CountryResolver. The first test runs a full audit with LANG, TZ and
 * culture set to Germany while the public IP is fetched from a LoopbackServer. It then checks both
 * the rows and the verdict lines. The theory fixes how one row is given a level from its source
 * and location, and which country its value resolves to.
 */
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using FirewallToolkit.Common;
using FirewallToolkit.Services;
using FirewallToolkit.Services.GeoAudit;
using FirewallToolkit.Services.GeoAudit.Scanners;

namespace FirewallToolkit.Tests;

[Collection(TestDataDir.Name)]
public class GeoAuditTests
{
    [Fact]
    public void RunNamesTheLocaleCountryAsUserSystemAndTimeZoneRegion()
    {
        // The original LANG, TZ and culture are kept so the finally block can put them back for
        // the other tests.
        var lang = Environment.GetEnvironmentVariable("LANG");
        var tz = Environment.GetEnvironmentVariable("TZ");
        var culture = CultureInfo.CurrentCulture;
        var rows = new List<GeoAuditRow>();
        var verdict = new List<string>();
        using var dir = new TestDataDir();
        TestDataDir.CopyGeoLiteDatabases();
        // The server answers /ip with an address that the asserts below expect to resolve to GB
        // and United Kingdom.
        using var server = new LoopbackServer(new() { ["ip"] = Encoding.ASCII.GetBytes("81.2.69.160") });
        new AppConfig { PublicIpUrl = server.Url + "ip" }.Save();
        using var geo = new GeoIpService();
        try
        {
            Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
            Environment.SetEnvironmentVariable("TZ", "Europe/Berlin");
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            // StartCulture takes de-DE, and then the current culture is switched to "en". The
            // "de-DE" row asserted below can therefore only come from StartCulture.
            DotNetCultureScanner.StartCulture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("en");
            // Cached culture and time zone data are dropped so the changed LANG and TZ are read
            // again.
            CultureInfo.CurrentCulture.ClearCachedData();
            TimeZoneInfo.ClearCachedData();

            // Each row goes into rows, and each verdict line's text goes into verdict; the second
            // argument is ignored.
            new GeoAuditEngine(rows.Add, (text, _) => verdict.Add(text), geo).Run();
        }
        finally
        {
            // Setting a variable back to a null original removes it.
            Environment.SetEnvironmentVariable("LANG", lang);
            Environment.SetEnvironmentVariable("TZ", tz);
            CultureInfo.CurrentCulture = culture;
            DotNetCultureScanner.StartCulture = culture;
            culture.ClearCachedData();
            TimeZoneInfo.ClearCachedData();
        }

        Assert.Contains(rows, r => r.Value == "de-DE");
        Assert.Contains(rows, r => r.RowType == "Hit" && r.Region == "Germany");
        Assert.Contains(rows, r => r.Value == "GB" && r.Region == "United Kingdom");
        // Verdict lines start with their label, then whitespace, then the country code; the time
        // zone line has a "(" after DE.
        Assert.Contains(verdict, l => Regex.IsMatch(l, @"^User region\s+DE\s"));
        Assert.Contains(verdict, l => Regex.IsMatch(l, @"^System region\s+DE\s"));
        Assert.Contains(verdict, l => Regex.IsMatch(l, @"^Time zone\s+DE \("));
    }

    /// <summary>
    /// ClassifyLevel gives either a confidence (High, Medium, Low) or a category (TIMEZONE,
    /// BROWSER, GPS). Resolve returns null when a row names no country. Here that happens for the
    /// registry time zone key name and the service endpoint. The same locale string can get
    /// different levels by source: LANG is Low, but CultureInfo is High.
    /// </summary>
    [Theory]
    [InlineData(".NET", "RegionInfo.CurrentRegion (country ISO)", "DE", "High", "DE")]
    [InlineData(".NET", "CultureInfo.CurrentCulture", "de-DE", "High", "DE")]
    [InlineData("Environment", "LANG (locale)", "de_DE.UTF-8", "Low", "DE")]
    [InlineData("Win32 API", "GetUserGeoID (GeoID, nation)", "244", "High", "US")]
    [InlineData("Win32 API GetSystemDefaultLocaleName", "Default locale (machine)", "ru-RU", "Low", "RU")]
    [InlineData("Environment", "TZ (ActiveTimeZone)", "Europe/Berlin", "TIMEZONE", "DE")]
    [InlineData("Registry HKLM", @"TimeZoneInformation\TimeZoneKeyName", "W. Europe Standard Time", "TIMEZONE", null)]
    [InlineData("Registry", @"HKCU\Control Panel\International\sIntlSymbol (currency, from LocaleName)", "RUB", "Medium", "RU")]
    [InlineData("Certificates (browser trust)", @"Cert:\LocalMachine\Root\0123456789ABCDEF\C (region)", "US", "BROWSER", "US")]
    [InlineData("Public IP GeoLocation/TimeZone", "CountryCode (ISO)", "NL", "GPS", "NL")]
    [InlineData("Public IP GeoLocation/TimeZone", "Country", "Netherlands", "GPS", "NL")]
    [InlineData("Cellular", "SIM IMSI", "460001234567890", "High", "CN")]
    [InlineData("Cellular", "Carrier profile", "mccmnc=26201", "High", "DE")]
    [InlineData("Diagnostics", "Service endpoint", "SETTINGS host-api1:443", "Low", null)]
    public void RowsGetTheLevelAndCountryTheVerdictCounts(string source, string location, string value, string level, string? country)
    {
        Assert.Equal(level, CountryResolver.ClassifyLevel(source, location));
        Assert.Equal(country, CountryResolver.Resolve(location, value));
    }
}
