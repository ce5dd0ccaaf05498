using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using NetFwTypeLib;
using FirewallToolkit.Resources;

namespace FirewallToolkit.Services;

internal static partial class RawRulesDumper
{
    /// <summary>
    /// 256 is the value the firewall API uses to mean "any protocol"; IsAllowedProtocol accepts it
    /// alongside TCP and UDP.
    /// </summary>
    private const int ProtocolAny = 256; // NET_FW_IP_PROTOCOL_ANY
    private const int ProtocolUdp = (int)NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_UDP;
    /// <summary>
    /// Sort key for rules without a numeric local port, larger than any valid port (max 65535), so
    /// they sort after every ported rule.
    /// </summary>
    private const int NoPortSortKey = 999999;

    private static void WriteReport(
        string          path,
        List<RuleDump>  allow,
        List<RuleDump>  block)
    {
        // Overwrites any existing file and writes a UTF-8 byte order mark so localized labels
        // display correctly in editors.
        using var sw = new StreamWriter(path, append: false, encoding: new UTF8Encoding(encoderShouldEmitUTF8Identifier: true));

        sw.WriteLine(Strings.RawRulesReportHeaderAllow);
        sw.WriteLine();

        foreach (var r in allow)
            WriteRuleBlock(sw, r);

        sw.WriteLine(Strings.RawRulesReportHeaderBlock);
        sw.WriteLine();

        foreach (var r in block)
            WriteRuleBlock(sw, r);
    }

    private static void WriteRuleBlock(StreamWriter sw, RuleDump r)
    {
        sw.WriteLine(Strings.RawRulesLabelPorts +      r.LocalPorts);
        sw.WriteLine(Strings.RawRulesLabelProtocol +   r.Protocol);
        sw.WriteLine(Strings.RawRulesLabelName +       r.RuleName);
        sw.WriteLine(Strings.RawRulesLabelEnabled +    r.Enabled);
        sw.WriteLine(Strings.RawRulesLabelDirection +  r.Direction);
        sw.WriteLine(Strings.RawRulesLabelAction +     r.Action);
        sw.WriteLine(Strings.RawRulesLabelProfile +    r.Profiles);
        sw.WriteLine(Strings.RawRulesLabelRemote +     FormatRemoteAddresses(r.RemoteAddresses));
        sw.WriteLine(Strings.RawRulesLabelApplication + r.ApplicationName);
        sw.WriteLine(Strings.RawRulesLabelService +    r.ServiceName);
        sw.WriteLine(Strings.RawRulesLabelInterface +  r.InterfaceTypes);
        sw.WriteLine(Strings.RawRulesLabelIcmp +       r.IcmpTypesAndCodes);
        sw.WriteLine(Strings.RawRulesLabelEdgeTraversal + r.EdgeTraversal);

        // The package line is printed only when it holds a real value, not the empty placeholder.
        if (r.LocalAppPackageId != null && r.LocalAppPackageId != Strings.ValueFieldEmpty)
            sw.WriteLine(Strings.RawRulesLabelLocalAppPkg + r.LocalAppPackageId);
        if (r.PFN != null)
            sw.WriteLine(Strings.RawRulesLabelPFN + r.PFN);

        sw.WriteLine();
    }

    // Compact huge lists like "EdgeTraversal,A,B,C,...,Dhcp"
    private static string FormatRemoteAddresses(string raw)
    {
        // Null, empty and the placeholder pass through unchanged.
        if (string.IsNullOrEmpty(raw) || raw == Strings.ValueFieldEmpty) return raw;

        // Keep well-known keywords untouched
        if (raw.StartsWith(Strings.KeywordRemoteAddrDefaultGateway)) return raw;
        if (raw == Strings.KeywordRemoteAddrAny || raw == Strings.KeywordRemoteAddrLocalSubnet) return raw;

        var tokens = raw.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        // Up to ten entries are printed in full; eleven or more collapse to a count, e.g. 25
        // addresses become "<25 entries>".
        if (tokens.Length <= 10) return raw;

        return $"<{tokens.Length} entries>";
    }

    // Extract numeric local port from LocalPorts text: "53,5353,137-139,445"
    private static int GetSortKeyFromLocalPorts(string localPortsText)
    {
        // Empty, placeholder and keyword values all sort last.
        if (string.IsNullOrEmpty(localPortsText)) return NoPortSortKey;
        if (localPortsText.Equals(Strings.ValueFieldEmpty, StringComparison.OrdinalIgnoreCase)) return NoPortSortKey;
        if (localPortsText.StartsWith(Strings.KeywordRemoteAddrDefaultGateway, StringComparison.OrdinalIgnoreCase))
            return NoPortSortKey;

        // Keeps the lowest number found, so "445,53,137-139" sorts by 53; in a range both ends are
        // candidates.
        int min = int.MaxValue;

        foreach (Match m in PortRegex.Matches(localPortsText))
        {
            if (int.TryParse(m.Value, out int p) && p < min)
                min = p;
        }

        // Text with no parsable number also falls back to the last position.
        return min != int.MaxValue ? min : NoPortSortKey;
    }

    private static bool IsAllowedProtocol(int protocol) =>
        protocol == (int)NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP ||
        protocol == (int)NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_UDP ||
        protocol == ProtocolAny;

    /// <summary>
    /// Tries the localized name before the plain name, first as non-blank strings, then as any
    /// non-null property value.
    /// </summary>
    private static string PickRuleName(dynamic rule)
    {
        var local = TryGetString(rule, "LocalizedName");
        if (!string.IsNullOrWhiteSpace(local)) return local;

        var name = TryGetString(rule, "Name");
        if (!string.IsNullOrWhiteSpace(name)) return name;

        var localValue = TryGetProperty(rule, "LocalizedName");
        if (localValue != null) return localValue;

        var nameValue = TryGetProperty(rule, "Name");
        if (nameValue != null) return nameValue;

        return Strings.ValueFieldEmpty;
    }

    /// <summary>
    /// Returns null both when the property is absent and when its value cannot be cast to bool.
    /// </summary>
    private static bool? TryGetBoolNullable(object obj, string propertyName)
    {
        try { return (bool)obj.GetType().InvokeMember(propertyName, System.Reflection.BindingFlags.GetProperty, null, obj, null); }
        catch { return null; }
    }
}
