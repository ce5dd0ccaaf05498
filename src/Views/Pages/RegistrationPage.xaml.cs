/*
 * Lets the user activate a license for this machine, either online through
 * LicenseService.ActivateAsync or by pasting a token for LicenseService.InstallToken. The outcome
 * is shown as colored status text. The machine ID is displayed on construction and can be copied.
 * Success on either path reveals the restart button and hides the register button. Restarting
 * launches the current executable again and then shuts this instance down. Failures in copying,
 * restarting and opening links are swallowed silently.
 */
using System;
using System.Diagnostics;
using System.Windows;
using Wpf.Ui.Controls;
using FirewallToolkit.Resources;
using FirewallToolkit.Services;

namespace FirewallToolkit.Views.Pages;

public partial class RegistrationPage
{
    public RegistrationPage()
    {
        InitializeComponent();
        IdText.Text = LicenseService.MachineId();
    }

    private void CopyButton_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            Clipboard.SetText(LicenseService.MachineId());
            CopyText.Text = Strings.Reg_Copied;
        }
        catch { }
    }

    private async void RegisterButton_Click(object sender, RoutedEventArgs e)
    {
        // The button is disabled while the request runs so repeated clicks can't start overlapping
        // activations.
        RegisterButton.IsEnabled = false;
        RegisterProgress.Visibility = Visibility.Visible;
        // Clears any earlier result so a stale message isn't shown during the new attempt.
        HideStatus();
        try
        {
            switch (await LicenseService.ActivateAsync())
            {
                case LicenseService.ActivationStatus.Ok:
                    ShowStatus(Strings.Reg_Status_Activated, true);
                    RestartButton.Visibility = Visibility.Visible;
                    RegisterButton.Visibility = Visibility.Collapsed;
                    break;
                case LicenseService.ActivationStatus.NotFound:
                    ShowStatus(Strings.Reg_Status_NotFound, false);
                    break;
                case LicenseService.ActivationStatus.Blocked:
                    ShowStatus(Strings.Reg_Status_Blocked, false);
                    break;
                case LicenseService.ActivationStatus.InvalidToken:
                    ShowStatus(Strings.Reg_Status_InvalidKey, false);
                    break;
                // Any ActivationStatus value not matched above is reported as a network error.
                default:
                    ShowStatus(Strings.Reg_Status_NetworkError, false);
                    break;
            }
        }
        finally
        {
            // Runs even if ActivateAsync throws, so the progress indicator never stays visible and
            // the button never stays disabled.
            RegisterProgress.Visibility = Visibility.Collapsed;
            RegisterButton.IsEnabled = true;
        }
    }

    private void ApplyKeyButton_Click(object sender, RoutedEventArgs e)
    {
        // Whitespace is trimmed, so a blank or whitespace-only box does nothing.
        string? token = KeyInput.Text?.Trim();
        if (string.IsNullOrEmpty(token))
            return;

        if (LicenseService.InstallToken(token))
        {
            ShowStatus(Strings.Reg_Status_Activated, true);
            RestartButton.Visibility = Visibility.Visible;
            RegisterButton.Visibility = Visibility.Collapsed;
        }
        else
        {
            ShowStatus(Strings.Reg_Status_InvalidKey, false);
        }
    }

    private void RestartButton_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // If ProcessPath is null no new process is started, but the app still shuts down.
            if (Environment.ProcessPath != null)
                Process.Start(Environment.ProcessPath);

            Application.Current.Shutdown();
        }
        catch { }
    }

    private void SiteLink_Click(object sender, RoutedEventArgs e) => OpenUrl("https://toolkit.firewall.cx");
    private void DevSiteLink_Click(object sender, RoutedEventArgs e) => OpenUrl("https://firewall.cx");

    private static void OpenUrl(string url)
    {
        try
        {
            // UseShellExecute lets the shell open the URL with the default handler instead of
            // running it as an executable.
            Process.Start(new ProcessStartInfo { FileName = url, UseShellExecute = true });
        }
        catch { }
    }

    private void ShowStatus(string text, bool success)
    {
        StatusText.Text = text;
        StatusText.Foreground = (System.Windows.Media.Brush)FindResource(success ? "SystemFillColorSuccessBrush" : "SystemFillColorCriticalBrush");
        StatusText.Visibility = Visibility.Visible;
    }

    private void HideStatus() => StatusText.Visibility = Visibility.Collapsed;
}
