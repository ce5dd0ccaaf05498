using System.IO;
using System.Text.Json;
using FirewallToolkit.Common;
using FirewallToolkit.Models;

namespace FirewallToolkit.Services;

/// <summary>
/// History of changed and deleted firewall rules: one record per change, holding the rule as it
/// was, so it can be restored.
/// </summary>
public sealed class RulesDatabase
{
    private static readonly JsonSerializerOptions JsonOpts = new() { WriteIndented = true, PropertyNamingPolicy = JsonNamingPolicy.CamelCase };
    private readonly string _path;
    private readonly List<RuleRecord> _records = [];

    /// <summary>Newest first.</summary>
    public IReadOnlyList<RuleRecord> Records => _records;

    public RulesDatabase()
    {
        _path = Path.Combine(AppPaths.UserDataDir, "rules_history.json");
        try
        {
            if (File.Exists(_path))
                _records.AddRange(JsonSerializer.Deserialize<List<RuleRecord>>(File.ReadAllText(_path), JsonOpts) ?? []);
        }
        catch (Exception ex)
        {
            AppLogger.Warn($"RulesDatabase: could not read {_path}: {ex.Message}");
        }
    }

    /// <summary>Stores the record with the change made to its rule and the current time.</summary>
    public void Add(RuleRecord record, JournalActionType change)
    {
        record.Change = change;
        record.Time = DateTime.Now;
        _records.Insert(0, record);
        Save();
    }

    /// <summary>Removes the record with this Id, e.g. after its rule was restored.</summary>
    public bool Remove(string id)
    {
        if (_records.RemoveAll(r => r.Id == id) == 0) return false;
        Save();
        return true;
    }

    private void Save()
    {
        try
        {
            File.WriteAllText(_path, JsonSerializer.Serialize(_records, JsonOpts));
        }
        catch (Exception ex)
        {
            AppLogger.Warn($"RulesDatabase: could not write {_path}: {ex.Message}");
        }
    }

    /// <summary>
    /// A rule's settings in the text form CreateInboundRule reads: numeric Action, Direction,
    /// Protocol and Profiles, "True"/"False", "*" for any, Strings.ValueFieldEmpty for unset.
    /// </summary>
    public sealed class RuleRecord
    {
        public string Id { get; set; } = Guid.NewGuid().ToString("N");
        public JournalActionType Change { get; set; }
        public DateTime Time { get; set; }

        public string RuleName { get; set; } = string.Empty;
        public string? Action { get; set; }
        public string? ApplicationName { get; set; }
        public string? Description { get; set; }
        public string? Direction { get; set; }
        public string? EdgeTraversal { get; set; }
        public string? EdgeTraversalOptions { get; set; }
        public string? Enabled { get; set; }
        public string? Grouping { get; set; }
        public string? IcmpTypesAndCodes { get; set; }
        public string? InterfaceTypes { get; set; }
        public string? Interfaces { get; set; }
        public string? LocalAddresses { get; set; }
        public string? LocalAppPackageId { get; set; }
        public string? LocalPorts { get; set; }
        public string? LocalUserAuthorizedList { get; set; }
        public string? LocalUserOwner { get; set; }
        public string? PFN { get; set; }
        public string? Profiles { get; set; }
        public string? Protocol { get; set; }
        public string? RemoteAddresses { get; set; }
        public string? RemoteMachineAuthorizedList { get; set; }
        public string? RemotePorts { get; set; }
        public string? RemoteUserAuthorizedList { get; set; }
        public string? SecureFlags { get; set; }
        public string? ServiceName { get; set; }

        /// <summary>
        /// Builds a record from the name/value pairs of RawRulesDumper.GetAllInboundRules, whose
        /// names are this record's property names.
        /// </summary>
        public static RuleRecord FromProperties(IEnumerable<KeyValuePair<string, string>> properties)
        {
            var rec = new RuleRecord();
            foreach (var (name, value) in properties)
            {
                var prop = typeof(RuleRecord).GetProperty(name);
                if (prop?.PropertyType == typeof(string)) prop.SetValue(rec, value);
            }
            return rec;
        }
    }
}
