using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using FirewallToolkit.Services;
using FirewallToolkit.Services.GeoAudit;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Threading;

namespace FirewallToolkit.ViewModels;

/// <summary>
/// One verdict line with the brush for the colour name the aggregator passed with it.
/// </summary>
public sealed record GeoAuditVerdictLine(string Text, Brush Brush);

/// <summary>
/// Runs the geo audit off the UI thread and collects its rows and verdict lines.
/// </summary>
public partial class GeoAuditViewModel : ObservableObject
{
    private static readonly Dictionary<string, Brush> VerdictBrushes = new()
    {
        ["Data"] = Brushes.SlateGray,
        ["DayBlue"] = Brushes.DodgerBlue,
        ["Blue"] = Brushes.RoyalBlue,
        ["Gray"] = Brushes.Gray,
        ["Magenta"] = Brushes.Magenta,
        ["BrightGreen"] = Brushes.MediumSeaGreen,
    };

    private readonly GeoIpService _geoIpService;
    private readonly Dispatcher _dispatcher;

    public ObservableCollection<GeoAuditRow> Rows { get; } = [];
    public ObservableCollection<GeoAuditVerdictLine> VerdictLines { get; } = [];

    public GeoAuditViewModel(GeoIpService geoIpService)
    {
        _geoIpService = geoIpService;
        _dispatcher = System.Windows.Application.Current.Dispatcher;
    }

    /// <summary>
    /// The engine reports from the worker thread; rows and lines are queued to the dispatcher in
    /// the order they come.
    /// </summary>
    [RelayCommand]
    private async Task RunAsync()
    {
        Rows.Clear();
        VerdictLines.Clear();
        var engine = new GeoAuditEngine(
            row => _dispatcher.BeginInvoke(() => Rows.Add(row)),
            (text, color) => _dispatcher.BeginInvoke(() => VerdictLines.Add(
                new GeoAuditVerdictLine(text, VerdictBrushes.GetValueOrDefault(color, Brushes.Gray)))),
            _geoIpService);
        await Task.Run(engine.Run);
    }
}
