using NetGeoAudit.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using FORM = System.Windows.Forms;

namespace FirewallToolkit.Services
{
    internal static partial class RawRulesDumper
    {
        /// <summary>
        /// Builds the set of rule Profiles values that apply to the chosen network types. Each type
        /// is a bit (domain 1, private 2, public 4), so a rule matches if any chosen bit is set:
        /// domain accepts 1, 3, 5 and 7. int.MaxValue is also accepted whenever any type is chosen.
        /// With no type chosen the set is empty.
        /// </summary>
        private static HashSet<int> BuildAllowedProfiles(bool domain, bool isPrivate, bool isPublic)
        {
            var result = new HashSet<int>();

            if (domain)
            {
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

        /// <summary>
        /// Orders by SortKey first, then by rule name ignoring case, so rules sharing a key keep a
        /// stable readable order.
        /// </summary>
        private static int CompareRules(RuleDump a, RuleDump b)
        {
            int cmp = a.SortKey.CompareTo(b.SortKey);
            if (cmp != 0)
                return cmp;

            return string.Compare(a.RuleName, b.RuleName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Name is read once and reused for both the sort key and the Name field.
        /// </summary>
        private static RuleDump DumpOneRule(dynamic rule)
        {
            var name = GetString(rule, "Name");
            var ports = GetLocalPorts(rule);
            return new RuleDump(
                SortKey: MakeSortKey(name),
                LocalPorts: ports,
                Name: name,
                Direction: GetInt(rule, "Direction"),
                Enabled: GetBool(rule, "Enabled"),
                Action: GetInt(rule, "Action"),
                Profiles: GetInt(rule, "Profiles"),
                Protocol: GetInt(rule, "Protocol"),
                ApplicationName: GetString(rule, "ApplicationName"),
                ServiceName: GetString(rule, "ServiceName"),
                RemotePorts: GetString(rule, "RemotePorts"),
                LocalAddresses: GetString(rule, "LocalAddresses"),
                RemoteAddresses: GetString(rule, "RemoteAddresses"),
                Interfaces: GetList(rule, "Interfaces"),
                InterfaceTypes: GetString(rule, "InterfaceTypes"));
        }
    }
}
