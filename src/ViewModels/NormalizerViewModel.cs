using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using FirewallToolkit.Common;
using FirewallToolkit.Resources;
using FirewallToolkit.Services;
using System.Collections.ObjectModel;

namespace FirewallToolkit.ViewModels;

/// <summary>
/// Normalizer page: picks an address list and turns it into merged range files.
/// </summary>
public partial class NormalizerViewModel : ObservableObject
{
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(RunCommand))]
    private string _inputPath = string.Empty;

    [ObservableProperty]
    private string _summary = string.Empty;

    public ObservableCollection<string> OutputFiles { get; } = [];

    [RelayCommand]
    private void Browse()
    {
        var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*" };
        if (dialog.ShowDialog() == true)
            InputPath = dialog.FileName;
    }

    private bool CanRun() => !string.IsNullOrWhiteSpace(InputPath);

    /// <summary>
    /// The command stays disabled while a run is in progress (AsyncRelayCommand), and the
    /// continuation after the await is back on the UI thread.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanRun))]
    private async Task RunAsync()
    {
        OutputFiles.Clear();
        Summary = string.Empty;
        try
        {
            var path = InputPath;
            var r = await Task.Run(() => NormalizerService.Normalize(path));
            Summary = string.Format(Strings.Normalizer_Summary, r.TotalLines, r.ParsedIPv4, r.ParsedIPv6, r.Skipped,
                r.InRangesV4, r.InRangesV6, r.OutRangesV4, r.OutRangesV6);
            AppLogger.Info(Summary);
            foreach (var file in r.OutputFiles)
            {
                OutputFiles.Add(file);
                AppLogger.Info(string.Format(Strings.Normalizer_FileWritten, file));
            }
        }
        catch (Exception ex)
        {
            Summary = string.Format(Strings.Normalizer_Error, ex.Message);
            AppLogger.Error(Summary, ex);
        }
    }
}
