/*
 * Tests NormalizerService.Normalize. One test checks that it counts parsed and skipped lines,
 * merges overlapping and adjacent ranges per address family, and writes one output file per
 * family. The theory checks that empty or missing input gives a zero result and exactly one
 * warning through AppLogger instead of an exception.
 */
using System.IO;
using FirewallToolkit.Common;
using FirewallToolkit.Services;

namespace FirewallToolkit.Tests;

[Collection(TestDataDir.Name)]
public class NormalizerTests
{
    [Fact]
    public void MixedListIsCountedMergedAndWritten()
    {
        using var dir = new TestDataDir();
        var input = Path.Combine(dir.Path, "list.txt");
        // Seven lines look like IPv4, four look like IPv6 and one is neither. Only six IPv4 lines
        // are counted as parsed, and two lines as skipped.
        File.WriteAllLines(input,
        [
            "10.0.0.0/24", "10.0.1.0 - 10.0.1.255", "10.0.1.200-10.0.2.10", "10.0.0.5",
            "192.168.1.1", "192.168.1.1", "10.0.0.9-10.0.0.1", "not-an-ip",
            "2001:db8::/64", "2001:db8:0:1::-2001:db8:0:1::ff", "2001:db8::1", "::1",
        ]);

        var r = NormalizerService.Normalize(input);

        Assert.Equal((12, 6, 4, 2), (r.TotalLines, r.ParsedIPv4, r.ParsedIPv6, r.Skipped));
        Assert.Equal((6, 4, 2, 2), (r.InRangesV4, r.InRangesV6, r.OutRangesV4, r.OutRangesV6));
        Assert.Equal(2, r.OutputFiles.Count);
        Assert.Equal(["10.0.0.0-10.0.2.10", "192.168.1.1-192.168.1.1"], File.ReadAllLines(r.OutputFiles[0]));
        // The /64 ends just before 2001:db8:0:1::, so it joins the range that follows; 2001:db8::1
        // falls inside it. ::1 sorts first.
        Assert.Equal(["::1-::1", "2001:db8::-2001:db8:0:1::ff"], File.ReadAllLines(r.OutputFiles[1]));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EmptyOrMissingInputIsReportedNotThrown(bool exists)
    {
        using var dir = new TestDataDir();
        var input = Path.Combine(dir.Path, "input.txt");
        if (exists) File.WriteAllText(input, "");
        var warnings = new List<string>();
        // OnLog is a static event shared by all code, so only WARN entries that name this input
        // are collected. The lock keeps the list consistent if the event is raised from another
        // thread.
        void Collect(LogEntry e) { if (e.Level == "WARN" && e.Message.Contains(input)) lock (warnings) warnings.Add(e.Message); }
        AppLogger.OnLog += Collect;
        try
        {
            var r = NormalizerService.Normalize(input);

            Assert.Equal(0, r.TotalLines);
            Assert.Empty(r.OutputFiles);
            Assert.Single(warnings);
        }
        finally
        {
            // Unsubscribing in finally keeps later tests from feeding this list.
            AppLogger.OnLog -= Collect;
        }
    }
}
