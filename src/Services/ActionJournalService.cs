/*
 * Keeps journal entries newest first in memory and mirrors them to a JSON file. The constructor
 * reads the file once, and each add, batch add or clear rewrites the whole file. Save failures are
 * swallowed, so the file can lag behind the list.
 */
using System.IO;
using System.Text.Json;
using FirewallToolkit.Models;

namespace FirewallToolkit.Services;

/// <summary>App-wide action log.</summary>
public sealed class ActionJournalService
{
    private static readonly JsonSerializerOptions JsonOpts = new() { WriteIndented = true, PropertyNamingPolicy = JsonNamingPolicy.CamelCase };
    private readonly string _path;
    private readonly List<JournalEntry> _entries = [];

    public IReadOnlyList<JournalEntry> Entries => _entries;

    public ActionJournalService()
    {
        _path = Common.AppPaths.ActionJournalPath;
        Load();
    }

    public void Add(JournalActionType action, string ruleName, string? details = null)
    {
        var entry = new JournalEntry { Time = DateTime.Now, ActionType = action, RuleName = ruleName, Details = details };
        // Index 0 keeps the newest entry first, in the same order that is saved.
        _entries.Insert(0, entry);
        Save();
    }

    public void AddBatch(JournalActionType action, IEnumerable<string> ruleNames, string? details = null)
    {
        var now = DateTime.Now;
        // Each name goes to the front, so [a, b, c] ends up as c, b, a, and all three share one
        // timestamp.
        foreach (var n in ruleNames)
            _entries.Insert(0, new JournalEntry { Time = now, ActionType = action, RuleName = n, Details = details });
        Save();
    }

    public void Clear()
    {
        _entries.Clear();
        // An empty list is written as [], so the file is kept rather than deleted.
        Save();
    }

    private void Load()
    {
        try
        {
            if (File.Exists(_path))
            {
                var data = JsonSerializer.Deserialize<List<JournalEntry>>(File.ReadAllText(_path), JsonOpts);
                if (data != null) _entries.AddRange(data);
            }
        }
        // An unreadable journal is copied aside before the next save rewrites it.
        catch { try { File.Copy(_path, _path + ".bak", true); } catch { } }
    }

    private void Save()
    {
        try
        {
            string json = JsonSerializer.Serialize(_entries, JsonOpts);
            File.WriteAllText(_path, json);
        }
        catch { }
    }
}
