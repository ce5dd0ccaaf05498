/*
 * Finds a Windows Firewall rule by display name through the HNetCfg.FwPolicy2 COM object and
 * returns its settings as ordered label and text pairs. The method walks the policy's rule
 * collection and stops at the first name match. Each property's text comes from a helper chosen by
 * the kind of value it holds. If no rule matches, the result is an empty list.
 */
using System;
using System.Collections.Generic;
using FirewallToolkit.Resources;

namespace FirewallToolkit.Services;

/// <summary>
/// Diagnostic helper: dumps raw HNetCfg.FwPolicy2 values for a single rule by name.
/// COM-only, no WMI.
/// </summary>
internal static partial class RawRulesDumper
{
    /// <summary>
    /// Returns only the first matching rule's values, so later rules with the same name are never
    /// reported.
    /// </summary>
    public static List<KeyValuePair<string, string>> DumpSingleRule(string displayName)
    {
        // With throwOnError set to true, an unregistered ProgID throws here rather than producing
        // null.
        Type? policyType = Type.GetTypeFromProgID("HNetCfg.FwPolicy2", true)
            ?? throw new InvalidOperationException(Strings.Com_FwPolicyNotFound);
        // The policy is typed dynamic, so its members are resolved by late binding at runtime.
        dynamic policy = Activator.CreateInstance(policyType)
            ?? throw new InvalidOperationException(Strings.Com_FwPolicyCreateFailed);

        // The COM Rules collection is cast to non-generic IEnumerable so foreach can enumerate it.
        foreach (dynamic existing in (System.Collections.IEnumerable)policy.Rules)
        {
            // Ordinal, case-insensitive comparison, so "Foo" and "FOO" both match.
            if (!string.Equals(PickRuleName(existing), displayName, StringComparison.OrdinalIgnoreCase)) continue;

            // The list keeps a fixed label order. Name is taken from PickRuleName, the same value
            // used for matching.
            return new List<KeyValuePair<string, string>>
            {
                new("Action", TryGetBoolOrIntText(existing, "Action")),
                new("Grouping", GetString(existing, "Grouping")),
                new("Description", GetString(existing, "Description")),
                new("Direction", TryGetBoolOrIntText(existing, "Direction")),
                new("Enabled", TryGetBoolOrIntText(existing, "Enabled")),
                new("Protocol", TryGetBoolOrIntText(existing, "Protocol")),
                new("Profiles", TryGetBoolOrIntText(existing, "Profiles")),
                new("LocalPorts", GetString(existing, "LocalPorts")),
                new("RemotePorts", GetString(existing, "RemotePorts")),
                new("Interfaces", TryGetVariantArrayText(existing, "Interfaces")),
                new("LocalAddresses", GetString(existing, "LocalAddresses")),
                new("RemoteAddresses", GetString(existing, "RemoteAddresses")),
                new("ApplicationName", GetString(existing, "ApplicationName")),
                new("ServiceName", GetString(existing, "ServiceName")),
                new("IcmpTypesAndCodes", GetString(existing, "IcmpTypesAndCodes")),
                new("InterfaceTypes", GetString(existing, "InterfaceTypes")),
                new("EdgeTraversal", TryGetBoolOrIntText(existing, "EdgeTraversal")),
                new("EdgeTraversalOptions", TryGetBoolOrIntText(existing, "EdgeTraversalOptions")),
                new("LocalAppPackageId", GetString(existing, "LocalAppPackageId")),
                new("LocalUserOwner", GetString(existing, "LocalUserOwner")),
                new("LocalUserAuthorizedList", GetString(existing, "LocalUserAuthorizedList")),
                new("RemoteUserAuthorizedList", GetString(existing, "RemoteUserAuthorizedList")),
                new("Name", PickRuleName(existing)),
                new("SecureFlags", TryGetBoolOrIntText(existing, "SecureFlags")),
                new("RemoteMachineAuthorizedList", GetString(existing, "RemoteMachineAuthorizedList")),
            };
        }

        // An empty list rather than null signals that no rule matched.
        return new List<KeyValuePair<string, string>>();
    }
}
