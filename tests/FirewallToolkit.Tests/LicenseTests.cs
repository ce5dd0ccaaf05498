/*
 * Checks that LicenseService refuses tokens of the form payload.signature that are not signed with
 * its own key. It checks this both through InstallToken and when such a token already sits in
 * license.key. It also checks that activation against a server with no files reports NotFound and
 * leaves TrialState limited.
 */
using System.Buffers.Text;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using FirewallToolkit.Common;
using FirewallToolkit.Services;

namespace FirewallToolkit.Tests;

[Collection(TestDataDir.Name)]
public class LicenseTests
{
    [Fact]
    public void ForgedTokensAreRefusedAndLimitedStays()
    {
        using var dir = new TestDataDir();
        // The payload carries this machine's real id, so only the signature can be the reason for
        // refusal.
        var payload = Encoding.UTF8.GetBytes($"{{\"machineId\":\"{LicenseService.MachineId()}\"}}");
        using var otherKey = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        // The first token has a signature of 64 zero bytes. The second has a valid P-256/SHA-256
        // signature, but from a freshly made key.
        string[] forged =
        [
            Base64Url.EncodeToString(payload) + "." + Base64Url.EncodeToString(new byte[64]),
            Base64Url.EncodeToString(payload) + "." + Base64Url.EncodeToString(otherKey.SignData(payload, HashAlgorithmName.SHA256)),
        ];
        var keyFile = Path.Combine(dir.Path, "license.key");

        foreach (var token in forged)
        {
            Assert.False(LicenseService.InstallToken(token));
            // A refused token must never be written to license.key.
            Assert.False(File.Exists(keyFile));

            File.WriteAllText(keyFile, token);
            // The flag is cleared first, so only Evaluate can set it back to true.
            TrialState.IsLimited = false;
            LicenseService.Evaluate();
            Assert.True(TrialState.IsLimited);
            File.Delete(keyFile);
        }
    }

    [Fact]
    public async Task ActivateAgainstRefusingServerGivesNotFound()
    {
        using var dir = new TestDataDir();
        // With an empty file map, every request, the license one included, gets 404.
        using var server = new LoopbackServer(new());
        new AppConfig { LicenseServerUrl = server.Url + "license" }.Save();

        Assert.Equal(LicenseService.ActivationStatus.NotFound, await LicenseService.ActivateAsync());
        Assert.True(TrialState.IsLimited);
    }
}
