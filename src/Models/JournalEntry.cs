namespace FirewallToolkit.Models;

/// <summary>
/// One journal line: an action taken on one firewall rule.
/// </summary>
public sealed class JournalEntry
{
    public DateTime Time { get; set; }
    public JournalActionType ActionType { get; set; }
    public string RuleName { get; set; } = string.Empty;
    public string? Details { get; set; }
}
