/*
 * Turns firewall rule records into a UTF-8 text report in the data folder and can open that report
 * in Notepad. Both dump methods split records into an allow group (Action exactly "1") and a block
 * group (anything else, including null), sort each group, and write allow rules before block
 * rules. Both write to the same file name, so whichever dump runs last decides the file's
 * contents. BuildRegistryPfnLookup is separate: it reads the firewall rule values straight from
 * the registry and maps package SIDs to PFNs.
 */
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using FirewallToolkit.Common;
using Microsoft.Win32;

namespace FirewallToolkit.Services;

/// <summary>
/// Produces human-readable text dumps of firewall rules, one field per line
/// with a prefix label, split into two action groups.
/// </summary>
internal static partial class RawRulesDumper
{
    private static readonly Regex PortRegex = new(@"\d+", RegexOptions.Compiled);

    /// <summary>
    /// Both dump methods fill this from the two group lists, so TotalRules always equals TotalAllow
    /// plus TotalBlock.
    /// </summary>
    internal sealed record DumpResult(
        string ReportPath,
        int TotalRules,
        int TotalAllow,
        int TotalBlock);

    internal sealed record DumpFilters(
        bool Domain,
        bool Private,
        bool Public,
        bool Allow,
        bool Block,
        bool AnyApp            = false,
        bool AnyIp             = false,
        bool AnyTcp            = false,
        bool AnyUdp            = false,
        string? AppFilter      = null);

    private sealed partial record RuleDump(
        int SortKey,
        string RuleName,
        string LocalPorts,
        string Protocol,
        string Enabled,
        string Direction,
        string Action,
        string Profiles,
        string RemoteAddresses,
        string ApplicationName,
        string? ServiceName,
        string InterfaceTypes,
        string IcmpTypesAndCodes,
        string EdgeTraversal,
        string? LocalAppPackageId = null,
        string? PFN = null);

    /// <summary>
    /// Filter report: sorts both action groups with <c>CompareRules</c> and
    /// writes them to the data folder.
    /// </summary>
    public static DumpResult DumpFromRecords(IEnumerable<RulesDatabase.RuleRecord> records)
    {
        // CreateDirectory does nothing if the folder already exists, so running this on every dump
        // is harmless and guarantees the report path can be opened.
        Directory.CreateDirectory(AppPaths.DataDir);
        var outPath = Path.Combine(AppPaths.DataDir, "Firewall_Rules_Dump.txt");

        var allow = new List<RuleDump>();
        var block = new List<RuleDump>();
        foreach (var r in records)
        {
            // Null record fields become empty strings so the sort key and the report never see
            // null. LocalAppPackageId and PFN are passed through unchanged, so they stay null when
            // absent.
            var rd = new RuleDump(
                SortKey: GetSortKeyFromLocalPorts(r.LocalPorts ?? string.Empty),
                RuleName: r.RuleName,
                LocalPorts: r.LocalPorts ?? string.Empty,
                Protocol: r.Protocol ?? string.Empty,
                Enabled: r.Enabled ?? string.Empty,
                Direction: r.Direction ?? string.Empty,
                Action: r.Action ?? string.Empty,
                Profiles: r.Profiles ?? string.Empty,
                RemoteAddresses: r.RemoteAddresses ?? string.Empty,
                ApplicationName: r.ApplicationName ?? string.Empty,
                ServiceName: r.ServiceName ?? string.Empty,
                InterfaceTypes: r.InterfaceTypes ?? string.Empty,
                IcmpTypesAndCodes: r.IcmpTypesAndCodes ?? string.Empty,
                EdgeTraversal: r.EdgeTraversal ?? string.Empty,
                LocalAppPackageId: r.LocalAppPackageId,
                PFN: r.PFN);
            // Only the exact string "1" counts as allow. A null, empty or any other action value
            // falls into the block group.
            if (r.Action == "1") { allow.Add(rd); } else { block.Add(rd); }
        }

        // Both groups use the same comparer, so allow and block rules follow the same ordering
        // rule inside their own sections.
        allow.Sort(CompareRules);
        block.Sort(CompareRules);

        WriteReport(outPath, allow, block);

        // The counts are taken after sorting, which never changes the list sizes, so each count
        // equals the number of records in that group.
        return new DumpResult(ReportPath: outPath, TotalRules: allow.Count + block.Count, TotalAllow: allow.Count, TotalBlock: block.Count);
    }


