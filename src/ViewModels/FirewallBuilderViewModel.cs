using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using FirewallToolkit.Common;
using FirewallToolkit.Models;
using FirewallToolkit.Resources;
using FirewallToolkit.Services;
using FirewallToolkit.Services.GeoAudit;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace FirewallToolkit.ViewModels;

/// <summary>
/// Firewall Builder: inbound block rules for one country's address ranges and for typed ranges.
/// </summary>
public partial class FirewallBuilderViewModel : ObservableObject
{
    public sealed record CountryItem(string Code, string Name);

    public sealed class IpRangeBox
    {
        public string Text { get; set; } = string.Empty;
    }

    private readonly RulesDatabase _db;
    private readonly ActionJournalService _journal;

    /// <summary>
    /// Countries whose zone file (e.g. de.zone, one CIDR block or range a line) is in CountriesDir.
    /// </summary>
    [ObservableProperty]
    private List<CountryItem> _countries = [];

    /// <summary>
    /// Setting it re-lists the countries even when the text is unchanged, so zone files unpacked
    /// since the last listing appear.
    /// </summary>
    public string CountryFilterText
    {
        get => _countryFilterText;
        set
        {
            SetProperty(ref _countryFilterText, value);
            Countries = ListCountries(AppPaths.CountriesDir, value);
        }
    }
    private string _countryFilterText = string.Empty;

    [ObservableProperty]
    private CountryItem? _selectedCountry;

    public ObservableCollection<IpRangeBox> IpBoxes { get; } = [new()];

    [ObservableProperty]
    private string _ruleName = "Firewall Builder block";

    /// <summary>
    /// Remote address ranges one rule may hold; the ranges are spread over more rules past it.
    /// </summary>
    [ObservableProperty]
    private int _maxRangesPerRule = 1000;

    public FirewallBuilderViewModel(RulesDatabase db, ActionJournalService journal)
    {
        _db = db;
        _journal = journal;
        Countries = ListCountries(AppPaths.CountriesDir, CountryFilterText);
    }

    internal static List<CountryItem> ListCountries(string dir, string filter) =>
        !Directory.Exists(dir) ? [] : Directory.EnumerateFiles(dir, "*.zone")
            .Select(f => Path.GetFileNameWithoutExtension(f).ToUpperInvariant())
            .Select(code => new CountryItem(code, CountryResolver.GetCountryName(code)))
            .Where(c => c.Name.Contains(filter, StringComparison.OrdinalIgnoreCase) || c.Code.Contains(filter, StringComparison.OrdinalIgnoreCase))
            .OrderBy(c => c.Name)
            .ToList();

    /// <summary>
    /// One inbound block rule, any protocol, all profiles, per maxPerRule ranges, named "name 1",
    /// "name 2", ..., in the text form CreateInboundRule reads.
    /// </summary>
    internal static List<RulesDatabase.RuleRecord> BuildRecords(string name, IEnumerable<string> ranges, int maxPerRule) =>
        ranges.Select(r => r.Trim()).Where(r => r.Length > 0)
            .Chunk(Math.Max(1, maxPerRule))
            .Select((chunk, i) => new RulesDatabase.RuleRecord
            {
                RuleName = $"{name} {i + 1}",
                Action = "0",
                Direction = "1",
                Protocol = "256",
                Profiles = "2147483647",
                Enabled = bool.TrueString,
                RemoteAddresses = string.Join(",", chunk),
                LocalAddresses = ProtectedStrings.AnyValue(),
                LocalPorts = ProtectedStrings.AnyValue(),
                RemotePorts = ProtectedStrings.AnyValue(),
                InterfaceTypes = ProtectedStrings.AllInterfaceTypes(),
                EdgeTraversal = bool.FalseString,
                EdgeTraversalOptions = "0",
                SecureFlags = "0",
                Description = ProtectedStrings.NoneValue(),
                Grouping = ProtectedStrings.NoneValue(),
                ApplicationName = ProtectedStrings.NoneValue(),
                ServiceName = ProtectedStrings.NoneValue(),
                IcmpTypesAndCodes = ProtectedStrings.NoneValue(),
                Interfaces = ProtectedStrings.NoneValue(),
                LocalAppPackageId = ProtectedStrings.NoneValue(),
                LocalUserOwner = ProtectedStrings.NoneValue(),
                LocalUserAuthorizedList = ProtectedStrings.NoneValue(),
                RemoteUserAuthorizedList = ProtectedStrings.NoneValue(),
                RemoteMachineAuthorizedList = ProtectedStrings.NoneValue(),
                PFN = ProtectedStrings.NoneValue(),
            })
            .ToList();

    [RelayCommand]
    private void AddIpBox() => IpBoxes.Add(new IpRangeBox());

    /// <summary>
    /// Creates the rules one by one off the UI thread and stops at the first failure (without
    /// administrator rights that is the first rule). Only the rules created go to the history and
    /// the journal.
    /// </summary>
    [RelayCommand]
    private async Task Build()
    {
        if (TrialState.IsLimited)
        {
            AppLogger.Warn(Strings.Trial_ActionRefused);
            return;
        }

        string name = RuleName.Trim();
        var country = SelectedCountry;
        var typed = IpBoxes.Select(b => b.Text).ToList();
        int max = MaxRangesPerRule;
        var created = new List<RulesDatabase.RuleRecord>();
        try
        {
            await Task.Run(() =>
            {
                var zone = country == null ? [] : File.ReadLines(Path.Combine(AppPaths.CountriesDir, country.Code.ToLowerInvariant() + ".zone"));
                foreach (var rec in BuildRecords(name, zone.Concat(typed), max))
                {
                    RawRulesDumper.CreateInboundRule(rec);
                    created.Add(rec);
                }
            });
        }
        catch (Exception ex)
        {
            AppLogger.Error($"[Builder] Creating rule \"{name} {created.Count + 1}\" failed: {ex.Message}", ex);
        }

        foreach (var rec in created)
        {
            _db.Add(rec, JournalActionType.Create);
            _journal.Add(JournalActionType.Create, rec.RuleName, country?.Code);
        }
        AppLogger.Info($"[Builder] {created.Count} inbound block rule(s) created: {string.Join(", ", created.Select(r => r.RuleName))}");
    }
}
