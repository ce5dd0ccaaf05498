/*
 * Hosts the application's pages as tabs and drives the update paths at startup. The constructor
 * resolves each page and its view model from the service provider and wraps each page in a Frame
 * inside a TabItem. On the first Loaded event the window takes one of two paths. If SetUpdateArgs
 * supplied both folders, it copies the new files and restarts from them. Otherwise it checks for
 * stale geo data and a newer app version and flags them on MainViewModel. Update_Click then
 * installs whatever was flagged, geo data before the app, and shares one token source with
 * CancelUpdate_Click.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using FirewallToolkit.Common;
using FirewallToolkit.Resources;
using FirewallToolkit.Services;
using FirewallToolkit.Services.Updates;
using FirewallToolkit.ViewModels;
using FirewallToolkit.Views.Pages;
using Wpf.Ui.Controls;

namespace FirewallToolkit.Views;

public partial class MainWindow : FluentWindow
{
    /// <summary>
    /// Set by App before the window exists: the folders of an update-replace start.
    /// </summary>
    private static string? _updateSource;
    /// <summary>
    /// Static because App sets it before the window exists. The replace start happens only when
    /// both this and _updateSource are non-null.
    /// </summary>
    private static string? _updateTarget;

    /// <summary>
    /// Passed to GeoUpdateService.IsLocalStale. The remote geo check runs only when that call
    /// returns true.
    /// </summary>
    private const int GeoStaleDays = 7;

    private readonly MainViewModel _vm;
    private readonly GeoIpService _geoIp;
    private LogWindow? _logWindow;
    /// <summary>
    /// Non-null only while Update_Click runs. CancelUpdate_Click cancels through it.
    /// </summary>
    private CancellationTokenSource? _updateCts;

    public static void SetUpdateArgs(string? source, string? target)
    {
        _updateSource = source;
        _updateTarget = target;
    }

    public MainWindow(MainViewModel vm, IServiceProvider services)
    {
        InitializeComponent();
        _vm = vm;
        _geoIp = services.GetRequiredService<GeoIpService>();
        DataContext = vm;
        Loaded += OnLoaded;

        // The order of these calls is the tab order. Settings and Registration pass no view model,
        // so AddPage leaves their DataContext as the page sets it.
        AddPage("Utilities", services.GetRequiredService<UtilitiesPage>(), services.GetRequiredService<UtilitiesViewModel>());
        AddPage("Normalizer", services.GetRequiredService<NormalizerPage>(), services.GetRequiredService<NormalizerViewModel>());
        AddPage("Firewall Builder", services.GetRequiredService<FirewallBuilderPage>(), services.GetRequiredService<FirewallBuilderViewModel>());
        AddPage("Control Rules", services.GetRequiredService<ControlRulesPage>(), services.GetRequiredService<ControlRulesViewModel>());
        AddPage("Geo Audit", services.GetRequiredService<GeoAuditPage>(), services.GetRequiredService<GeoAuditViewModel>());
        AddPage("Limit Test", services.GetRequiredService<LimitTestPage>(), services.GetRequiredService<LimitTestViewModel>());
        AddPage("Settings", services.GetRequiredService<SettingsPage>(), null);
        AddPage("Registration", new RegistrationPage(), null);
    }

    private void AddPage(string header, FrameworkElement page, object? viewModel)
    {
        if (viewModel != null)
            page.DataContext = viewModel;
        // Each page is hosted in its own Frame with the navigation bar hidden, so no back or
        // forward controls appear.
        var frame = new Frame { NavigationUIVisibility = System.Windows.Navigation.NavigationUIVisibility.Hidden };
        frame.Navigate(page);
        PagesTab.Items.Add(new TabItem { Header = header, Content = frame });
    }

    private async void OnLoaded(object sender, RoutedEventArgs e)
    {
        // Unsubscribes at once, so the startup work runs only on the first Loaded event.
        Loaded -= OnLoaded;
        if (_updateSource != null && _updateTarget != null)
        {
            ReplaceAndRestart(_updateSource, _updateTarget);
            // The update check is skipped because this instance closes after the replace.
            return;
        }
        await CheckUpdatesAsync();
    }

    /// <summary>
    /// Update-replace start: copies the new files over the install folder, starts the program
    /// from there and closes this instance.
    /// </summary>
    private void ReplaceAndRestart(string source, string target)
    {
        try
        {
            // Copies the source tree recursively and keeps relative paths: source\x\a.dll goes to
            // target\x\a.dll, and existing files are overwritten.
            foreach (var file in Directory.EnumerateFiles(source, "*", SearchOption.AllDirectories))
            {
                var dest = Path.Combine(target, Path.GetRelativePath(source, file));
                // Creates missing subfolders under the target before each copy.
                Directory.CreateDirectory(Path.GetDirectoryName(dest)!);
                File.Copy(file, dest, overwrite: true);
            }
            // Starts the executable in the target folder that has this process's file name, with
            // the target as working directory.
            Process.Start(new ProcessStartInfo
            {
                FileName = Path.Combine(target, Path.GetFileName(Environment.ProcessPath!)),
                WorkingDirectory = target,
                UseShellExecute = false
            });
        }
        catch (Exception ex)
        {
            // On any copy or start failure the error is logged and Close is skipped, so this
            // instance stays open.
            AppLogger.Error("[update] Could not replace the program files: " + ex.Message, ex);
            return;
        }
        // Reached only after the new process has started. OnClosed then shuts down the
        // application.
        Close();
    }

    private async Task CheckUpdatesAsync()
    {
        // The finally block below hides the progress even when a check throws.
        _vm.ShowProgress(Strings.Update_Checking);
        try
        {
            if (GeoUpdateService.IsLocalStale(GeoStaleDays))
            {
                var geo = await GeoUpdateService.CheckAsync();
                if (geo.Status == GeoCheckStatus.UpdateAvailable)
                {
                    // The remote date is kept so Update_Click can download exactly that geo
                    // release.
                    _vm.PendingRemoteGeoDate = geo.RemoteDate;
                    _vm.IsGeoUpdateAvailable = true;
                }
            }

            var app = await ManifestService.GetRemoteAppInfoAsync();
            var current = typeof(MainWindow).Assembly.GetName().Version;
            // Version compares numerically, so an offered 1.2.10 beats a current 1.2.9, unlike a
            // string compare. An unparsable or missing version offers no update.
            if (app != null && Version.TryParse(app.Version, out var offered) && current != null && offered > current)
            {
                _vm.AvailableAppInfo = app;
                _vm.AvailableAppVersion = app.Version;
                _vm.IsAppUpdateAvailable = true;
            }
        }
        finally
        {
            _vm.HideProgress();
        }
    }

    private async void Update_Click(object sender, RoutedEventArgs e)
    {
        // Blocks a second click while an update runs.
        if (_vm.IsUpdateRunning) return;
        _updateCts = new CancellationTokenSource();
        _vm.IsUpdateRunning = true;
        _vm.CanCancelUpdate = true;
        try
        {
            // Geo data is handled first and needs the remote date stored by CheckUpdatesAsync.
            if (_vm.IsGeoUpdateAvailable && !string.IsNullOrEmpty(_vm.PendingRemoteGeoDate))
            {
                var progress = new Progress<GeoDownloadProgress>(p => ShowProgress(p.Phase, p.FileProgress, p.Bytes, p.TotalBytes, p.SpeedBps));
                if (await GeoUpdateService.DownloadAsync(_vm.PendingRemoteGeoDate, progress, _updateCts.Token))
                {
                    // After a successful download the geo service reloads, so lookups use the new
                    // data at once.
                    _geoIp.Reload();
                    _vm.IsGeoUpdateAvailable = false;
                }
                else if (!_updateCts.IsCancellationRequested)
                    AppLogger.Warn(Strings.Update_GeoFailed);
            }

            // The app step is skipped when the user cancelled during the geo download.
            if (_vm.IsAppUpdateAvailable && _vm.AvailableAppInfo is { } app && !_updateCts.IsCancellationRequested)
            {
                // Without write access to the install folder, the app tries to restart elevated.
                // If that succeeds this instance shuts down, and either way this handler returns,
                // though finally still resets the flags.
                if (!AppUpdateService.CheckWriteAccess())
                {
                    if (AppUpdateService.TryElevate())
                        Application.Current.Shutdown();
                    return;
                }
                // An empty string is passed when the assembly has no version.
                var current = typeof(MainWindow).Assembly.GetName().Version?.ToString() ?? string.Empty;
                var progress = new Progress<AppUpdateProgress>(p => ShowProgress(p.Stage + " " + p.Detail, p.Percent, p.Bytes, p.TotalBytes, p.SpeedBps));
                // A successful update shuts down this instance.
                if (await AppUpdateService.RunUpdateAsync(app.Url, current, app.Version, progress, _updateCts.Token))
                    Application.Current.Shutdown();
                else if (!_updateCts.IsCancellationRequested)
                    AppLogger.Warn(Strings.Update_AppFailed);
            }
        }
        catch (Exception ex)
        {
            // Any exception is logged here so it does not escape the async void handler.
            AppLogger.Error("[update] " + ex.Message, ex);
        }
        finally
        {
            // Always resets the flags and disposes the token source, so the next click can start a
            // new update.
            _vm.IsUpdateRunning = false;
            _vm.CanCancelUpdate = false;
            _updateCts.Dispose();
            _updateCts = null;
        }
    }

    private void ShowProgress(string status, double percent, long bytes, long totalBytes, double speedBps)
    {
        _vm.UpdateStatus = status;
        _vm.UpdateProgress = percent;
        // Bytes are shown as MiB with one decimal: 5242880 of 20971520 gives "5.0 / 20.0 MB". A
        // total of zero or less shows the downloaded amount alone.
        _vm.UpdateSizeText = totalBytes > 0 ? $"{bytes / 1048576.0:F1} / {totalBytes / 1048576.0:F1} MB" : $"{bytes / 1048576.0:F1} MB";
        _vm.UpdateSpeed = $"{speedBps / 1048576.0:F1} MB/s";
    }

    /// <summary>
    /// Does nothing when no update is running.
    /// </summary>
    private void CancelUpdate_Click(object sender, RoutedEventArgs e) => _updateCts?.Cancel();

    private void DetachLog_Click(object sender, RoutedEventArgs e)
    {
        // Only one log window exists at a time. A second click brings it to the front.
        if (_logWindow != null)
        {
            _logWindow.Activate();
            return;
        }

        // The log window takes the main window's current height.
        _logWindow = new LogWindow { Title = "Log", Width = 600, Height = Height };
        _logWindow.LogItems.ItemsSource = _vm.LogEntriesView;
        _logWindow.Reattached += ReattachLog;
        // Hides the docked log and its splitter, and the Auto row height collapses the empty row.
        LogPanel.Visibility = Visibility.Collapsed;
        LogSplitter.Visibility = Visibility.Collapsed;
        LogRow.Height = GridLength.Auto;
        WindowPositioner.PositionAndShow(_logWindow, WindowSide.Right);
    }

    /// <summary>
    /// Raised by the log window while it closes, so it must not be closed again here.
    /// </summary>
    private void ReattachLog()
    {
        // Unsubscribes so the closed window no longer holds this handler.
        if (_logWindow != null)
            _logWindow.Reattached -= ReattachLog;
        _logWindow = null;
        LogPanel.Visibility = Visibility.Visible;
        LogSplitter.Visibility = Visibility.Visible;
        // The docked log always returns at 200 pixels, whatever height it had before detaching.
        LogRow.Height = new GridLength(200);
    }

    protected override void OnClosed(EventArgs e)
    {
        // Closes the other windows this window owns, then shuts down the whole application.
        ControlRulesPage.CloseIfOpen();
        _logWindow?.Close();
        base.OnClosed(e);
        Application.Current.Shutdown();
    }
}
