/*
 * Checks that DnsCacheService fills its address-to-name cache from what ipconfig.exe prints.
 * StartWithHosts is shared with other test classes, which use it to get a cache already holding
 * chosen names.
 */
using System.IO;
using System.Text;
using FirewallToolkit.Services;

namespace FirewallToolkit.Tests;

[Collection(TestDataDir.Name)]
public class DnsCacheTests
{
    /// <summary>
    /// Starts a DnsCacheService whose ipconfig.exe is stubs/ipconfig.exe reading the given hosts
    /// lines, and waits until waitIp resolves (at most 10 s).
    /// </summary>
    internal static DnsCacheService StartWithHosts(string dir, string hosts, string waitIp)
    {
        // Makes the code-page encodings that are not built into .NET available.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        TestDataDir.PutStubsOnPath();
        var hostsFile = Path.Combine(dir, "hosts");
        File.WriteAllText(hostsFile, hosts);
        // The variable is process-wide and is never cleared here, so it stays set for later tests
        // in the same collection.
        Environment.SetEnvironmentVariable("FWTK_HOSTS_FILE", hostsFile);

        var dns = new DnsCacheService();
        dns.Start();
        // Polls at most 100 times at 100 ms each, which is about 10 s. On timeout the service is
        // still returned, so the caller's asserts fail instead of this helper.
        for (int i = 0; i < 100 && dns.TryResolve(waitIp) == null; i++)
            Thread.Sleep(100);
        return dns;
    }

    [Fact]
    public void IpconfigOutputFillsTheCache()
    {
        using var dir = new TestDataDir();
        // The wait is on the IPv6 entry, so the asserts below also rely on IPv6 addresses being
        // cached.
        using var dns = StartWithHosts(dir.Path, "192.0.2.10 www.fwtk.test\n2001:db8::5 v6.fwtk.test\n", "2001:db8::5");

        Assert.Equal("www.fwtk.test", dns.TryResolve("192.0.2.10"));
        Assert.Equal("v6.fwtk.test", dns.TryResolve("2001:db8::5"));
        // None of these addresses occur in the hosts text, so each must give null rather than a
        // name.
        foreach (var number in new[] { "0.0.0.1", "0.0.0.4", "0.0.0.16", "0.0.0.28", "0.0.2.88" })
            Assert.Null(dns.TryResolve(number));
    }
}
