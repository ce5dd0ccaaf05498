/*
 * Reacts to the change hooks that the MVVM toolkit generates for this view model's observable
 * properties. Filter checkbox hooks pass a filter name and the new value to OnFilterChanged or
 * OnHistoryFilterChanged. Search text hooks restart a per-box DispatcherTimer, so the filter
 * refresh runs only after typing pauses. Selecting a rule, app or group clears the other two
 * selections and sets SortIndex to 0 for related items and 1 for unrelated ones across the rule,
 * app and group lists. It then writes a log block and raises DetailsFlyoutChanged. The shared
 * _suppressSync flag stops the nested hooks, fired by clearing the other selections, from undoing
 * that work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.ComponentModel;

namespace FirewallToolkit.ViewModels;

public partial class ControlRulesViewModel : ObservableObject, IDisposable
{
    /// <summary>
    /// Each [ObservableProperty] partial property gets a generated backing field, change
    /// notification and an On…Changed partial hook, some of which are implemented below.
    /// </summary>
    [ObservableProperty]
    public partial bool HistoryAnyApp { get; set; }
    [ObservableProperty]
    public partial bool HistoryAnyIp { get; set; }
    [ObservableProperty]
    public partial bool HistoryAnyTcp { get; set; }
    [ObservableProperty]
    public partial bool HistoryAnyUdp { get; set; }
    [ObservableProperty]
    public partial bool HistoryAnyPorts { get; set; }
    [ObservableProperty]
    public partial string HistoryAttentionText { get; set; }
    [ObservableProperty]
    public partial string HistoryRuleSearchText { get; set; }
    [ObservableProperty]
    public partial string HistoryPortSearchText { get; set; }
    [ObservableProperty]
    public partial string HistoryIpSearchText { get; set; }
    [ObservableProperty]
    public partial bool ShowHistoryCheckboxes { get; set; }
    [ObservableProperty]
    public partial RuleDisplayItem? HistorySelectedRule { get; set; }
    [ObservableProperty]
    public partial AppDisplayItem? HistorySelectedApp { get; set; }
    [ObservableProperty]
    public partial HistoryActionItem HistorySelectedAction { get; set; }

    // ── Notify when a history filter changes ──
    partial void OnHistoryDomainChanged(bool value) =>
        OnHistoryFilterChanged(nameof(Domain), value);
    /// <summary>
    /// Each history checkbox hook passes the name of the matching main filter property, such as
    /// nameof(IsPrivate), along with the new value.
    /// </summary>
    partial void OnHistoryIsPrivateChanged(bool value) =>
        OnHistoryFilterChanged(nameof(IsPrivate), value);
    partial void OnHistoryIsPublicChanged(bool value) =>
        OnHistoryFilterChanged(nameof(IsPublic), value);
    partial void OnHistoryAllowChanged(bool value) =>
        OnHistoryFilterChanged(nameof(Allow), value);
    partial void OnHistoryBlockChanged(bool value) =>
        OnHistoryFilterChanged(nameof(Block), value);
    partial void OnHistoryEnabledChanged(bool value) =>
        OnHistoryFilterChanged(nameof(Enabled), value);
    partial void OnHistoryDisabledChanged(bool value) =>
        OnHistoryFilterChanged(nameof(Disabled), value);
    partial void OnHistoryDoubleChanged(bool value) =>
        OnHistoryFilterChanged(nameof(Double), value);
    partial void OnHistoryAnyAppChanged(bool value) =>
        OnHistoryFilterChanged(nameof(AnyApp), value);
    partial void OnHistoryAnyIpChanged(bool value) =>
        OnHistoryFilterChanged(nameof(AnyIp), value);
    partial void OnHistoryAnyTcpChanged(bool value) =>
        OnHistoryFilterChanged(nameof(AnyTcp), value);
    partial void OnHistoryAnyUdpChanged(bool value) =>
        OnHistoryFilterChanged(nameof(AnyUdp), value);
    partial void OnHistoryAnyPortsChanged(bool value) =>
        OnHistoryFilterChanged(nameof(AnyPorts), value);

    // ── Debounce search text changes ──
    partial void OnHistoryRuleSearchTextChanged(string value)
    {
        // Stopping and replacing the timer on every keystroke restarts the 250 ms wait. For
        // example, typing at 0, 100 and 200 ms leaves only the last timer, which fires at about
        // 450 ms.
        _historyRuleSearchDebounce?.Stop();
        _historyRuleSearchDebounce = new DispatcherTimer(TimeSpan.FromMilliseconds(250), DispatcherPriority.Background,
            (_, _) =>
            {
                // Stopping inside the tick makes the timer fire once instead of repeating every
                // 250 ms.
                _historyRuleSearchDebounce?.Stop();
                // Runs on the dispatcher passed to the timer at Background priority, so the
                // refresh waits behind higher-priority UI work.
                HistoryRefreshAllFilters();
            }, _dispatcher);
        _historyRuleSearchDebounce.Start();
    }

    partial void OnDomainChanged(bool value) => OnFilterChanged(nameof(Domain), value);

    partial void OnIsPrivateChanged(bool value) => OnFilterChanged(nameof(IsPrivate), value);

    partial void OnIsPublicChanged(bool value) => OnFilterChanged(nameof(IsPublic), value);

    partial void OnAllowChanged(bool value) => OnFilterChanged(nameof(Allow), value);

    partial void OnBlockChanged(bool value) => OnFilterChanged(nameof(Block), value);

    partial void OnEnabledChanged(bool value) => OnFilterChanged(nameof(Enabled), value);

    partial void OnDisabledChanged(bool value) => OnFilterChanged(nameof(Disabled), value);

    partial void OnDoubleChanged(bool value) => OnFilterChanged(nameof(Double), value);

    partial void OnAnyAppChanged(bool value) => OnFilterChanged(nameof(AnyApp), value);

    partial void OnAnyIpChanged(bool value) => OnFilterChanged(nameof(AnyIp), value);

    partial void OnAnyTcpChanged(bool value) => OnFilterChanged(nameof(AnyTcp), value);

    partial void OnAnyUdpChanged(bool value) => OnFilterChanged(nameof(AnyUdp), value);

    partial void OnAnyPortsChanged(bool value) => OnFilterChanged(nameof(AnyPorts), value);

    // ── Debounce search text changes ──
    partial void OnRuleSearchTextChanged(string value)
    {
        // Same debounce pattern as the history search: the rule filter refresh runs 250 ms after
        // the last change to RuleSearchText.
        _ruleSearchDebounce?.Stop();
        _ruleSearchDebounce = new DispatcherTimer(TimeSpan.FromMilliseconds(250), DispatcherPriority.Background,
            (_, _) =>
            {
                _ruleSearchDebounce?.Stop();
                RefreshAllFilters();
            }, _dispatcher);
        _ruleSearchDebounce.Start();
    }

    partial void OnPortSearchTextChanged(string value)
    {
        // Port search has its own timer, so typing here does not cancel a refresh still pending
        // from the rule or IP box, even though all three call RefreshAllFilters.
        _portSearchDebounce?.Stop();
        _portSearchDebounce = new DispatcherTimer(TimeSpan.FromMilliseconds(250), DispatcherPriority.Background,
            (_, _) =>
            {
                _portSearchDebounce?.Stop();
                RefreshAllFilters();
            }, _dispatcher);
        _portSearchDebounce.Start();
    }

    partial void OnIpSearchTextChanged(string value)
    {
        // IP search uses the same pattern with a separate timer, ending in the same
        // RefreshAllFilters call.
        _ipSearchDebounce?.Stop();
        _ipSearchDebounce = new DispatcherTimer(TimeSpan.FromMilliseconds(250), DispatcherPriority.Background,
            (_, _) =>
            {
                _ipSearchDebounce?.Stop();
                RefreshAllFilters();
            }, _dispatcher);
        _ipSearchDebounce.Start();
    }

    // ── Checkbox exit cleanup ──
    partial void OnShowCheckboxesChanged(bool value)
    {
        // Turning checkbox mode off unchecks every rule in AllRules, so no checked state is left
        // on rules once the checkboxes are hidden.
        if (!value)
        {
            foreach (var r in AllRules) r.IsChecked = false;
        }
    }

    // ── Log text processing on selection changes ──
    partial void OnSelectedRuleChanged(RuleDisplayItem? value)
    {
        // Setting SelectedApp and SelectedGroup to null below fires their hooks. With the flag set
        // they return at once instead of resetting sort indexes or clearing this selection.
        if (_suppressSync) return;
        _suppressSync = true;

        SelectedApp = null;
        SelectedGroup = null;

        if (value is null)
        {
            // Deselecting a rule restores the neutral ordering through ResetAllSortIndex and
            // clears the flag before returning.
            ResetAllSortIndex();
            _suppressSync = false;
            return;
        }

        // Sync app tree: related = 0, others = 1.
        // If ApplicationPath is Any, nothing matches.
        foreach (var app in AllApps)
            app.SortIndex = value.ApplicationPath != "Any"
                && string.Equals(app.FullPath, value.ApplicationPath, StringComparison.OrdinalIgnoreCase) ? 0 : 1;

        // Sync group tree: groups belonging to this rule = 0, others = 1.
        // Empty grouping sets everything to 1 (no match).
        foreach (var group in AllGroups)
            group.SortIndex = !string.IsNullOrEmpty(value.Grouping) && value.Grouping != "Any"
                && string.Equals(group.GroupName, value.Grouping, StringComparison.OrdinalIgnoreCase) ? 0 : 1;

        // Sync rule tree: all rules = 0.
        foreach (var r in AllRules)
            r.SortIndex = 0;

        LogRuleProperties(value);
        // The rule handler passes "RuleDetails" and "RuleLogDetails". The app and group handlers
        // each pass a different pair.
        DetailsFlyoutChanged?.Invoke(new[] { "RuleDetails", "RuleLogDetails" });
        _suppressSync = false;
    }

    partial void OnSelectedAppChanged(AppDisplayItem? value)
    {
        if (_suppressSync) return;
        _suppressSync = true;

        SelectedRule = null;
        SelectedGroup = null;

        if (value is null)
        {
            IsSelectedAppMarked = false;
            ResetAllSortIndex();
            _suppressSync = false;
            return;
        }

        // True only when the app's Severity equals Marked. It is reset to false when the selection
        // is cleared.
        IsSelectedAppMarked = value.Severity == ControlRulesRiskRegistry.Severity.Marked;

        // Rules related to this app = 0, others = 1.
        foreach (var r in AllRules)
            r.SortIndex = !string.Equals(r.ApplicationPath, value.FullPath, StringComparison.OrdinalIgnoreCase) ? 1 : 0;

        // Sync group tree: groups containing this app's rules = 0, others = 1.
        var relatedGroups = AllRules
            .Where(r => r.SortIndex == 0)
            .Select(r => r.Grouping)
            .Where(g => !string.IsNullOrEmpty(g) && g != "Any")
            .ToHashSet(StringComparer.OrdinalIgnoreCase);
        // relatedGroups is built from rules given SortIndex 0 by the loop above, so that loop must
        // run first. Empty and "Any" groupings are excluded, and names are compared ignoring case.
        foreach (var g in AllGroups)
            g.SortIndex = !relatedGroups.Contains(g.GroupName) ? 1 : 0;

        // Sync app tree: all apps = 0, no other element selected.
        foreach (var app in AllApps)
            app.SortIndex = 0;

        // After the rule loop, SortIndex 0 marks exactly the rules whose ApplicationPath equals
        // this app's FullPath ignoring case.
        var relatedRules = AllRules.Where(r => r.SortIndex == 0).ToList();

        // With exactly one related rule, the full rule properties are logged. With 0 or 2+ rules,
        // a summary block is built instead.
        if (relatedRules.Count == 1)
        {
            LogRuleProperties(relatedRules[0]);
        }
        else // There are 0 or 2+ related rules
        {
            var blocks = new List<(string ColorName, string Line)>();
            blocks.Add(("DefaultText", "\u2192 " + value.FullPath));

            // Example: three related rules, two Allow and one Block, give "  3 rule(s) — 2 allow,
            // 1 block". Actions other than Allow or Block count only in the total.
            blocks.Add(("DefaultText", $"  {relatedRules.Count} rule(s) — {relatedRules.Count(r => r.Action == "Allow")} allow, {relatedRules.Count(r => r.Action == "Block")} block"));

            // A rule with a null RuleName is listed as "(Any)".
            foreach (var rule in relatedRules)
                blocks.Add(("DefaultText", rule.RuleName ?? "(Any)"));

            // With no related rules, the block is the arrow line, "  0 rule(s) — 0 allow, 0
            // block", "(Any)" and the no-rules marker.
            if (relatedRules.Count == 0)
            {
                blocks.Add(("DefaultText", "(Any)"));
                blocks.Add(("DefaultText", "->No rules selected<-"));
            }

            // The hash line is added only when FileHash is not null.
            if (value.FileHash != null)
                blocks.Add(("DefaultText", $"→ Hash: {value.FileHash}"));

            AddLogBlock(blocks);
            LogCleared?.Invoke(0);
        }

        DetailsFlyoutChanged?.Invoke(new[] { "AppDetails", "RuleLogDetails" });
        _suppressSync = false;
    }

    partial void OnSelectedGroupChanged(GroupDisplayItem? value)
    {
        if (_suppressSync) return;
        _suppressSync = true;

        SelectedRule = null;
        SelectedApp = null;

        if (value is null)
        {
            ResetAllSortIndex();
            _suppressSync = false;
            return;
        }

        // Rules in this group = 0, others = 1.
        foreach (var r in AllRules)
            r.SortIndex = !string.Equals(r.Grouping, value.GroupName, StringComparison.OrdinalIgnoreCase) ? 1 : 0;

        // Sync app tree: apps having rules in this group = 0, others = 1.
        var relatedApps = AllRules
            .Where(r => r.SortIndex == 0)
            .Select(r => r.ApplicationPath)
            .Where(p => p != "Any")
            .ToHashSet(StringComparer.OrdinalIgnoreCase);
        // relatedApps comes from the rules just marked as in this group, excluding "Any" paths. A
        // group whose rules all have path "Any" therefore gives every app SortIndex 1.
        foreach (var a in AllApps)
            a.SortIndex = !relatedApps.Contains(a.FullPath) ? 1 : 0;

        // Sync group tree: all groups = 0, no other element selected.
        foreach (var g in AllGroups)
            g.SortIndex = 0;

        // The group log is a single arrow line with the group name, with no per-rule listing.
        var log = new List<(string ColorName, string Line)>();
        log.Add(("DefaultText", "\u2192 " + value.GroupName));
        AddLogBlock(log);
        LogCleared?.Invoke(0);

        // Passes "AppDetails" and "RuleDetails", a different pair from the rule and app handlers.
        DetailsFlyoutChanged?.Invoke(new[] { "AppDetails", "RuleDetails" });
        _suppressSync = false;
    }

    // ── Debounce log search text changes ──
    partial void OnLogSearchTextChanged(string value)
    {
        // The log search uses a shorter 200 ms debounce. It refreshes _logViewSource's view
        // instead of the rule filters, and the null-conditional skips the refresh when View is
        // null.
        _searchDebounce?.Stop();
        _searchDebounce = new DispatcherTimer(TimeSpan.FromMilliseconds(200), DispatcherPriority.Background,
            (_, _) =>
            {
                _searchDebounce?.Stop();
                _logViewSource.View?.Refresh();
            }, _dispatcher);
        _searchDebounce.Start();
    }
}
