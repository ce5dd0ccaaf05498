/*
 * Shows the current theme and debug-logging state from App.Config when the page loads. Changes to
 * either setting apply immediately and are saved. Each handler returns early until the page is
 * loaded, so the values set in OnLoaded don't trigger a re-apply and re-save. Expanding one card
 * collapses every other listed card, leaving one section open.
 */
using Wpf.Ui.Appearance;
using System.Windows;
using System.Windows.Controls;


namespace FirewallToolkit.Views.Pages;

public partial class SettingsPage
{
    public SettingsPage()
    {
        InitializeComponent();
        Loaded += OnLoaded;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        var currentTheme = ApplicationThemeManager.GetAppTheme();
        // Light selects index 1; every other theme selects index 0.
        ThemeComboBox.SelectedIndex = currentTheme == ApplicationTheme.Light ? 1 : 0;
        DebugLoggingToggle.IsChecked = App.Config.DebugLogging;
    }

    private void ThemeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (!IsLoaded) return;
        if (ThemeComboBox.SelectedItem is ComboBoxItem item && item.Tag is string tag)
        {
            // Only the ThemeLight tag gives Light; any other tag falls back to Dark.
            ApplicationThemeManager.Apply(
                tag == FirewallToolkit.Common.Constants.ThemeLight ? ApplicationTheme.Light : ApplicationTheme.Dark,
                Wpf.Ui.Controls.WindowBackdropType.Mica,
                updateAccent: true
            );

            App.Config.Theme = tag;
            App.Config.Save();
        }
    }

    private void DebugLoggingToggle_Changed(object sender, RoutedEventArgs e)
    {
        if (!IsLoaded) return;

        bool enabled = DebugLoggingToggle.IsChecked == true;

        // The runtime flag and the saved config are updated together, so the choice takes effect
        // now and persists after a restart.
        FirewallToolkit.Common.AppLogger.IsDebugEnabled = enabled;
        App.Config.DebugLogging = enabled;
        App.Config.Save();
        FirewallToolkit.Common.AppLogger.Info(enabled ? FirewallToolkit.Resources.Strings.Settings_DebugLog_On : FirewallToolkit.Resources.Strings.Settings_DebugLog_Off);
    }

    private void Expander_Expanded(object sender, RoutedEventArgs e)
    {
        if (!IsLoaded) return;

        if (sender is not Wpf.Ui.Controls.CardExpander clicked)
            return;

        // Every expander on the page
        var all = new[]
        {
            NormalizerExpander,
            BuilderExpander,
            ControlRulesExpander,
            UtilitiesExpander,
            GeoAuditExpander,
            IpInfoExpander,
            ConnectionsExpander,
            SessionLogExpander,

        };

        foreach (var expander in all)
        {
            // ReferenceEquals skips the card that was just expanded so it stays open.
            if (!ReferenceEquals(expander, clicked))
                expander.IsExpanded = false;
        }
    }
}
