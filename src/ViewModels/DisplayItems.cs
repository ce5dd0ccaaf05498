/*
 * Holds the rows shown in the application and group lists. Init-only values are fixed when a row
 * is built. Each [ObservableProperty] field gets a generated public property that raises
 * PropertyChanged, so severity, icon, hash and sort position can change after the row is bound.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using FirewallToolkit.Resources;

namespace FirewallToolkit.ViewModels;

public partial class AppDisplayItem : ObservableObject {
    public string ExeName { get; init; } = Strings.Common_HyphenPlaceholder;
    public string FullPath { get; init; } = Strings.Common_HyphenPlaceholder;
    public string DisplayPath { get; init; } = Strings.Common_HyphenPlaceholder;
    /// <summary>
    /// Severity and SeverityIcon are set separately, so code that changes one must also update the
    /// other.
    /// </summary>
    [ObservableProperty] private int _severity;
    [ObservableProperty] private string _severityIcon = Strings.UI_Bullet;
    [ObservableProperty] private string? _fileHash;
    [ObservableProperty] private int _sortIndex;
    public string? VerificationStatus { get; init; }
    public string? Publisher { get; init; }
}

public partial class GroupDisplayItem : ObservableObject {
    public string GroupName { get; init; } = Strings.Common_HyphenPlaceholder;
    [ObservableProperty] private int _sortIndex;
}
