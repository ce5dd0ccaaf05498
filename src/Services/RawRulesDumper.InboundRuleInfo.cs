/*
 * Holds a rule's display name and application path alongside its property name/value pairs.
 */
using System.Collections.Generic;
using Microsoft.Win32;

namespace FirewallToolkit.Services;

internal static partial class RawRulesDumper
{
    private sealed partial record RuleDump;

    /// <summary>
    /// Properties is a list rather than a dictionary, so repeated keys and insertion order are
    /// preserved.
    /// </summary>
    internal sealed record InboundRuleInfo(
        string DisplayName,
        string ApplicationPath,
        List<KeyValuePair<string, string>> Properties);
}
