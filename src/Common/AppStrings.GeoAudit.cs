namespace FirewallToolkit;

internal static partial class AppStrings
{
    public const string GeoAudit_TimestampFormat = "yyyy-MM-dd HH:mm:ss";
    public const string GeoAudit_ElevAdmin = "administrator";
    public const string GeoAudit_ElevNoAdmin = "not elevated";
    public const string GeoAudit_BlockSeparator = " ── ";

    /// <summary>
    /// Source of every public-IP row. The aggregator finds those rows by TIMEZONE in the source,
    /// and LOCATION makes them GPS-level, so the IP country stays out of the user and system counts.
    /// </summary>
    public const string GeoAudit_ScannerName_PublicIP = "Public IP GeoLocation/TimeZone";
    public const string GeoAudit_IpField_Ip = "IP address";
    public const string GeoAudit_IpField_Country = "Country";
    public const string GeoAudit_IpField_CountryIso = "CountryCode (ISO)";
    public const string GeoAudit_IpField_City = "City";
    public const string GeoAudit_IpField_TimeZone = "TimeZoneKeyName (IANA)";
    public const string GeoAudit_IpField_Asn = "ASN org DisplayName";
    public const string GeoAudit_IpField_Status = "Status";
    public static string GeoAudit_IpLookupUrl => FirewallToolkit.Common.AppConfig.Load().PublicIpUrl;

    public const string GeoAudit_LowercaseNone = "none";
    public const string GeoAudit_LowercaseNoPrefix = "no ";
    public const string GeoAudit_LowercaseBlank = "blank";
    public const string GeoAudit_Level_Device = "DEVICE";
    public const string GeoAudit_Level_Error = "ERROR";
    public const string GeoAudit_ScannerErrorPrefix = "scanner failed: ";
}
