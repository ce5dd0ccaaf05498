/*
 * Carries one rule as a display row, with formatted text columns next to Raw* values kept in
 * unformatted form. Most members are init-only and cannot change after construction. Only
 * SortIndex and IsChecked are generated observable properties, so they are the only values whose
 * changes reach bound views on their own.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using FirewallToolkit.Resources;

namespace FirewallToolkit.ViewModels;

public partial class RuleDisplayItem : ObservableObject {
	public int RowId { get; init; }
	public int Severity { get; init; }
	public string SeverityIcon { get; init; } = Strings.UI_Bullet;
	public string Action { get; init; } = Strings.Common_HyphenPlaceholder;
	public string RuleName { get; init; } = Strings.Common_HyphenPlaceholder;
	public string Protocol { get; init; } = Strings.Common_HyphenPlaceholder;
	public string LocalPort { get; init; } = Strings.Common_HyphenPlaceholder;
	public string Profile { get; init; } = Strings.Common_HyphenPlaceholder;
	public string RemoteAddress { get; init; } = Strings.Common_HyphenPlaceholder;
	public string ApplicationPath { get; init; } = Strings.Common_HyphenPlaceholder;
	public string Grouping { get; init; } = Strings.Common_HyphenPlaceholder;
	/// <summary>
	/// OriginalIndex is fixed at creation, while the observable SortIndex can be reassigned, so the
	/// row keeps its first position after any re-sort.
	/// </summary>
	public int OriginalIndex { get; init; }
	public string TooltipText { get; init; } = Strings.Common_HyphenPlaceholder;
	/// <summary>
	/// A row counts as enabled unless the initializer sets this to false.
	/// </summary>
	public bool IsEnabled { get; init; } = true;
	/// <summary>
	/// InternalId and FileHash can be assigned after construction but raise no change notification,
	/// so a view already bound to them will not refresh.
	/// </summary>
	public string? InternalId { get; set; }
	public string? FileHash { get; set; }
	[ObservableProperty] private int _sortIndex;
	/// <summary>
	/// Changing IsChecked from code raises PropertyChanged, so any control bound to it stays in
	/// step.
	/// </summary>
	[ObservableProperty] private bool _isChecked;
	public string? LocalAppPackageId { get; init; }
	public string? ServiceName { get; init; }
	public string? PFN { get; init; }
	public int RawProfiles { get; init; }
	public int RawAction { get; init; }
	public int RawProtocol { get; init; }
	public string RawLocalPorts { get; init; } = Strings.Common_HyphenPlaceholder;
	public string RawRemotePorts { get; init; } = Strings.Common_HyphenPlaceholder;
	public string RawRemoteAddresses { get; init; } = Strings.Common_HyphenPlaceholder;
	public string RawLocalAddresses { get; init; } = Strings.Common_HyphenPlaceholder;
	public string ActionDate { get; init; } = Strings.Common_HyphenPlaceholder;
}
