namespace FirewallToolkit.Services;

/// <summary>
/// Cached result of a GeoLite lookup: Isp holds the ASN organisation, Dns the DNS-cache or
/// reverse-DNS name. Unknown fields hold Strings.Common_NotAvailable.
/// </summary>
public sealed record GeoResult(string Country, string City, string Isp, string Dns);
