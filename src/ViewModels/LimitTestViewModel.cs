using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using FirewallToolkit.Common;
using FirewallToolkit.Resources;
using FirewallToolkit.Services;

namespace FirewallToolkit.ViewModels;

/// <summary>
/// Limit Test page: runs FirewallLimitTest, whose steps reach the main log through AppLogger.
/// </summary>
public partial class LimitTestViewModel : ObservableObject
{
    [ObservableProperty]
    private bool _isRunning;

    [ObservableProperty]
    private bool _success;

    [ObservableProperty]
    private int _maxRanges;

    [ObservableProperty]
    private int _steps;

    [ObservableProperty]
    private long _elapsedMs;

    [ObservableProperty]
    private string _message = string.Empty;

    /// <summary>
    /// The test creates a firewall rule, so it refuses in limited mode. The command stays disabled
    /// while a run is in progress (AsyncRelayCommand).
    /// </summary>
    [RelayCommand]
    private async Task RunAsync()
    {
        if (TrialState.IsLimited)
        {
            AppLogger.Warn(Strings.Trial_ActionRefused);
            Message = Strings.Trial_ActionRefused;
            return;
        }

        IsRunning = true;
        Message = string.Empty;
        try
        {
            var r = await Task.Run(FirewallLimitTest.Run);
            (Success, MaxRanges, Steps, ElapsedMs, Message) = (r.Success, r.MaxRanges, r.Steps, r.ElapsedMs, r.Message);
        }
        finally
        {
            IsRunning = false;
        }
    }
}
