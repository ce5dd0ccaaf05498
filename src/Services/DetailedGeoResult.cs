namespace FirewallToolkit.Services;

/// <summary>
/// Detailed geolocation result including ASN and DNS name.
/// </summary>
public sealed record DetailedGeoResult(
    string? Continent,
    string? ContinentCode,
    string? Country,
    string? CountryIso,
    string? City,
    string? Subdivision,
    string? SubdivisionIso,
    string? PostalCode,
    double? Latitude,
    double? Longitude,
    string? TimeZone,
    int? AccuracyRadius,
    int? Asn,
    string? AsnOrg,
    string? Dns);
