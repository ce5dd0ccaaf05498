/*
 * A window whose content is defined entirely in XAML.
 */
using System.Windows;

namespace FirewallToolkit.Views;

public partial class SplashWindow : Window
{
    public SplashWindow()
    {
        InitializeComponent();
    }
}