        /// <summary>
        /// Full-field variant for the "Dump Firewall Rules" menu item. Writes
        /// every field of each rule record as a <c>Name=value</c> line, with the
        /// rules of each action group alphabetised by rule name.
        /// </summary>
        public static DumpResult DumpFromRecordsFull(IEnumerable<RulesDatabase.RuleRecord> records)
        {
            // Same folder and file name as DumpFromRecords, so this report replaces any earlier
            // filter report.
            Directory.CreateDirectory(AppPaths.DataDir);
            var outPath = Path.Combine(AppPaths.DataDir, "Firewall_Rules_Dump.txt");

            var allow = new List<RulesDatabase.RuleRecord>();
            var block = new List<RulesDatabase.RuleRecord>();
            foreach (var r in records)
            {
                // Uses the same split as the filter report: only Action "1" is allow, everything
                // else is block.
                if (r.Action == "1") { allow.Add(r); } else { block.Add(r); }
            }

            // Ordinal case-insensitive comparison, so "alpha" and "Alpha" compare equal and a null
            // RuleName sorts first. List.Sort is not stable, so the relative order of names that
            // compare equal is not fixed.
            allow.Sort((a, b) => string.Compare(a.RuleName, b.RuleName, StringComparison.OrdinalIgnoreCase));
            block.Sort((a, b) => string.Compare(a.RuleName, b.RuleName, StringComparison.OrdinalIgnoreCase));

            // The false argument truncates any existing file. The encoding writes a UTF-8 byte
            // order mark at the start.
            using var sw = new StreamWriter(outPath, false, new UTF8Encoding(encoderShouldEmitUTF8Identifier: true));
            sw.WriteLine("# FirewallRulesTray — Full Firewall Rules Dump");
            sw.WriteLine();

            // Allow rules come straight after the title with no section header. The BLOCK RULES
            // header is the only marker separating the two groups.
            foreach (var r in allow) { WriteRuleBlockFull(sw, r); }
            sw.WriteLine("# ==========  BLOCK RULES  ==========");
            sw.WriteLine();
            foreach (var r in block) { WriteRuleBlockFull(sw, r); }

            return new DumpResult(ReportPath: outPath, TotalRules: allow.Count + block.Count,
                                  TotalAllow: allow.Count, TotalBlock: block.Count);
        }

        /// <summary>
        /// Writes fields in a fixed, mostly alphabetical order, with null shown as an empty value
        /// after '='. A blank line ends each rule block.
        /// </summary>
        private static void WriteRuleBlockFull(StreamWriter sw, RulesDatabase.RuleRecord r)
        {
            sw.WriteLine("Action=" + (r.Action ?? string.Empty));
            sw.WriteLine("ApplicationName=" + (r.ApplicationName ?? string.Empty));
            sw.WriteLine("Description=" + (r.Description ?? string.Empty));
            sw.WriteLine("Direction=" + (r.Direction ?? string.Empty));
            sw.WriteLine("EdgeTraversal=" + (r.EdgeTraversal ?? string.Empty));
            sw.WriteLine("EdgeTraversalOptions=" + (r.EdgeTraversalOptions ?? string.Empty));
            sw.WriteLine("Enabled=" + (r.Enabled ?? string.Empty));
            sw.WriteLine("Grouping=" + (r.Grouping ?? string.Empty));
            sw.WriteLine("IcmpTypesAndCodes=" + (r.IcmpTypesAndCodes ?? string.Empty));
            sw.WriteLine("Interfaces=" + (r.Interfaces ?? string.Empty));
            sw.WriteLine("InterfaceTypes=" + (r.InterfaceTypes ?? string.Empty));
            sw.WriteLine("LocalAddresses=" + (r.LocalAddresses ?? string.Empty));
            sw.WriteLine("LocalAppPackageId=" + (r.LocalAppPackageId ?? string.Empty));
            sw.WriteLine("LocalPorts=" + (r.LocalPorts ?? string.Empty));
            sw.WriteLine("LocalUserAuthorizedList=" + (r.LocalUserAuthorizedList ?? string.Empty));
            sw.WriteLine("LocalUserOwner=" + (r.LocalUserOwner ?? string.Empty));
            sw.WriteLine("Profiles=" + (r.Profiles ?? string.Empty));
            sw.WriteLine("Protocol=" + (r.Protocol ?? string.Empty));
            sw.WriteLine("RemoteAddresses=" + (r.RemoteAddresses ?? string.Empty));
            sw.WriteLine("RemoteMachineAuthorizedList=" + (r.RemoteMachineAuthorizedList ?? string.Empty));
            sw.WriteLine("RemotePorts=" + (r.RemotePorts ?? string.Empty));
            sw.WriteLine("RemoteUserAuthorizedList=" + (r.RemoteUserAuthorizedList ?? string.Empty));
            // RuleName is written as is; a null name gives "RuleName=" because string
            // concatenation treats null as empty.
            sw.WriteLine("RuleName=" + r.RuleName);
            sw.WriteLine("SecureFlags=" + (r.SecureFlags ?? string.Empty));
            sw.WriteLine("ServiceName=" + (r.ServiceName ?? string.Empty));
            // This line is written only when a PFN is present, so rules without one have one line
            // fewer than rules that have one.
            if (r.PFN is not null)
            {
                sw.WriteLine("App=@{PFN=" + r.PFN);
            }
            sw.WriteLine();
        }

