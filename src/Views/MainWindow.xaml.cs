using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using FirewallToolkit.Common;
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
    private static string? _updateTarget;

    private readonly MainViewModel _vm;
    private LogWindow? _logWindow;

    public static void SetUpdateArgs(string? source, string? target)
    {
        _updateSource = source;
        _updateTarget = target;
    }

    public MainWindow(MainViewModel vm, IServiceProvider services)
    {
        InitializeComponent();
        _vm = vm;
        DataContext = vm;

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
        var frame = new Frame { NavigationUIVisibility = System.Windows.Navigation.NavigationUIVisibility.Hidden };
        frame.Navigate(page);
        PagesTab.Items.Add(new TabItem { Header = header, Content = frame });
    }

    private void DetachLog_Click(object sender, RoutedEventArgs e)
    {
        if (_logWindow != null)
        {
            _logWindow.Activate();
            return;
        }

        _logWindow = new LogWindow { Title = "Log", Width = 600, Height = Height };
        _logWindow.LogItems.ItemsSource = _vm.LogEntriesView;
        _logWindow.Reattached += ReattachLog;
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
        if (_logWindow != null)
            _logWindow.Reattached -= ReattachLog;
        _logWindow = null;
        LogPanel.Visibility = Visibility.Visible;
        LogSplitter.Visibility = Visibility.Visible;
        LogRow.Height = new GridLength(200);
    }

    protected override void OnClosed(EventArgs e)
    {
        ControlRulesPage.CloseIfOpen();
        _logWindow?.Close();
        base.OnClosed(e);
        Application.Current.Shutdown();
    }
}
