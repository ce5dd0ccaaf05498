using System.IO;
using System.Text.Json;
using FirewallToolkit.Common;
using FirewallToolkit.Services;

namespace FirewallToolkit.ViewModels;

/// <summary>
/// Severities of rules and apps, one per legend colour, and the apps the user marked safe (kept as
/// a JSON list of paths in the user data folder).
/// </summary>
public sealed class ControlRulesRiskRegistry
{
    public static class Severity
    {
        // Rules legend
        public const int Gray = 0;
        public const int Green = 1;
        public const int Blue = 2;
        public const int Yellow = 3;
        public const int Violet = 4;
        public const int Red = 5;

        // Processes legend, on the same colours
        public const int NotVerified = Gray;
        public const int Marked = Green;
        public const int Signed = Blue;
        public const int Unsigned = Yellow;
    }

    private readonly HashSet<string> _marked = new(StringComparer.OrdinalIgnoreCase);

    private static string MarkedPath => Path.Combine(AppPaths.UserDataDir, "marked_safe_apps.json");

    public ControlRulesRiskRegistry()
    {
        try
        {
            if (File.Exists(MarkedPath))
                _marked.UnionWith(JsonSerializer.Deserialize<List<string>>(File.ReadAllText(MarkedPath)) ?? []);
        }
        catch (Exception ex)
        {
            AppLogger.Warn("[ControlRules] Could not read marked apps: " + ex.Message);
        }
    }

    public bool IsMarked(string path) => _marked.Contains(path);

    public void SetMarked(string path, bool marked)
    {
        if (!(marked ? _marked.Add(path) : _marked.Remove(path))) return;
        try
        {
            File.WriteAllText(MarkedPath, JsonSerializer.Serialize(_marked.Order(StringComparer.OrdinalIgnoreCase).ToList()));
        }
        catch (Exception ex)
        {
            AppLogger.Error("[ControlRules] Could not save marked apps: " + ex.Message, ex);
        }
    }

    /// <summary>
    /// "*", empty or missing means any. A rule is tied to a program by its path, its service or its
    /// app package.
    /// </summary>
    public static bool IsAny(string? value) =>
        string.IsNullOrWhiteSpace(value) || value == "*" || value == "Any"
        || value == Resources.Strings.ValueFieldEmpty || value == "<null>";

    public static int RuleSeverity(bool enabled, bool allow, bool anyProgram, bool anyPort, bool anyAddress)
    {
        if (!enabled) return Severity.Gray;
        if (!allow) return Severity.Green;
        if (anyProgram) return anyPort && anyAddress ? Severity.Red : Severity.Violet;
        return anyAddress ? Severity.Yellow : Severity.Blue;
    }

    public static int AppSeverity(bool marked, VerifyFiles.SignatureStatus status)
    {
        if (marked) return Severity.Marked;
        return status switch
        {
            VerifyFiles.SignatureStatus.Signed => Severity.Signed,
            VerifyFiles.SignatureStatus.NotVerified => Severity.NotVerified,
            _ => Severity.Unsigned,
        };
    }
}
