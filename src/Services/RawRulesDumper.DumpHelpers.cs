/*
 * Turns one firewall rule object into a RuleDump record, orders those records, and builds a set of
 * accepted profile mask values. DumpOneRule reads each rule property by name through the
 * Get/TryGet helpers. CompareRules orders records by the sort key derived from local ports, then
 * by name.
 */
using FirewallToolkit.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using NetFwTypeLib;

namespace FirewallToolkit.Services
{
    internal static partial class RawRulesDumper
    {
        private static HashSet<int> BuildAllowedProfiles(bool domain, bool isPrivate, bool isPublic)
        {
            // The set absorbs the duplicate values added when several flags are true, e.g. domain
            // and private both add 3, 7 and int.MaxValue.
            var result = new HashSet<int>();

            if (domain)
            {
                // These are the three-bit masks with bit 1 set, so domain alone yields {1, 3, 5,
                // 7, int.MaxValue}.
                result.Add(1); result.Add(3); result.Add(5); result.Add(7); result.Add(int.MaxValue);
            }

            if (isPrivate)
            {
                result.Add(2); result.Add(3); result.Add(6); result.Add(7); result.Add(int.MaxValue);
            }

            if (isPublic)
            {
                result.Add(4); result.Add(5); result.Add(6); result.Add(7); result.Add(int.MaxValue);
            }

            return result;
        }

        private static int CompareRules(RuleDump a, RuleDump b)
        {
            int cmp = a.SortKey.CompareTo(b.SortKey);
            if (cmp != 0)
                return cmp;

            // Equal sort keys fall back to an ordinal, case-insensitive name comparison, so "ssh"
            // and "SSH" compare equal.
            return string.Compare(a.RuleName, b.RuleName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Local ports are read once and reused for both the sort key and the LocalPorts field.
        /// </summary>
        private static RuleDump DumpOneRule(object rule)
        {
            var name = GetString(rule, "Name");
            var ports = GetString(rule, "LocalPorts");
            // Protocol numbers with no mapping print as digits, a null protocol gives the none
            // text, and a null application name gives the any text.
            return new RuleDump(
                SortKey: GetSortKeyFromLocalPorts(ports),
                LocalPorts: ports,
                RuleName: name,
                Direction: TryGetBoolOrIntText(rule, "Direction"),
                Enabled: TryGetBoolOrIntText(rule, "Enabled"),
                Action: TryGetBoolOrIntText(rule, "Action"),
                Profiles: TryGetBoolOrIntText(rule, "Profiles"),
                Protocol: GetInt(rule, "Protocol") switch { (int)NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP => "TCP", ProtocolUdp => "UDP", ProtocolAny => "Any", var p => p?.ToString() ?? ProtectedStrings.NoneValue() },
                ApplicationName: TryGetString(rule, "ApplicationName") ?? ProtectedStrings.AnyValue(),
                ServiceName: TryGetString(rule, "ServiceName"),
                RemoteAddresses: GetString(rule, "RemoteAddresses"),
                InterfaceTypes: GetString(rule, "InterfaceTypes"),
                IcmpTypesAndCodes: GetString(rule, "IcmpTypesAndCodes"),
                EdgeTraversal: TryGetBoolOrIntText(rule, "EdgeTraversal"),
                LocalAppPackageId: TryGetString(rule, "LocalAppPackageId"));
        }
    }
}
