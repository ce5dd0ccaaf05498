using System;
using System.ComponentModel;
using System.Windows;

namespace FirewallToolkit.Views;

/// <summary>
/// The Control Rules log in its own window. Closing it hands the log back to the rules window.
/// </summary>
public partial class ControlRulesLogWindow : Wpf.Ui.Controls.FluentWindow
{
    public event Action? Reattached;

    /// <summary>
    /// True from the start of closing: Close may not be called again from then on.
    /// </summary>
    public bool IsClosing { get; private set; }

    public ControlRulesLogWindow()
    {
        InitializeComponent();
    }

    private void Reattach_Click(object sender, RoutedEventArgs e) => Close();

    protected override void OnClosing(CancelEventArgs e)
    {
        IsClosing = true;
        base.OnClosing(e);
    }

    protected override void OnClosed(EventArgs e)
    {
        base.OnClosed(e);
        Reattached?.Invoke();
    }
}
