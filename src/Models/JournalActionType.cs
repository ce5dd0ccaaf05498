using System.Text.Json.Serialization;

namespace FirewallToolkit.Models;

/// <summary>
/// What was done to a rule. Stored by name in the journal and history files.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter<JournalActionType>))]
public enum JournalActionType
{
    Enable,
    Disable,
    Delete,
    Restore,
    Create,
}
