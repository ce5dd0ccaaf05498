/*
 * Names the strings the verdict code matches scan rows against. These are the colour names for
 * verdict lines, the level labels CountryResolver.ClassifyLevel assigns, and upper-case fragments
 * looked for in entry locations. The fragments follow the scanners' locations in upper case. For
 * example, RegistryScanner's "HKCU\Control Panel\International\iMeasure" contains IMEASURE, and
 * MiscScanner's NtpServer location contains NTPSERVER.
 */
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
    private const string TimeZoneLevel = "TIMEZONE";
    private const string UserLevel = "High";
    private const string SystemLevel = "Low";
    private const string RootCertLevel = "BROWSER";
    private const string Hkcu = "HKCU";

    // Location fragments of the rows the verdict reads.
    private const string CityField = "CITY";
    /// <summary>
    /// Path segment of the root certificate store within a row location.
    /// </summary>
    private const string RootCertStore = @"\ROOT\";
    private const string CurrentCultureField = "CURRENTCULTURE";
    private const string InstalledUiField = "INSTALLEDUI";
    private const string DefaultProfile = ".DEFAULT";
    /// <summary>
    /// HKU\.DEFAULT opens RegistryScanner's default-profile locations.
    /// </summary>
    private const string DefaultProfileKey = @"HKU\.DEFAULT";
    private const string MeasureField = "IMEASURE";
    private const string FirstDayOfWeekField = "IFIRSTDAYOFWEEK";
    private const string CalendarTypeField = "ICALENDARTYPE";
    private const string DecimalField = "SDECIMAL";
    private const string NtpServerField = "NTPSERVER";
    /// <summary>
    /// GeoLocationScanner's locations, in upper case, start with these two keys.
    /// </summary>
    private const string MachineLocationConsentKey = @"HKLM\SOFTWARE\MICROSOFT\WINDOWS\CURRENTVERSION\CAPABILITYACCESSMANAGER\CONSENTSTORE\LOCATION";
    private const string UserLocationConsentKey = @"HKCU\SOFTWARE\MICROSOFT\WINDOWS\CURRENTVERSION\CAPABILITYACCESSMANAGER\CONSENTSTORE\LOCATION";
    /// <summary>
    /// Matches RegistryScanner's TimeZoneInformation\TimeZoneKeyName row.
    /// </summary>
    private const string TimeZoneKeyNameField = "TIMEZONEKEYNAME";
    private const string TimeZoneIdField = "TIMEZONEID";
    /// <summary>
    /// Matches WifiCountryScanner's "WLAN 802.11d Country IE" location once it is in upper case.
    /// </summary>
    private const string WlanCountryField = "WLAN 802.11D";
    private const string NetshMbnField = "NETSH MBN";
    private const string ImsiField = "IMSI";
}
