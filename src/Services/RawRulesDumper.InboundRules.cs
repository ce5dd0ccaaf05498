/*
 * Reads the Windows Firewall policy through late-bound COM and returns one InboundRuleInfo per
 * inbound rule. Rules are enumerated from the policy object, filtered by enabled state and
 * direction, and flattened into a list of name/text pairs. Helpers such as GetString,
 * TryGetBoolOrIntText and PickRuleName, from other parts of this partial class, read each
 * property.
 */
using System;
using System.Collections.Generic;
using FirewallToolkit.Resources;

namespace FirewallToolkit.Services;

internal static partial class RawRulesDumper
{
    /// <summary>
    /// Return a list of all configured inbound rules.
    /// </summary>
    public static List<InboundRuleInfo> GetAllInboundRules(bool includeDisabled = false)
    {
        List<InboundRuleInfo> rules = new List<InboundRuleInfo>();

        // The policy is created from its ProgID and held as dynamic, so every member access on it
        // and its rules is bound at runtime. A lookup that returns null or an instance that comes
        // back null is raised as InvalidOperationException with a localized message.
        dynamic policy = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2", true) ?? throw new InvalidOperationException(Strings.Com_FwPolicyNotFound)) ?? throw new InvalidOperationException(Strings.Com_FwPolicyCreateFailed);

        foreach (dynamic rule in policy.Rules)
        {
            // if we are not avoiding disabled rules, or the rule is not disabled
            if (!includeDisabled && TryGetBoolNullable(rule, "Enabled") is not true)
            {
                // When includeDisabled is false, any Enabled result other than exactly true skips
                // the rule, including a null result.
                continue;
            }

            // The firewall API uses 1 for inbound direction, so outbound rules (2) and any other
            // value are skipped.
            if (GetInt(rule, "Direction") != 1)
            {
                continue;
            }

            // ruleName and applicationName are read once and used twice: as entries in the
            // property list and as InboundRuleInfo's own arguments.
            dynamic ruleName = PickRuleName(rule);
            dynamic applicationName = GetString(rule, "ApplicationName");

            // Entries are added in alphabetical order of the COM property names, and consumers see
            // that order. Numeric or flag properties go through TryGetBoolOrIntText, and free-text
            // properties go through GetString.
            List<KeyValuePair<string, string>> properties = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("Action", TryGetBoolOrIntText(rule, "Action")),
                new KeyValuePair<string, string>("ApplicationName", applicationName),
                new KeyValuePair<string, string>("Description", GetString(rule, "Description")),
                new KeyValuePair<string, string>("Direction", TryGetBoolOrIntText(rule, "Direction")),
                new KeyValuePair<string, string>("EdgeTraversal", TryGetBoolOrIntText(rule, "EdgeTraversal")),
                new KeyValuePair<string, string>("EdgeTraversalOptions", TryGetBoolOrIntText(rule, "EdgeTraversalOptions")),
                new KeyValuePair<string, string>("Enabled", TryGetBoolOrIntText(rule, "Enabled")),
                new KeyValuePair<string, string>("Grouping", GetString(rule, "Grouping")),
                new KeyValuePair<string, string>("IcmpTypesAndCodes", GetString(rule, "IcmpTypesAndCodes")),
                new KeyValuePair<string, string>("Interfaces", GetString(rule, "Interfaces")),
                new KeyValuePair<string, string>("InterfaceTypes", GetString(rule, "InterfaceTypes")),
                new KeyValuePair<string, string>("LocalAddresses", GetString(rule, "LocalAddresses")),
                new KeyValuePair<string, string>("LocalAppPackageId", GetString(rule, "LocalAppPackageId")),
                new KeyValuePair<string, string>("LocalPorts", GetString(rule, "LocalPorts")),
                new KeyValuePair<string, string>("LocalUserAuthorizedList", GetString(rule, "LocalUserAuthorizedList")),
                new KeyValuePair<string, string>("LocalUserOwner", GetString(rule, "LocalUserOwner")),
                new KeyValuePair<string, string>("Profiles", TryGetBoolOrIntText(rule, "Profiles")),
                new KeyValuePair<string, string>("Protocol", TryGetBoolOrIntText(rule, "Protocol")),
                new KeyValuePair<string, string>("RemoteAddresses", GetString(rule, "RemoteAddresses")),
                new KeyValuePair<string, string>("RemoteMachineAuthorizedList", GetString(rule, "RemoteMachineAuthorizedList")),
                new KeyValuePair<string, string>("RemotePorts", GetString(rule, "RemotePorts")),
                new KeyValuePair<string, string>("RemoteUserAuthorizedList", GetString(rule, "RemoteUserAuthorizedList")),
                new KeyValuePair<string, string>("RuleName", ruleName),
                new KeyValuePair<string, string>("SecureFlags", TryGetBoolOrIntText(rule, "SecureFlags")),
                new KeyValuePair<string, string>("ServiceName", GetString(rule, "ServiceName"))
            };

            // Rules are added in the order policy.Rules enumerates them.
            rules.Add(new InboundRuleInfo(ruleName, applicationName, properties));
        }

        // The list is empty, not null, when no rule passes both filters.
        return rules;
    }
}
