/*
 * Code-behind page whose constructor only loads the XAML layout.
 */
using System.Windows.Controls;

namespace FirewallToolkit.Views.Pages;

public partial class LimitTestPage : Page
{
    public LimitTestPage()
    {
        InitializeComponent();
    }
}
