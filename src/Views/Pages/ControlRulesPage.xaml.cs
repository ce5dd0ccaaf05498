/*
 * Keeps at most one ControlRulesWindow open across all instances of this page. It opens the window
 * when the page loads or its button is clicked, and brings an already open window to the front
 * instead.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using FirewallToolkit.Common;
using FirewallToolkit.ViewModels;

namespace FirewallToolkit.Views.Pages;

public partial class ControlRulesPage : Page
{
    /// <summary>
    /// Static, so every instance of the page shares it; null means no window is open.
    /// </summary>
    private static ControlRulesWindow? _window;

    public ControlRulesPage()
    {
        InitializeComponent();
        Loaded += OnLoaded;
    }

    private void OnLoaded(object sender, RoutedEventArgs e) => OpenOrActivate();

    private void OpenWindow_Click(object sender, RoutedEventArgs e) => OpenOrActivate();

    // ==========================================
    // REACTIVATING THE OPEN WINDOW
    // ==========================================
    internal static void OpenOrActivate()
    {
        if (_window != null)
        {
            _window.Activate();
            return;
        }

        var vm = App.Services.GetRequiredService<ControlRulesViewModel>();
        _window = new ControlRulesWindow { DataContext = vm };
        // Clearing the field when the window closes makes the next call build a new window rather
        // than activate a closed one.
        _window.Closed += (_, _) => _window = null;
        
        WindowPositioner.PositionAndShow(_window, WindowSide.Left);
    }

    internal static void CloseIfOpen()
    {
        if (_window != null)
        {
            _window.Close();
            _window = null;
        }
    }
}
