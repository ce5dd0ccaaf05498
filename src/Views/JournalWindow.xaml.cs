using System;

namespace FirewallToolkit.Views;

/// <summary>
/// Shows the action journal of the Control Rules view model it is given as DataContext.
/// </summary>
public partial class JournalWindow : Wpf.Ui.Controls.FluentWindow
{
    /// <summary>
    /// Raised when the window has closed.
    /// </summary>
    public event Action? JournalClosed;

    public JournalWindow()
    {
        InitializeComponent();
    }

    protected override void OnClosed(EventArgs e)
    {
        base.OnClosed(e);
        JournalClosed?.Invoke();
    }
}
