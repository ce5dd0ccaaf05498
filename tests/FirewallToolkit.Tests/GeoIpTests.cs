/*
 * Checks GeoIpService.LookupAsync and LookupDetailed against the databases copied by
 * CopyGeoLiteDatabases. A DNS cache is primed through DnsCacheTests.StartWithHosts first.
 */
using FirewallToolkit.Resources;
using FirewallToolkit.Services;

namespace FirewallToolkit.Tests;

[Collection(TestDataDir.Name)]
public class GeoIpTests
{
    [Fact]
    public async Task LookupGivesCountryCityOrganisationAndNotAvailableForPrivate()
    {
        using var dir = new TestDataDir();
        TestDataDir.CopyGeoLiteDatabases();
        // The DNS cache knows both addresses, so LookupAsync does no reverse DNS over the network.
        using var dns = DnsCacheTests.StartWithHosts(dir.Path, "81.2.69.160 london.fwtk.test\n1.128.0.1 telstra.fwtk.test\n", "1.128.0.1");
        using var geo = new GeoIpService();
        // The Dns field of each result comes from this cache, as the london.fwtk.test assert
        // shows.
        geo.SetDnsCache(dns);

        var london = await geo.LookupAsync("81.2.69.160");
        Assert.Equal(("United Kingdom", "London", "london.fwtk.test"), (london.Country, london.City, london.Dns));
        Assert.Equal("Telstra Pty Ltd", (await geo.LookupAsync("1.128.0.1")).Isp);
        // A private address yields Strings.Common_NotAvailable as its country instead of a
        // database answer.
        Assert.Equal(Strings.Common_NotAvailable, (await geo.LookupAsync("192.168.1.1")).Country);
        Assert.Equal(100, geo.LookupDetailed("81.2.69.160").AccuracyRadius);
    }
}
