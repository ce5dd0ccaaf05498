namespace FirewallToolkit.Services.GeoAudit;

public partial class GeoAuditAggregator
{
    // Colour names passed with each verdict line.
    private const string DayBlue = "DayBlue";
    private const string Blue = "Blue";
    private const string Gray = "Gray";
    private const string Magenta = "Magenta";
    private const string BrightGreen = "BrightGreen";

    // Levels from CountryResolver.ClassifyLevel: time zone and public-IP source, user settings,
    // system and install traces, root certificates, and the MUI level.
    private const string HklmResultsTimezone = "TIMEZONE";
    private const string HklmRegionalFormat = "High";
    private const string LogNetShPrefix = "Low";
    private const string HklmRootCaCertificates = "BROWSER";
    private const string Hkcu = "HKCU";

    // Location fragments of the rows the verdict reads.
    private const string IpRegionField = "CITY";
    private const string rootCertSubdir = @"\ROOT\";
    private const string UserRootCaTrustedCert = "CURRENTCULTURE";
    private const string HklmNtCurrentVersionInstallTime = "INSTALLEDUI";
    private const string UserContainer = ".DEFAULT";
    private const string HklmCurrentVersionIntl = @"HKU\.DEFAULT";
    private const string HklmCountryNewVal = "IMEASURE";
    private const string HklmCountryUserIdCopy = "IFIRSTDAYOFWEEK";
    private const string HklmCountryCalendarType = "ICALENDARTYPE";
    private const string HklmCountryProperDecimal = "SDECIMAL";
    private const string HklmW32TimeParametersType = "NTPSERVER";
    private const string HklmLocationProviders9 = @"HKLM\SOFTWARE\MICROSOFT\WINDOWS\CURRENTVERSION\CAPABILITYACCESSMANAGER\CONSENTSTORE\LOCATION";
    private const string HklmLocationProviders9500 = @"HKCU\SOFTWARE\MICROSOFT\WINDOWS\CURRENTVERSION\CAPABILITYACCESSMANAGER\CONSENTSTORE\LOCATION";
    private const string HklmResultsTimezoneBias = "TIMEZONEKEYNAME";
    private const string HklmResultsActiveTimeBias = "TIMEZONEID";
    private const string HklmWwanService009 = "WLAN 802.11D";
    private const string LogNetShWwan = "NETSH MBN";
    private const string HklmMobilityReservedCache = "IMSI";
}