        /// <summary>
        /// Launch Windows Notepad pointed at the given path. If the Notepad
        /// launch itself fails, the exception is swallowed here.
        /// </summary>
        public static void TryOpenNotepad(string path)
        {
            try
            {
                // The path is wrapped in quotes so Notepad receives a path containing spaces as a
                // single argument.
                Process.Start(new ProcessStartInfo
                {
                    FileName        = "notepad.exe",
                    Arguments       = "\"" + path + "\"",
                    UseShellExecute = true,
                });
            }
            catch
            {
                // Notepad missing, perms, whatever — ignore silently.
            }
        }

    /// <summary>
    /// Walk the FirewallRules registry key ONCE and build a
    /// (UWP SID → PFN) dictionary.
    /// </summary>
    public static Dictionary<string, string> BuildRegistryPfnLookup()
    {
        // Lookups ignore case, so SIDs that differ only in letter case share one entry.
        var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        try
        {
            using var key = Registry.LocalMachine.OpenSubKey(
                @"SYSTEM\CurrentControlSet\Services\SharedAccess\Parameters\FirewallPolicy\FirewallRules");
            // If the key is missing, the method returns the empty dictionary instead of throwing.
            if (key is null) return result;

            foreach (var valueName in key.GetValueNames())
            {
                var raw = key.GetValue(valueName) as string;
                // Skips non-string values and any value lacking either "@{" (any case) or "PFN="
                // (exact case), so only values that can carry a PFN are split.
                if (raw is null || raw.IndexOf("@{", StringComparison.OrdinalIgnoreCase) < 0
                    || raw.IndexOf("PFN=", StringComparison.Ordinal) < 0)
                {
                    continue;
                }
                // Pick out the two pieces we care about: SID + PFN.
                string? sid = null, pfn = null;
                // Registry rule values are '|'-separated fields, and only the package SID and PFN
                // fields are kept. If a field repeats, the last occurrence wins.
                foreach (var field in raw.Split('|'))
                {
                    // The slice offsets match the prefix lengths: "AppPkgId=" is 9 characters and
                    // "PFN=" is 4. For example, the field "PFN=abc" gives "abc".
                    if (field.StartsWith("AppPkgId=", StringComparison.Ordinal)) sid = field[9..];
                    else if (field.StartsWith("PFN=", StringComparison.Ordinal)) pfn = field[4..];
                }
                // A rule without a package SID field or with an empty PFN adds nothing.
                if (sid is not null && pfn is not null && pfn.Length > 0)
                {
                    // When several registry values carry the same SID, the first one read keeps
                    // its PFN and later ones are ignored.
                    result.TryAdd(sid, pfn);
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure is logged at debug level, and whatever entries were collected before it
            // are still returned.
            AppLogger.Debug($"BuildRegistryPfnLookup failed: {ex.Message}");
        }
        return result;
    }
}
