using System.IO;
using FirewallToolkit.Models;
using FirewallToolkit.Services;

namespace FirewallToolkit.Tests;

[Collection(TestDataDir.Name)]
public class ControlRulesTests
{
    private static RulesDatabase.RuleRecord Rule(string name, string action, string ports) =>
        new() { RuleName = name, Action = action, LocalPorts = ports, Protocol = "6", Direction = "1", Enabled = "True", Profiles = "7" };

    [Fact]
    public void RulesDatabaseKeepsRecordsAcrossReloadAndRemovesOne()
    {
        using var dir = new TestDataDir();
        new RulesDatabase().Add(Rule("Web", "1", "80"), JournalActionType.Delete);

        var db = new RulesDatabase();
        var rec = Assert.Single(db.Records);
        Assert.Equal(("Web", "1", "80", JournalActionType.Delete), (rec.RuleName, rec.Action, rec.LocalPorts, rec.Change));

        Assert.True(db.Remove(rec.Id));
        Assert.Empty(new RulesDatabase().Records);
    }

    [Fact]
    public void DumpFromRecordsPutsEachActionUnderItsHeaderSortedByLowestPort()
    {
        using var dir = new TestDataDir();
        var result = RawRulesDumper.DumpFromRecords([Rule("High", "1", "8080"), Rule("Block", "0", "137-139"), Rule("Low", "1", "445,53")]);

        var lines = File.ReadAllLines(result.ReportPath).ToList();
        int allowHeader = lines.IndexOf("===== ALLOW RULES =====");
        int blockHeader = lines.IndexOf("===== BLOCK RULES =====");
        int Pos(string name) => lines.IndexOf("Rule name: " + name);
        Assert.True(allowHeader < Pos("Low") && Pos("Low") < Pos("High") && Pos("High") < blockHeader && blockHeader < Pos("Block"));
        Assert.Equal((3, 2, 1), (result.TotalRules, result.TotalAllow, result.TotalBlock));
    }

    [Fact]
    public void ReportPostProcessorRewritesReportWithShippedDictionary()
    {
        using var dir = new TestDataDir();
        var result = RawRulesDumper.DumpFromRecords([Rule("Web", "1", "80")]);

        ReportPostProcessor.ApplyDictionaryInPlace(result.ReportPath);

        var lines = File.ReadAllLines(result.ReportPath);
        Assert.Contains("Action: Allow", lines);
        Assert.Contains("Protocol: TCP", lines);
        Assert.Contains("Direction: Inbound", lines);
        Assert.Contains("Rule name: Web", lines);
    }

    [Fact]
    public void ActionJournalKeepsEntriesAcrossReload()
    {
        using var dir = new TestDataDir();
        new ActionJournalService().Add(JournalActionType.Disable, "Web", "by test");

        var entry = Assert.Single(new ActionJournalService().Entries);
        Assert.Equal((JournalActionType.Disable, "Web", "by test"), (entry.ActionType, entry.RuleName, entry.Details));
    }

    [Fact]
    public void FileHashServiceGivesSha256OrNullForMissingFile()
    {
        var path = Path.GetTempFileName();
        File.WriteAllText(path, "abc");
        try
        {
            var hashes = new FileHashService();
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", hashes.GetFileHash(path));
            Assert.Null(hashes.GetFileHash(path + ".missing"));
        }
        finally { File.Delete(path); }
    }
}
