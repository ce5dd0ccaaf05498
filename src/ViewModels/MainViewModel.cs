/*
 * Connects the main window to the app logger and to the update indicators. The constructor
 * subscribes to AppLogger.OnLog. Each entry is added at the top of LogEntries on the UI
 * dispatcher, and the list is trimmed to its newest 5000. A CollectionViewSource over that same
 * collection filters entries by SearchText and is refreshed whenever the text changes. Update
 * flags and progress fields are observable properties that callers set, and the notify attributes
 * raise changes for the read-only properties derived from them. Dispose detaches from the logger's
 * event so it no longer references this instance.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using FirewallToolkit.Common;
using FirewallToolkit.Models;
using System;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using FirewallToolkit.Services.Updates;
using FirewallToolkit.Resources;

namespace FirewallToolkit.ViewModels;

/// <summary>
/// Main window: the shared log with its search filter, and the update state and progress.
/// </summary>
public partial class MainViewModel : ObservableObject, IDisposable
{   
    private readonly ObservableCollection<LogEntry> _logEntries = [];
    public ObservableCollection<LogEntry> LogEntries => _logEntries;

    /// <summary>
    /// Collection view over the log with the current filter applied.
    /// </summary>
    public System.ComponentModel.ICollectionView LogEntriesView => _viewSource.View;
    /// <summary>
    /// The constructor sets Source and Filter, and LogEntriesView exposes the resulting View.
    /// </summary>
    private readonly System.Windows.Data.CollectionViewSource _viewSource = new();

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsAnyProgressVisible))]
    [NotifyPropertyChangedFor(nameof(IsIndeterminateProgress))]
    private bool _isProgressVisible;
    
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsUpdateAvailable))]
    [NotifyPropertyChangedFor(nameof(UpdateTooltip))]
    private bool _isAppUpdateAvailable;
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(UpdateTooltip))]
    private string _availableAppVersion = string.Empty;
    public ManifestAppInfo? AvailableAppInfo { get; set; }

    public string? PendingRemoteGeoDate { get; set; } = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsUpdateAvailable))]
    [NotifyPropertyChangedFor(nameof(UpdateTooltip))]
    private bool _isGeoUpdateAvailable;

    /// <summary>
    /// This property has no setter, so its change notifications come only from the attributes on
    /// the two flags it combines.
    /// </summary>
    public bool IsUpdateAvailable => IsAppUpdateAvailable || IsGeoUpdateAvailable;
    /// <summary>
    /// The first matching case wins. Both flags give the combined format with the version, app
    /// alone gives the app format, geo alone gives the fixed geo text, and neither gives an empty
    /// string.
    /// </summary>
    public string UpdateTooltip
    {
        get
        {
            if (IsAppUpdateAvailable && IsGeoUpdateAvailable)
                return string.Format(Strings.Toolbar_Update_Tooltip_Both, AvailableAppVersion);
            if (IsAppUpdateAvailable)
                return string.Format(Strings.Toolbar_Update_Tooltip_App, AvailableAppVersion);
            if (IsGeoUpdateAvailable)
                return Strings.Toolbar_Update_Tooltip_Geo;
            return string.Empty;
        }
    }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsAnyProgressVisible))]
    [NotifyPropertyChangedFor(nameof(IsIndeterminateProgress))]
    private bool _isUpdateRunning;

    /// <summary>
    /// True if any progress indicator (download overlay or indeterminate spinner) is visible.
    /// </summary>
    public bool IsAnyProgressVisible => IsProgressVisible || IsUpdateRunning;

    /// <summary>
    /// True if the progress bar should be indeterminate (waiting spinner).
    /// </summary>
    public bool IsIndeterminateProgress => IsProgressVisible && !IsUpdateRunning;

    [ObservableProperty]
    private double _updateProgress;

    [ObservableProperty]
    private string _updateStatus = string.Empty;

    [ObservableProperty]
    private string _updateSpeed = string.Empty;

    [ObservableProperty]
    private string _updateSizeText = string.Empty;

    [ObservableProperty]
    private bool _canCancelUpdate;


    [ObservableProperty]
    private bool _isDeduplicationEnabled;

    [ObservableProperty]
    private bool _isFilterVisible;

    /// <summary>
    /// The new value goes to the logger and its deduplication state is reset before announcing the
    /// switch, so the announcement itself passes through the new setting and appears in the list.
    /// </summary>
    partial void OnIsDeduplicationEnabledChanged(bool value)
    {
        AppLogger.DeduplicationEnabled = value;
        AppLogger.ResetDeduplication();
        AppLogger.Info(value ? Strings.MainWindow_Dedup_On : Strings.MainWindow_Dedup_Off);
    }

    [ObservableProperty]
    private string _searchText = string.Empty;

    /// <summary>
    /// Refresh runs ViewSource_Filter again for every entry. The null check covers a view that has
    /// not been created yet.
    /// </summary>
    partial void OnSearchTextChanged(string value)
    {
        _viewSource.View?.Refresh();
    }

    [ObservableProperty]
    private string _statusText = Strings.Common_Ready;

    private readonly Dispatcher _dispatcher;

    public MainViewModel()
    {
        // This captures the dispatcher of the running application, so the view model has to be
        // constructed while Application.Current is set.
        _dispatcher = System.Windows.Application.Current.Dispatcher;
        _viewSource.Source = LogEntries;
        _viewSource.Filter += ViewSource_Filter;
        AppLogger.OnLog += OnLogEntry;
        AppLogger.Info(Strings.App_Started);
    }

    private void OnLogEntry(LogEntry entry)
    {
        // On the UI thread the entry is inserted synchronously. From any other thread, BeginInvoke
        // queues the insert without waiting. Index 0 keeps the newest entry first.
        if (_dispatcher.CheckAccess())
        {
            LogEntries.Insert(0, entry);
            TrimLog();
        }
        else
        {
            _dispatcher.BeginInvoke(() =>
            {
                LogEntries.Insert(0, entry);
                TrimLog();
            });
        }
    }

    private void TrimLog()
    {
        const int maxEntries = 5000;
        int removed = 0;
        // Because inserts go to index 0, removing from the end drops the oldest entries. For
        // example, 5003 entries lose their last 3 and leave 5000.
        while (LogEntries.Count > maxEntries)
        {
            LogEntries.RemoveAt(LogEntries.Count - 1);
            removed++;
        }
        if (removed > 0)
            AppLogger.Debug($"TrimLog: removed {removed} old entries, log now has {LogEntries.Count}");
    }

    [RelayCommand]
    private void ToggleDeduplication()
    {
        IsDeduplicationEnabled = !IsDeduplicationEnabled;
    }

    [RelayCommand]
    private void ExportLog()
    {
        // ExportMessage is used when it is non-null, otherwise Message. Lines come out in list
        // order, newest first.
        var lines = LogEntries.Select(e =>
            $"[{e.Time:yyyy-MM-dd HH:mm:ss}] {e.ExportMessage ?? e.Message}");
        // The timestamp down to the second gives each export its own file name in the temp folder.
        var tempFile = Path.Combine(Path.GetTempPath(),
            $"NetGeoAudit_{DateTime.Now:yyyyMMdd_HHmmss}.txt");
        File.WriteAllLines(tempFile, lines);
        AppLogger.Info(string.Format(Strings.MainWindow_ExportLog, LogEntries.Count, tempFile));
        // Shell execution opens the resource-named program with the exported file as its argument.
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
        {
            FileName = Strings.Common_NotepadFile,
            Arguments = tempFile,
            UseShellExecute = true
        });
    }

    [RelayCommand]
    private void ToggleFilter()
    {
        IsFilterVisible = !IsFilterVisible;
    }

    private void ViewSource_Filter(object sender, System.Windows.Data.FilterEventArgs e)
    {
        // Items that are not LogEntry objects are hidden.
        if (e.Item is not LogEntry entry)
        {
            e.Accepted = false;
            return;
        }
        // The trimmed search text is matched case-insensitively as a substring of Message only.
        // Blank or whitespace-only text accepts every entry.
        var search = SearchText?.Trim() ?? string.Empty;
        if (!string.IsNullOrEmpty(search)
            && !entry.Message.Contains(search, StringComparison.OrdinalIgnoreCase))
        {
            e.Accepted = false;
            return;
        }
        e.Accepted = true;
    }

    [RelayCommand]
    private void ClearLog()
    {
        LogEntries.Clear();
        // The logger's deduplication state is reset together with the visible list.
        AppLogger.ResetDeduplication();
    }

    public void ShowProgress(string status)
    {
        // While IsUpdateRunning is false, this makes IsIndeterminateProgress true, so the spinner
        // shows instead of the download progress.
        IsProgressVisible = true;
        StatusText = status;
    }

    public void HideProgress()
    {
        IsProgressVisible = false;
        // This restores the default ready text that StatusText starts with.
        StatusText = Strings.Common_Ready;
    }

    public void Dispose()
    {
        AppLogger.OnLog -= OnLogEntry;
    }
}
