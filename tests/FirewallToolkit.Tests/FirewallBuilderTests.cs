/*
 * Tests FirewallBuilderViewModel in two ways. The first test checks that its country list is built
 * from the *.zone files in AppPaths.CountriesDir and is reread when the filter text is set. The
 * second checks that BuildRecords packs address lines into numbered inbound block rules of a given
 * size.
 */
using System.IO;
using FirewallToolkit.Common;
using FirewallToolkit.Services;
using FirewallToolkit.ViewModels;

namespace FirewallToolkit.Tests;

[Collection(TestDataDir.Name)]
public class FirewallBuilderTests
{
    [Fact]
    public void CountryListHoldsTheZoneFilesAndFollowsTheFilter()
    {
        using var dir = new TestDataDir();
        Directory.CreateDirectory(AppPaths.CountriesDir);
        foreach (var code in new[] { "de", "fr", "hu" })
            File.WriteAllText(Path.Combine(AppPaths.CountriesDir, code + ".zone"), "192.0.2.0/24\n");
        // The list must skip this file, because it lacks the .zone extension.
        File.WriteAllText(Path.Combine(AppPaths.CountriesDir, "readme.txt"), "");

        var vm = new FirewallBuilderViewModel(new RulesDatabase(), new ActionJournalService());
        // Codes are the file names in upper case. They are sorted here because the list order is
        // not part of the check.
        Assert.Equal(["DE", "FR", "HU"], vm.Countries.Select(c => c.Code).OrderBy(c => c));

        File.WriteAllText(Path.Combine(AppPaths.CountriesDir, "it.zone"), "192.0.2.0/24\n");
        // The list is only reread when the filter is set. Setting it to empty is what makes
        // it.zone, written after construction, show up.
        vm.CountryFilterText = "";
        Assert.Equal(["DE", "FR", "HU", "IT"], vm.Countries.Select(c => c.Code).OrderBy(c => c));

        vm.CountryFilterText = "f";
        // Of DE, FR, HU and IT, only FR contains "f", matched without regard to case.
        Assert.Equal("FR", Assert.Single(vm.Countries).Code);
    }

    [Fact]
    public void RangesBecomeInboundBlockRulesOfAtMostTheChosenSize()
    {
        var zone = new[] { "192.0.2.0/24", "", "198.51.100.0/24", "2001:db8::/32" };
        var typed = new[] { " 203.0.113.5-203.0.113.9 ", "" };

        // Six lines go in. The two blank ones are dropped and the typed range loses its
        // surrounding spaces. That leaves four ranges, so a size of 2 gives two rules of two
        // addresses each. IPv4 and IPv6 ranges may share one rule.
        var recs = FirewallBuilderViewModel.BuildRecords("Block", zone.Concat(typed), 2);

        Assert.Equal(["Block 1", "Block 2"], recs.Select(r => r.RuleName));
        Assert.Equal("192.0.2.0/24,198.51.100.0/24", recs[0].RemoteAddresses);
        Assert.Equal("2001:db8::/32,203.0.113.5-203.0.113.9", recs[1].RemoteAddresses);
        // Action, direction and enabled flag come out as strings: "0", "1" and "True".
        Assert.All(recs, r => Assert.Equal(("0", "1", "True"), (r.Action, r.Direction, r.Enabled)));
    }
}
