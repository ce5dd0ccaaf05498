/*
 * Tests several utility services. PortListingService must report the test's own loopback listener
 * with its PID and process name. GeoIpService.LookupDetailed must give country, city and
 * organisation. RdpSessionService must label Windows build numbers. Its private-address check is
 * compared with GeoIpService.IsLocalIp.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using FirewallToolkit.Services;

namespace FirewallToolkit.Tests;

[Collection(TestDataDir.Name)]
public class UtilitiesTests
{
    [Fact]
    public async Task PortListingReportsOwnLoopbackListenerWithItsProcess()
    {
        using var dir = new TestDataDir();
        // stubs/netstat.exe stands in for the Windows program that gives the PIDs.
        var path = TestDataDir.PutStubsOnPath();
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        try
        {
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Twenty seconds is only an upper bound. The callback cancels as soon as the listener
            // is seen, so RunAsync ends early.
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(20));
            ListeningPort? found = null;
            await PortListingService.RunAsync(new GeoIpService(), p =>
            {
                if (p.Protocol != "TCP" || p.Port != port || p.Address != "127.0.0.1") return;
                found = p;
                cts.Cancel();
            }, cts.Token);

            Assert.NotNull(found);
            // The PID and name must be those of the test process itself, since it owns the
            // listener.
            Assert.Equal(Environment.ProcessId, found.Pid);
            Assert.Equal(Process.GetCurrentProcess().ProcessName, found.ProcessName);
        }
        finally
        {
            listener.Stop();
            Environment.SetEnvironmentVariable("PATH", path);
        }
    }

    [Fact]
    public void IpInfoGivesCountryCityAndOrganisation()
    {
        using var dir = new TestDataDir();
        TestDataDir.CopyGeoLiteDatabases();
        using var geo = new GeoIpService();

        var info = geo.LookupDetailed("89.160.20.112");

        Assert.Equal("Sweden", info.Country);
        Assert.Equal("Linköping", info.City);
        Assert.Equal("Bredband2 AB", info.AsnOrg);
    }

    /// <summary>
    /// Pairs of neighbouring builds fix where one label ends and the next begins. For example, 2600
    /// is XP but 2601 is Vista, and 19045 is Windows 10 but 19046 is Windows 11 or newer. Build 0
    /// gives "N/A".
    /// </summary>
    [Theory]
    [InlineData(0, "N/A")]
    [InlineData(2600, "Windows XP (build 2600)")]
    [InlineData(2601, "Windows Vista / Server 2008 (build 2601)")]
    [InlineData(7601, "Windows 7 / Server 2008 R2 (build 7601)")]
    [InlineData(9200, "Windows 8 / Server 2012 (build 9200)")]
    [InlineData(9500, "Windows 8.1 / Server 2012 R2 (build 9500)")]
    [InlineData(19045, "Windows 10 (build 19045)")]
    [InlineData(19046, "Windows 11 or newer (build 19046)")]
    public void BuildToOsRanges(int build, string expected)
        => Assert.Equal(expected, RdpSessionService.BuildToOs(build));

    [Theory]
    [InlineData("10.1.2.3", true, true)]
    [InlineData("172.16.0.1", true, true)]
    [InlineData("172.31.255.255", true, true)]
    [InlineData("172.32.0.1", false, false)]
    [InlineData("192.168.1.1", true, true)]
    [InlineData("81.2.69.160", false, false)]
    [InlineData("127.0.0.5", false, true)]
    [InlineData("169.254.1.1", false, true)]
    [InlineData("fe80::1", false, true)]
    [InlineData("::1", false, true)]
    [InlineData("", false, true)]
    public void PrivateAndLocalAddresses(string ip, bool isPrivate, bool isLocal)
    {
        Assert.Equal(isPrivate, RdpSessionService.IsPrivateIp(ip));
        Assert.Equal(isLocal, GeoIpService.IsLocalIp(ip));
    }
}
