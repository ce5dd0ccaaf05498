/*
 * Backs the control rules window. LoadRulesAsync reads the live inbound firewall rules on a worker
 * thread, then replaces the rule, app and group rows on the dispatcher; LoadHistory rebuilds the
 * history tab from RulesDatabase records. Each filter change computes one set of visible rules,
 * and the rule, app and group views all filter against it, so apps and groups follow the rules
 * shown. Enable, disable, delete and restore run on a worker thread, record each success through
 * the dispatcher, then reload both tabs. _ruleProperties and _historyRecords are keyed by row
 * instance, so they hold only until the next load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using FirewallToolkit.Common;
using FirewallToolkit.Models;
using FirewallToolkit.Resources;
using FirewallToolkit.Services;
using FirewallToolkit.Services.GeoAudit;

namespace FirewallToolkit.ViewModels;

/// <summary>
/// One line of the window's log; ColorName is DefaultText, AccentText or CriticalText.
/// </summary>
public sealed record LogLine(string ColorName, string Line);

public partial class ControlRulesViewModel
{
    // ── Filters: a checked profile, action or state box shows its rules; an Any box keeps only the
    // rules open to any app, address or port ──
    [ObservableProperty] private bool _domain = true;
    [ObservableProperty] private bool _isPrivate = true;
    [ObservableProperty] private bool _isPublic = true;
    [ObservableProperty] private bool _allow = true;
    [ObservableProperty] private bool _block = true;
    [ObservableProperty] private bool _enabled = true;
    [ObservableProperty] private bool _disabled = true;
    /// <summary>Keeps only rules that have a twin with the same action, protocol, ports, addresses, app and profiles.</summary>
    [ObservableProperty] private bool _double;
    /// <summary>
    /// The Any boxes start unchecked, and Passes ignores each one while it is off, so by default
    /// they hide nothing.
    /// </summary>
    [ObservableProperty] private bool _anyApp;
    [ObservableProperty] private bool _anyIp;
    /// <summary>
    /// AnyTcp and AnyUdp combine in Passes: with both checked only protocol Any (256) is kept. With
    /// one alone, only TCP (6) or UDP (17) rules whose local port is Any are kept.
    /// </summary>
    [ObservableProperty] private bool _anyTcp;
    [ObservableProperty] private bool _anyUdp;
    [ObservableProperty] private bool _anyPorts;
    /// <summary>
    /// The three search texts are trimmed before filtering, and an empty one filters nothing. The
    /// port search goes through PortListed; the IP search is a substring match on the raw remote
    /// addresses.
    /// </summary>
    [ObservableProperty] private string _ruleSearchText = string.Empty;
    [ObservableProperty] private string _portSearchText = string.Empty;
    [ObservableProperty] private string _ipSearchText = string.Empty;
    /// <summary>
    /// While true, enable, disable and delete act on the checked rules instead of SelectedRule.
    /// </summary>
    [ObservableProperty] private bool _showCheckboxes;
    /// <summary>
    /// RefreshAllFilters sets this to a count line whenever any rule is hidden, and to empty
    /// otherwise.
    /// </summary>
    [ObservableProperty] private string _attentionText = string.Empty;

    /// <summary>
    /// These are the History tab's own filter boxes, with the same defaults as the live ones;
    /// HistoryRefreshAllFilters reads them.
    /// </summary>
    [ObservableProperty]
    public partial bool HistoryDomain { get; set; } = true;
    [ObservableProperty]
    public partial bool HistoryIsPrivate { get; set; } = true;
    [ObservableProperty]
    public partial bool HistoryIsPublic { get; set; } = true;
    [ObservableProperty]
    public partial bool HistoryAllow { get; set; } = true;
    [ObservableProperty]
    public partial bool HistoryBlock { get; set; } = true;
    [ObservableProperty]
    public partial bool HistoryEnabled { get; set; } = true;
    [ObservableProperty]
    public partial bool HistoryDisabled { get; set; } = true;
    [ObservableProperty]
    public partial bool HistoryDouble { get; set; }

    /// <summary>
    /// These selections are cleared on every load, because the rows they point to are replaced by
    /// new instances.
    /// </summary>
    [ObservableProperty] private RuleDisplayItem? _selectedRule;
    [ObservableProperty] private AppDisplayItem? _selectedApp;
    [ObservableProperty] private GroupDisplayItem? _selectedGroup;
    /// <summary>
    /// Changing this marks or unmarks SelectedApp in the risk registry and recomputes that app's
    /// severity.
    /// </summary>
    [ObservableProperty] private bool _isSelectedAppMarked;
    [ObservableProperty] private bool _isLoading;
    [ObservableProperty] private string _logSearchText = string.Empty;

    /// <summary>
    /// These are plain properties, so setting them raises no PropertyChanged and bindings do not
    /// see later changes.
    /// </summary>
    public bool IsHistoryTab { get; set; }
    public bool IsJournalTab { get; set; }

    /// <summary>
    /// The collections are created once and only cleared and refilled, so the views built over them
    /// in the constructor stay on the same instances.
    /// </summary>
    public ObservableCollection<RuleDisplayItem> AllRules { get; } = [];
    public ObservableCollection<AppDisplayItem> AllApps { get; } = [];
    public ObservableCollection<GroupDisplayItem> AllGroups { get; } = [];
    public ObservableCollection<LogLine> LocalLogEntries { get; } = [];
    public ObservableCollection<RuleDisplayItem> HistoryRules { get; } = [];
    public ObservableCollection<AppDisplayItem> HistoryApps { get; } = [];
    public ObservableCollection<HistoryActionItem> HistoryActions { get; } = [];
    public ObservableCollection<JournalEntry> JournalEntries { get; } = [];

    public ICollectionView RulesView { get; }
    public ICollectionView AppsView { get; }
    public ICollectionView GroupsView { get; }
    public ICollectionView HistoryRulesView { get; }
    public ICollectionView HistoryAppsView { get; }
    public ICollectionView HistoryActionsView { get; }
    public ICollectionView LocalLogView => _logViewSource.View;

    public event Action<string[]>? DetailsFlyoutChanged;
    public event Action<int>? LogCleared;
    /// <summary>
    /// ScrollToTopRequested carries the list names after a live filter refresh.
    /// ScrollLogToIndexRequested carries 0 after each log block. AdminRequired asks the window to
    /// offer elevation.
    /// </summary>
    public event Action<string[]>? ScrollToTopRequested;
    public event Action<int>? ScrollLogToIndexRequested;
    public event Action? AdminRequired;

    /// <summary>
    /// This is the application dispatcher, captured at construction. Worker-thread code reaches the
    /// bound collections, the database and the journal only through it.
    /// </summary>
    private readonly Dispatcher _dispatcher;
    private readonly RulesDatabase _db;
    private readonly FileHashService _hashes;
    private readonly VerifyFiles _verify;
    private readonly ActionJournalService _journal;
    /// <summary>
    /// Holds which app paths are marked; the marks feed both the live and the history app
    /// severities.
    /// </summary>
    private readonly ControlRulesRiskRegistry _risk = new();
    private readonly CollectionViewSource _logViewSource = new();
    /// <summary>
    /// Dispose stops these timers; any that are still null are skipped there.
    /// </summary>
    private DispatcherTimer? _historyRuleSearchDebounce, _ruleSearchDebounce, _portSearchDebounce, _ipSearchDebounce, _searchDebounce;
    private bool _suppressSync;
    /// <summary>
    /// Set by MarkWindowShown. A load that finishes before then writes no summary, so an early
    /// preload stays silent until ShowPreloadedSummary runs.
    /// </summary>
    private bool _windowShown;
    /// <summary>
    /// Holds the latest load; LoadRulesAsync hands it back while it is still running.
    /// </summary>
    private Task? _loadTask;

    /// <summary>The properties each loaded rule was read with, and the record behind each history rule.</summary>
    private readonly Dictionary<RuleDisplayItem, List<KeyValuePair<string, string>>> _ruleProperties = [];
    /// <summary>
    /// Keyed by history row instance and rebuilt by LoadHistory; RestoreRules and HistoryReport
    /// look the records up here.
    /// </summary>
    private readonly Dictionary<RuleDisplayItem, RulesDatabase.RuleRecord> _historyRecords = [];
    /// <summary>
    /// Signature results by path, ignoring case. ToAppItem writes here on the worker thread while
    /// the UI thread reads, so every access takes the lock.
    /// </summary>
    private readonly Dictionary<string, VerifyFiles.SignatureStatus> _signatures = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// RefreshAllFilters replaces this set rather than changing it in place, and the rule, app and
    /// group view filters all read it.
    /// </summary>
    private HashSet<RuleDisplayItem> _visibleRules = [];
    /// <summary>
    /// The history views read this set the same way, and HistoryRefreshAllFilters replaces it.
    /// </summary>
    private HashSet<RuleDisplayItem> _visibleHistoryRules = [];

    public ControlRulesViewModel(RulesDatabase db, ActionJournalService journal, FileHashService hashes, VerifyFiles verify)
    {
        // Application.Current is read directly, so the view model must be built while a WPF
        // Application exists.
        _dispatcher = System.Windows.Application.Current.Dispatcher;
        _db = db;
        _journal = journal;
        _hashes = hashes;
        _verify = verify;

        // Rules pass when they are in the visible set. Apps and groups pass when at least one
        // visible rule has their path or group name, compared ignoring case, so each app or group
        // check scans the visible set.
        RulesView = SortedView(AllRules, r => _visibleRules.Contains((RuleDisplayItem)r), nameof(RuleDisplayItem.OriginalIndex));
        AppsView = SortedView(AllApps, a => _visibleRules.Any(r => SamePath(r.ApplicationPath, ((AppDisplayItem)a).FullPath)), nameof(AppDisplayItem.ExeName));
        GroupsView = SortedView(AllGroups, g => _visibleRules.Any(r => SamePath(r.Grouping, ((GroupDisplayItem)g).GroupName)), nameof(GroupDisplayItem.GroupName));
        HistoryRulesView = SortedView(HistoryRules, r => _visibleHistoryRules.Contains((RuleDisplayItem)r), nameof(RuleDisplayItem.OriginalIndex));
        HistoryAppsView = SortedView(HistoryApps, a => _visibleHistoryRules.Any(r => SamePath(r.ApplicationPath, ((AppDisplayItem)a).FullPath)), nameof(AppDisplayItem.ExeName));
        // History actions are tied to their history rule by InternalId.
        HistoryActionsView = SortedView(HistoryActions, a => _visibleHistoryRules.Any(r => r.InternalId == ((HistoryActionItem)a).InternalId), nameof(HistoryActionItem.ActionId));

        _logViewSource.Source = LocalLogEntries;
        // The log filter is a trimmed, case-insensitive substring match; an empty or blank search
        // shows every line.
        _logViewSource.Filter += (_, e) => e.Accepted = string.IsNullOrWhiteSpace(LogSearchText)
            || ((LogLine)e.Item).Line.Contains(LogSearchText.Trim(), StringComparison.OrdinalIgnoreCase);

        // The history texts are set to empty before LoadHistory runs, because its
        // HistoryRefreshAllFilters calls Trim on the search texts.
        HistoryAttentionText = string.Empty;
        HistoryRuleSearchText = string.Empty;
        HistoryPortSearchText = string.Empty;
        HistoryIpSearchText = string.Empty;

        foreach (var entry in _journal.Entries) JournalEntries.Add(entry);
        LoadHistory();
    }

    /// <summary>
    /// Related items (SortIndex 0) come first and move as soon as their SortIndex changes.
    /// </summary>
    private static ICollectionView SortedView(System.Collections.IList source, Predicate<object> filter, string thenBy)
    {
        // Live sorting watches only SortIndex, so changing it on an item reorders the view at
        // once, while a change to the second key shows only after a Refresh. For example,
        // selecting a history rule sets related actions to 0 and the rest to 1, and the related
        // ones move to the top.
        var view = new ListCollectionView(source) { Filter = filter, IsLiveSorting = true };
        view.LiveSortingProperties.Add("SortIndex");
        view.SortDescriptions.Add(new SortDescription("SortIndex", ListSortDirection.Ascending));
        view.SortDescriptions.Add(new SortDescription(thenBy, ListSortDirection.Ascending));
        return view;
    }

    /// <summary>
    /// Two nulls count as equal; paths and group names are compared ignoring case.
    /// </summary>
    private static bool SamePath(string? a, string? b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    // ── Load ──

    /// <summary>
    /// A call while a load runs gets the running load, so App and the window share one.
    /// </summary>
    public Task LoadRulesAsync()
    {
        // Only a running load is shared; a finished one, whether it succeeded or not, is replaced
        // by a new read.
        if (_loadTask is { IsCompleted: false }) return _loadTask;
        return _loadTask = LoadCoreAsync();
    }

    public void MarkWindowShown() => _windowShown = true;

    private async Task LoadCoreAsync()
    {
        IsLoading = true;
        try
        {
            // The firewall read, signature checks and hashing run off the UI thread; the bound
            // collections are touched only in the dispatcher callback below.
            var (rules, apps, groups) = await Task.Run(ReadRules);
            await _dispatcher.InvokeAsync(() =>
            {
                // Selections are dropped before the rows they point to are removed.
                SelectedRule = null;
                SelectedApp = null;
                SelectedGroup = null;
                // _ruleProperties is rebuilt together with AllRules, so every rule row has its
                // property list when ChangeRulesAsync looks it up.
                _ruleProperties.Clear();
                AllRules.Clear();
                foreach (var (rule, props) in rules)
                {
                    _ruleProperties[rule] = props;
                    AllRules.Add(rule);
                }
                AllApps.Clear();
                foreach (var app in apps) AllApps.Add(app);
                AllGroups.Clear();
                foreach (var group in groups) AllGroups.Add(group);
                // This runs after all three collections are filled, because the app and group
                // filters read the new visible rule set.
                RefreshAllFilters();
                if (_windowShown) ShowPreloadedSummary();
            });
        }
        catch (Exception ex)
        {
            // A failure inside ReadRules leaves the previous rows untouched; AddLogBlock moves
            // itself onto the dispatcher.
            AppLogger.Error("[ControlRules] Could not read the firewall rules: " + ex.Message, ex);
            AddLogBlock([("CriticalText", "Could not read the firewall rules: " + ex.Message)]);
        }
        finally
        {
            // IsLoading is cleared on the dispatcher whether or not the load succeeded.
            await _dispatcher.InvokeAsync(() => IsLoading = false);
        }
    }

    private (List<(RuleDisplayItem Rule, List<KeyValuePair<string, string>> Properties)>, List<AppDisplayItem>, List<GroupDisplayItem>) ReadRules()
    {
        // Disabled rules are read too, so the Disabled filter has rows to show.
        var infos = RawRulesDumper.GetAllInboundRules(includeDisabled: true);
        // Each rule's position i in the returned order becomes its RowId and its OriginalIndex,
        // the key the rules view sorts by after SortIndex.
        var rules = infos.Select((info, i) => (Rule: ToRuleItem(info.Properties, i), info.Properties)).ToList();
        // One app row is made per distinct path, ignoring case and the Any placeholder. The first
        // spelling met is kept, and each path is verified and hashed once.
        var apps = rules.Select(r => r.Rule.ApplicationPath).Where(p => p != "Any")
            .Distinct(StringComparer.OrdinalIgnoreCase).Select(ToAppItem).ToList();
        // Each rule takes the hash of its app row; Any rules find no row and get null.
        foreach (var (rule, _) in rules)
            rule.FileHash = apps.FirstOrDefault(a => SamePath(a.FullPath, rule.ApplicationPath))?.FileHash;
        // Rules without a group name add no group row.
        var groups = rules.Select(r => r.Rule.Grouping).Where(g => g.Length > 0)
            .Distinct(StringComparer.OrdinalIgnoreCase).Select(g => new GroupDisplayItem { GroupName = g }).ToList();
        return (rules, apps, groups);
    }

    private AppDisplayItem ToAppItem(string path)
    {
        var (status, publisher) = _verify.Verify(path);
        // The status is cached so history rows and mark changes can reuse it without verifying
        // again.
        lock (_signatures) _signatures[path] = status;
        return new AppDisplayItem
        {
            ExeName = Path.GetFileName(path),
            FullPath = path,
            DisplayPath = path,
            FileHash = _hashes.GetFileHash(path),
            VerificationStatus = status.ToString(),
            Publisher = publisher,
            Severity = ControlRulesRiskRegistry.AppSeverity(_risk.IsMarked(path), status),
        };
    }

    /// <summary>
    /// Builds the display row from the name/value pairs of GetAllInboundRules or of a history record.
    /// </summary>
    private static RuleDisplayItem ToRuleItem(IEnumerable<KeyValuePair<string, string>> properties, int index, string? actionDate = null)
    {
        // Null values become empty strings; a duplicate key would make ToDictionary throw.
        var p = properties.ToDictionary(kv => kv.Key, kv => kv.Value ?? string.Empty);
        string Get(string key) => p.TryGetValue(key, out var v) ? v : string.Empty;
        // Missing or non-numeric values read as 0.
        int GetInt(string key) => int.TryParse(Get(key), out var v) ? v : 0;

        var app = Get("ApplicationName");
        // Environment variables in the path are expanded, so a rule written with %SystemRoot%
        // matches the expanded app path. An Any value becomes the literal Any that the filters and
        // app lists test for.
        var appPath = ControlRulesRiskRegistry.IsAny(app) ? "Any" : Environment.ExpandEnvironmentVariables(app);
        var package = Get("LocalAppPackageId");
        var service = ControlRulesRiskRegistry.IsAny(Get("ServiceName")) ? null : Get("ServiceName");
        var localPorts = Get("LocalPorts");
        var remote = Get("RemoteAddresses");
        // Only 1 counts as Allow; every other value, including a missing one read as 0, shows as
        // Block.
        var action = GetInt("Action");
        // Protocol numbers map to names: 6 TCP, 17 UDP, 256 Any, 1 ICMPv4 and 58 ICMPv6. Any other
        // number is shown as its digits, so 47 shows as 47.
        var protocol = GetInt("Protocol");
        // Profiles is a bitmask with 1 for Domain, 2 for Private and 4 for Public. A value of 7
        // shows All, 5 shows Domain, Public, and 0 shows an empty string.
        var profiles = GetInt("Profiles");
        // Only text that bool.TryParse reads as true, such as True or true, counts as enabled;
        // anything else reads as disabled.
        var enabled = bool.TryParse(Get("Enabled"), out var en) && en;
        // A rule applies to any program only when it names no app, no service and no package.
        var anyProgram = appPath == "Any" && service == null && ControlRulesRiskRegistry.IsAny(package);

        // RowId and OriginalIndex are the position the caller passes. The Raw fields keep the
        // unconverted values that Passes and the duplicate check compare.
        return new RuleDisplayItem
        {
            RowId = index,
            OriginalIndex = index,
            Severity = ControlRulesRiskRegistry.RuleSeverity(enabled, action == 1, anyProgram,
                ControlRulesRiskRegistry.IsAny(localPorts), ControlRulesRiskRegistry.IsAny(remote)),
            Action = action == 1 ? "Allow" : "Block",
            RuleName = Get("RuleName"),
            Protocol = protocol switch { 6 => "TCP", 17 => "UDP", 256 => "Any", 1 => "ICMPv4", 58 => "ICMPv6", _ => protocol.ToString() },
            LocalPort = ControlRulesRiskRegistry.IsAny(localPorts) ? "Any" : localPorts,
            Profile = (profiles & 7) == 7 ? "All" : string.Join(", ",
                new[] { (1, "Domain"), (2, "Private"), (4, "Public") }.Where(b => (profiles & b.Item1) != 0).Select(b => b.Item2)),
            RemoteAddress = ControlRulesRiskRegistry.IsAny(remote) ? "Any" : remote,
            ApplicationPath = appPath,
            Grouping = ControlRulesRiskRegistry.IsAny(Get("Grouping")) ? string.Empty : Get("Grouping"),
            TooltipText = ControlRulesRiskRegistry.IsAny(Get("Description")) ? string.Empty : Get("Description"),
            IsEnabled = enabled,
            LocalAppPackageId = ControlRulesRiskRegistry.IsAny(package) ? null : package,
            ServiceName = service,
            RawProfiles = profiles,
            RawAction = action,
            RawProtocol = protocol,
            RawLocalPorts = localPorts,
            RawRemotePorts = Get("RemotePorts"),
            RawRemoteAddresses = remote,
            RawLocalAddresses = Get("LocalAddresses"),
            ActionDate = actionDate ?? Strings.Common_HyphenPlaceholder,
        };
    }

    /// <summary>
    /// Also re-reads the history and the journal, which the Firewall Builder adds to as well.
    /// </summary>
    public void ShowPreloadedSummary()
    {
        LoadHistory();
        JournalEntries.Clear();
        foreach (var entry in _journal.Entries) JournalEntries.Add(entry);
        // Block counts every rule whose raw action is not 1, the same split ToRuleItem uses.
        AddLogBlock([
            ("AccentText", $"{AllRules.Count} inbound rules: {AllRules.Count(r => r.RawAction == 1)} allow, "
                + $"{AllRules.Count(r => r.RawAction != 1)} block, {AllRules.Count(r => !r.IsEnabled)} disabled"),
            ("DefaultText", $"{AllApps.Count} programs, {AllGroups.Count} groups"),
        ]);
    }

    // ── Select and read ──

    private void ResetAllSortIndex()
    {
        // SortIndex 0 makes every item count as related, so each view falls back to its second
        // sort key.
        foreach (var r in AllRules) r.SortIndex = 0;
        foreach (var a in AllApps) a.SortIndex = 0;
        foreach (var g in AllGroups) g.SortIndex = 0;
    }

    [RelayCommand]
    private void ClearSelection()
    {
        SelectedRule = null;
        SelectedApp = null;
        SelectedGroup = null;
    }

    partial void OnIsSelectedAppMarkedChanged(bool value)
    {
        // With no app selected the change is ignored and nothing is marked.
        if (SelectedApp is not { } app) return;
        _risk.SetMarked(app.FullPath, value);
        // The status comes from the cache ToAppItem fills; a path not in it counts as NotVerified.
        lock (_signatures)
            app.Severity = ControlRulesRiskRegistry.AppSeverity(value,
                _signatures.GetValueOrDefault(app.FullPath, VerifyFiles.SignatureStatus.NotVerified));
    }

    /// <summary>
    /// Writes the live rule's properties, with the report dictionary's labels and value names.
    /// </summary>
    private void LogRuleProperties(RuleDisplayItem rule)
    {
        // The header names the rule even when reading fails, and the hash line is added after the
        // properties either way.
        var lines = new List<(string ColorName, string Line)> { ("AccentText", "\u2192 " + rule.RuleName) };
        try
        {
            // The rule is read live by name rather than from _ruleProperties, so the log shows its
            // current settings.
            foreach (var (name, raw) in RawRulesDumper.DumpSingleRule(rule.RuleName))
            {
                var (label, value) = ReportPostProcessor.DecodeProperty(name, raw);
                lines.Add(("DefaultText", $"  {label}: {value}"));
            }
        }
        catch (Exception ex)
        {
            lines.Add(("CriticalText", "  Could not read the rule: " + ex.Message));
        }
        if (rule.FileHash != null)
            lines.Add(("DefaultText", $"  Hash: {rule.FileHash}"));
        AddLogBlock(lines);
    }

    /// <summary>
    /// The newest block goes on top, and the log keeps the last 2000 lines.
    /// </summary>
    private void AddLogBlock(List<(string ColorName, string Line)> lines)
    {
        // When called from a worker thread, this posts itself to the dispatcher and returns at
        // once, so the block appears later and the caller does not wait.
        if (!_dispatcher.CheckAccess())
        {
            _dispatcher.BeginInvoke(() => AddLogBlock(lines));
            return;
        }
        // Inserting at indexes 0, 1, 2 and so on keeps the block's own order while putting it
        // above older blocks.
        for (int i = 0; i < lines.Count; i++)
            LocalLogEntries.Insert(i, new LogLine(lines[i].ColorName, lines[i].Line));
        // A blank line separates this block from the older ones below it.
        LocalLogEntries.Insert(lines.Count, new LogLine("DefaultText", string.Empty));
        // The oldest lines are removed from the bottom. For example, 1999 lines plus a two-line
        // block and its blank line make 2002, which shrink back to 2000.
        while (LocalLogEntries.Count > 2000)
            LocalLogEntries.RemoveAt(LocalLogEntries.Count - 1);
        // Scrolls to the top, where the new block now sits.
        ScrollLogToIndexRequested?.Invoke(0);
    }

    // ── Filter and search ──

    private sealed record Filters(bool Domain, bool Private, bool Public, bool Allow, bool Block, bool Enabled, bool Disabled,
        bool Double, bool AnyApp, bool AnyIp, bool AnyTcp, bool AnyUdp, bool AnyPorts, string Rule, string Port, string Ip);

    /// <summary>
    /// Whichever box changed, the whole visible set is rebuilt.
    /// </summary>
    private void OnFilterChanged(string name, bool value) => RefreshAllFilters();

    private void OnHistoryFilterChanged(string name, bool value) => HistoryRefreshAllFilters();

    /// <summary>
    /// Port and IP search changes go through the same handler as the rule search.
    /// </summary>
    partial void OnHistoryPortSearchTextChanged(string value) => OnHistoryRuleSearchTextChanged(value);

    partial void OnHistoryIpSearchTextChanged(string value) => OnHistoryRuleSearchTextChanged(value);

    private void RefreshAllFilters()
    {
        // The snapshot holds all boxes and trimmed searches, so Apply works on one consistent set
        // of values.
        var f = new Filters(Domain, IsPrivate, IsPublic, Allow, Block, Enabled, Disabled, Double, AnyApp, AnyIp, AnyTcp, AnyUdp,
            AnyPorts, RuleSearchText.Trim(), PortSearchText.Trim(), IpSearchText.Trim());
        // The new set is assigned before the views refresh, because their filters read
        // _visibleRules.
        _visibleRules = Apply(AllRules, f);
        RulesView.Refresh();
        AppsView.Refresh();
        GroupsView.Refresh();
        // For example, 40 of 120 rules visible gives "40 of 120 rules shown…"; with nothing hidden
        // the text is empty.
        AttentionText = _visibleRules.Count < AllRules.Count
            ? $"{_visibleRules.Count} of {AllRules.Count} rules shown: filters or searches are on." : string.Empty;
        ScrollToTopRequested?.Invoke(new[] { "Rules", "Apps", "Groups" });
    }

    private void HistoryRefreshAllFilters()
    {
        // The history rows go through the same steps as RefreshAllFilters, but without a scroll
        // request.
        var f = new Filters(HistoryDomain, HistoryIsPrivate, HistoryIsPublic, HistoryAllow, HistoryBlock, HistoryEnabled,
            HistoryDisabled, HistoryDouble, HistoryAnyApp, HistoryAnyIp, HistoryAnyTcp, HistoryAnyUdp, HistoryAnyPorts,
            HistoryRuleSearchText.Trim(), HistoryPortSearchText.Trim(), HistoryIpSearchText.Trim());
        _visibleHistoryRules = Apply(HistoryRules, f);
        HistoryRulesView.Refresh();
        HistoryAppsView.Refresh();
        HistoryActionsView.Refresh();
        HistoryAttentionText = _visibleHistoryRules.Count < HistoryRules.Count
            ? $"{_visibleHistoryRules.Count} of {HistoryRules.Count} changed rules shown: filters or searches are on." : string.Empty;
    }

    private static HashSet<RuleDisplayItem> Apply(IEnumerable<RuleDisplayItem> rules, Filters f)
    {
        // Twins are found among all the given rules before any filter, so a rule stays a double
        // even when its twin is hidden. The key leaves out name, enabled state, service and local
        // addresses. It compares the app path ignoring case, and the port and address texts
        // exactly as stored.
        var doubles = rules
            .GroupBy(r => (r.RawAction, r.RawProtocol, r.RawProfiles, r.RawLocalPorts, r.RawRemotePorts, r.RawRemoteAddresses,
                r.ApplicationPath.ToUpperInvariant(), r.LocalAppPackageId))
            .Where(g => g.Count() > 1).SelectMany(g => g).ToHashSet();
        return rules.Where(r => Passes(r, f, doubles)).ToHashSet();
    }

    /// <summary>
    /// The profile, action, protocol, Any app and Any IP rules follow RawRulesDumper.DumpRaw. A report
    /// covers enabled rules only and has no Double, Any port or search filters.
    /// </summary>
    private static bool Passes(RuleDisplayItem r, Filters f, HashSet<RuleDisplayItem> doubles)
    {
        // The profile test applies only when some profile box is off; a rule then passes if any of
        // its profile bits has its box checked. With only Public on, profiles 3 fails and 5
        // passes; with all three off, nothing passes.
        if (!(f.Domain && f.Private && f.Public)
            && !((f.Domain && (r.RawProfiles & 1) != 0) || (f.Private && (r.RawProfiles & 2) != 0) || (f.Public && (r.RawProfiles & 4) != 0)))
            return false;
        // Each rule needs the box for its own action and the box for its enabled state; unchecking
        // both boxes of either pair hides every rule.
        if (!(r.RawAction == 1 ? f.Allow : f.Block)) return false;
        if (!(r.IsEnabled ? f.Enabled : f.Disabled)) return false;
        if (f.Double && !doubles.Contains(r)) return false;
        // Any app means no app path, no service and no package.
        if (f.AnyApp && (r.ApplicationPath != "Any" || r.ServiceName != null || r.LocalAppPackageId != null)) return false;
        if (f.AnyIp && r.RemoteAddress != "Any") return false;
        var anyPort = r.LocalPort == "Any";
        // With both TCP and UDP checked, protocol Any (256) is kept whatever the port. With one
        // checked, that protocol is kept only when its local port is Any.
        if (f.AnyTcp && f.AnyUdp) { if (r.RawProtocol != 256) return false; }
        else if (f.AnyTcp && (r.RawProtocol != 6 || !anyPort)) return false;
        else if (f.AnyUdp && (r.RawProtocol != 17 || !anyPort)) return false;
        if (f.AnyPorts && !anyPort) return false;
        // The rule search matches the name, group or app path, ignoring case.
        if (f.Rule.Length > 0 && !(r.RuleName.Contains(f.Rule, StringComparison.OrdinalIgnoreCase)
            || r.Grouping.Contains(f.Rule, StringComparison.OrdinalIgnoreCase)
            || r.ApplicationPath.Contains(f.Rule, StringComparison.OrdinalIgnoreCase)))
            return false;
        if (f.Port.Length > 0 && !PortListed(r.RawLocalPorts, f.Port)) return false;
        if (f.Ip.Length > 0 && !r.RawRemoteAddresses.Contains(f.Ip, StringComparison.OrdinalIgnoreCase)) return false;
        return true;
    }

    /// <summary>
    /// A number matches a listed port or falls in a listed range ("80,443,1000-2000"); other text
    /// matches as a substring.
    /// </summary>
    private static bool PortListed(string ports, string search)
    {
        // A non-numeric search such as RPC falls back to a case-insensitive substring test on the
        // raw port list.
        if (!int.TryParse(search, out var port))
            return ports.Contains(search, StringComparison.OrdinalIgnoreCase);
        foreach (var item in ports.Split(',', StringSplitOptions.TrimEntries))
        {
            // A single port splits into one part, so lo and hi are the same. With
            // 80,443,1000-2000, a search for 1500 matches the range and 8080 matches nothing.
            // Items that are not numbers are skipped.
            var ends = item.Split('-');
            if (int.TryParse(ends[0], out var lo) && int.TryParse(ends[^1], out var hi) && port >= lo && port <= hi)
                return true;
        }
        return false;
    }

    // ── Change a rule ──

    [RelayCommand]
    private Task EnableRules() => ChangeRulesAsync(JournalActionType.Enable, RawRulesDumper.EnableRule);

    [RelayCommand]
    private Task DisableRules() => ChangeRulesAsync(JournalActionType.Disable, RawRulesDumper.DisableRule);

    [RelayCommand]
    private Task DeleteRules() => ChangeRulesAsync(JournalActionType.Delete, RawRulesDumper.DeleteRule);

    /// <summary>
    /// Refused while limited; without administrator rights the window offers to restart elevated.
    /// </summary>
    private bool MayChangeFirewall()
    {
        // The limited check comes first and is logged; the admin check only raises AdminRequired
        // and logs nothing.
        if (TrialState.IsLimited)
        {
            AppLogger.Warn(Strings.Trial_ActionRefused);
            AddLogBlock([("CriticalText", Strings.Trial_ActionRefused)]);
            return false;
        }
        if (!GeoAuditEngine.IsAdmin())
        {
            AdminRequired?.Invoke();
            return false;
        }
        return true;
    }

    /// <summary>
    /// Acts on the checked rules in checkbox mode, else on the selected rule. Each rule's state
    /// before the change goes to the history, and each change to the journal.
    /// </summary>
    private async Task ChangeRulesAsync(JournalActionType change, Action<string> apply)
    {
        // In checkbox mode every checked row in AllRules counts, including rows the filters hide.
        var targets = ShowCheckboxes ? AllRules.Where(r => r.IsChecked).ToList()
            : SelectedRule is { } selected ? [selected] : [];
        // With nothing to act on, the method returns before the limit and admin checks, so no
        // prompt appears.
        if (targets.Count == 0 || !MayChangeFirewall()) return;

        var log = new List<(string ColorName, string Line)>();
        // Each rule's state before the change is taken from _ruleProperties on the UI thread,
        // before anything changes; every AllRules row has an entry there.
        var records = targets.Select(r => (r.RuleName, Record: RulesDatabase.RuleRecord.FromProperties(_ruleProperties[r]))).ToList();
        // Rules change one at a time, by name, on a worker thread; a failure is logged and the
        // loop moves on to the next rule.
        await Task.Run(() =>
        {
            foreach (var (name, record) in records)
            {
                try
                {
                    apply(name);
                    // Recording waits on the dispatcher and happens only after apply succeeded, so
                    // a failed change leaves no history or journal entry. The entry just added is
                    // read back as Entries[0] and shown first.
                    _dispatcher.Invoke(() =>
                    {
                        _db.Add(record, change);
                        _journal.Add(change, name);
                        JournalEntries.Insert(0, _journal.Entries[0]);
                    });
                    // log is filled on the worker thread and handed to AddLogBlock only after the
                    // task ends.
                    log.Add(("DefaultText", $"{change}: {name}"));
                }
                catch (Exception ex)
                {
                    AppLogger.Error($"[ControlRules] {change} {name} failed: {ex.Message}", ex);
                    log.Add(("CriticalText", $"{change} failed: {name}: {ex.Message}"));
                }
            }
        });
        AddLogBlock(log);
        // History and rules are both reloaded so the tabs show the changed state; the rule reload
        // replaces every row instance.
        LoadHistory();
        await LoadRulesAsync();
    }

    // ── History ──

    private bool _suppressHistorySync;

    private void LoadHistory()
    {
        // Every history row is rebuilt as a new instance, so the old _historyRecords keys go away
        // with the old rows.
        HistoryRules.Clear();
        HistoryApps.Clear();
        HistoryActions.Clear();
        _historyRecords.Clear();
        // Record order gives each row OriginalIndex i and gives its action a 1-based ActionId, so
        // the first record is action 1.
        var records = _db.Records;
        for (int i = 0; i < records.Count; i++)
        {
            var rec = records[i];
            // The date column joins the record time, formatted as yyyy-MM-dd HH:mm:ss, with the
            // change type.
            var date = $"{rec.Time:yyyy-MM-dd HH:mm:ss} {rec.Change}";
            var item = ToRuleItem(RecordProperties(rec), i, date);
            // InternalId ties the rule row to its action row and back to the record's Id.
            item.InternalId = rec.Id;
            _historyRecords[item] = rec;
            HistoryRules.Add(item);
            HistoryActions.Add(new HistoryActionItem { ActionId = i + 1, InternalId = rec.Id, ActionDate = date });
        }
        // History apps get no hash. Their signature status comes from the cache the live load
        // fills, so a path not loaded live shows as NotVerified.
        foreach (var path in HistoryRules.Select(r => r.ApplicationPath).Where(p => p != "Any").Distinct(StringComparer.OrdinalIgnoreCase))
        {
            VerifyFiles.SignatureStatus status;
            lock (_signatures) status = _signatures.GetValueOrDefault(path, VerifyFiles.SignatureStatus.NotVerified);
            HistoryApps.Add(new AppDisplayItem
            {
                ExeName = Path.GetFileName(path), FullPath = path, DisplayPath = path,
                Severity = ControlRulesRiskRegistry.AppSeverity(_risk.IsMarked(path), status),
            });
        }
        // Rebuilds the visible history set for the new rows.
        HistoryRefreshAllFilters();
    }

    /// <summary>
    /// The record's rule settings as name/value pairs, the form GetAllInboundRules gives.
    /// </summary>
    private static IEnumerable<KeyValuePair<string, string>> RecordProperties(RulesDatabase.RuleRecord rec) =>
        typeof(RulesDatabase.RuleRecord).GetProperties()
            .Where(p => p.PropertyType == typeof(string) && p.Name != nameof(RulesDatabase.RuleRecord.Id))
            .Select(p => new KeyValuePair<string, string>(p.Name, (string?)p.GetValue(rec) ?? string.Empty));

    partial void OnHistorySelectedRuleChanged(RuleDisplayItem? value)
    {
        // The guard is set before the other selections change, so their handlers return at once
        // instead of resetting this one.
        if (_suppressHistorySync) return;
        _suppressHistorySync = true;
        HistorySelectedApp = null;
        // Selects the action with the same InternalId, or none when the rule is cleared.
        HistorySelectedAction = HistoryActions.FirstOrDefault(a => a.InternalId == value?.InternalId)!;
        // Related actions and apps get SortIndex 0 and the rest get 1, so live sorting moves the
        // related ones to the top; clearing the selection sets them all to 0.
        foreach (var a in HistoryActions) a.SortIndex = value == null || a.InternalId == value.InternalId ? 0 : 1;
        foreach (var a in HistoryApps) a.SortIndex = value == null || SamePath(a.FullPath, value.ApplicationPath) ? 0 : 1;
        // All rules go back to SortIndex 0, undoing any order an app selection left.
        foreach (var r in HistoryRules) r.SortIndex = 0;
        // The log block is built from the stored record, not the live rule, so it shows the state
        // from before the change.
        if (value != null && _historyRecords.TryGetValue(value, out var rec))
        {
            var lines = new List<(string ColorName, string Line)> { ("AccentText", $"\u2192 {rec.RuleName} ({value.ActionDate})") };
            try
            {
                foreach (var (name, raw) in RecordProperties(rec))
                {
                    var (label, text) = ReportPostProcessor.DecodeProperty(name, raw);
                    lines.Add(("DefaultText", $"  {label}: {text}"));
                }
            }
            catch (Exception ex)
            {
                lines.Add(("CriticalText", "  Could not read the record: " + ex.Message));
            }
            AddLogBlock(lines);
        }
        _suppressHistorySync = false;
    }

    partial void OnHistorySelectedAppChanged(AppDisplayItem? value)
    {
        if (_suppressHistorySync) return;
        _suppressHistorySync = true;
        HistorySelectedRule = null;
        HistorySelectedAction = null!;
        // Rules of the selected app rank first. This loop must run before the actions loop, which
        // reads these SortIndex values.
        foreach (var r in HistoryRules) r.SortIndex = value == null || SamePath(r.ApplicationPath, value.FullPath) ? 0 : 1;
        foreach (var a in HistoryActions)
            a.SortIndex = value == null || HistoryRules.Any(r => r.SortIndex == 0 && r.InternalId == a.InternalId) ? 0 : 1;
        // All apps go back to SortIndex 0.
        foreach (var a in HistoryApps) a.SortIndex = 0;
        _suppressHistorySync = false;
    }

    partial void OnHistorySelectedActionChanged(HistoryActionItem value)
    {
        // Clearing the action changes nothing else. Selecting an action selects its rule, whose
        // handler then sets the action; the generated setter does not notify again for the same
        // value.
        if (_suppressHistorySync || value == null) return;
        HistorySelectedRule = HistoryRules.FirstOrDefault(r => r.InternalId == value.InternalId);
    }

    [RelayCommand]
    private void HistoryClearSelection()
    {
        HistorySelectedRule = null;
        HistorySelectedApp = null;
        HistorySelectedAction = null!;
    }

    /// <summary>
    /// A deleted rule is created again from its record; a rule that still exists gets its recorded
    /// enabled state back.
    /// </summary>
    [RelayCommand]
    private async Task RestoreRules()
    {
        // In checkbox mode every checked history row counts, including hidden ones.
        var targets = ShowHistoryCheckboxes ? HistoryRules.Where(r => r.IsChecked).ToList()
            : HistorySelectedRule is { } selected ? [selected] : [];
        if (targets.Count == 0 || !MayChangeFirewall()) return;

        // Rule names as of the last load decide whether a rule is recreated; names are compared
        // ignoring case.
        var live = AllRules.Select(r => r.RuleName).ToHashSet(StringComparer.OrdinalIgnoreCase);
        var records = targets.Select(r => _historyRecords[r]).ToList();
        var log = new List<(string ColorName, string Line)>();
        await Task.Run(() =>
        {
            foreach (var rec in records)
            {
                try
                {
                    // A missing rule is created from the whole record. An existing rule only has
                    // its enabled state set, and is enabled only when the record's Enabled text
                    // equals bool.TrueString exactly; its other settings stay as they are.
                    if (!live.Contains(rec.RuleName)) RawRulesDumper.CreateInboundRule(rec);
                    else if (rec.Enabled == bool.TrueString) RawRulesDumper.EnableRule(rec.RuleName);
                    else RawRulesDumper.DisableRule(rec.RuleName);
                    _dispatcher.Invoke(() =>
                    {
                        // After a successful restore the record leaves the database, and the
                        // journal notes which change was undone.
                        _db.Remove(rec.Id);
                        _journal.Add(JournalActionType.Restore, rec.RuleName, rec.Change.ToString());
                        JournalEntries.Insert(0, _journal.Entries[0]);
                    });
                    log.Add(("DefaultText", $"Restore: {rec.RuleName}"));
                }
                catch (Exception ex)
                {
                    AppLogger.Error($"[ControlRules] Restore {rec.RuleName} failed: {ex.Message}", ex);
                    log.Add(("CriticalText", $"Restore failed: {rec.RuleName}: {ex.Message}"));
                }
            }
        });
        AddLogBlock(log);
        LoadHistory();
        await LoadRulesAsync();
    }

    // ── Journal ──

    [RelayCommand]
    private void ClearJournal()
    {
        // Both the stored journal and the bound list are emptied, so the tab and the service stay
        // in step.
        _journal.Clear();
        JournalEntries.Clear();
    }

    // ── Report ──

    /// <summary>
    /// Report of the live rules under the window's profile, action and Any filters.
    /// </summary>
    [RelayCommand]
    private Task Report() => WriteReportAsync(() => RawRulesDumper.DumpRaw(false, new RawRulesDumper.DumpFilters(
        Domain, IsPrivate, IsPublic, Allow, Block, AnyApp, AnyIp, AnyTcp, AnyUdp)));

    /// <summary>
    /// Report of the history records the History tab shows.
    /// </summary>
    [RelayCommand]
    private Task HistoryReport()
    {
        // Only the history rows the filters show go into the report, in HistoryRules order.
        var records = HistoryRules.Where(_visibleHistoryRules.Contains).Select(r => _historyRecords[r]).ToList();
        return WriteReportAsync(() => RawRulesDumper.DumpFromRecords(records));
    }

    private async Task WriteReportAsync(Func<RawRulesDumper.DumpResult> dump)
    {
        try
        {
            // Both the dump and the dictionary pass, which rewrites the report file in place, run
            // off the UI thread.
            var result = await Task.Run(() =>
            {
                var r = dump();
                ReportPostProcessor.ApplyDictionaryInPlace(r.ReportPath);
                return r;
            });
            AddLogBlock([("DefaultText", $"Report: {result.TotalAllow} allow, {result.TotalBlock} block rules in {result.ReportPath}")]);
            // The report opens only after its log line is written; a failure before that point is
            // logged and opens nothing.
            RawRulesDumper.TryOpenNotepad(result.ReportPath);
        }
        catch (Exception ex)
        {
            AppLogger.Error("[ControlRules] Report failed: " + ex.Message, ex);
            AddLogBlock([("CriticalText", "Report failed: " + ex.Message)]);
        }
    }

    public void Dispose()
    {
        // Stopping the debounce timers keeps a pending search from firing after the window is
        // gone.
        _historyRuleSearchDebounce?.Stop();
        _ruleSearchDebounce?.Stop();
        _portSearchDebounce?.Stop();
        _ipSearchDebounce?.Stop();
        _searchDebounce?.Stop();
    }
}
