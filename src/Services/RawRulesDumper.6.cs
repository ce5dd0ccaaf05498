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
    /// Returns name/value pairs in a fixed order for the first rule whose name matches, ignoring
    /// case; an empty list means no rule matched, and exceptions are not caught here.
    /// </summary>
    public static List<KeyValuePair<string, string>> DumpSingleRule(string displayName)
    {
        // With throwOnError true, a missing ProgID throws here, so the null-coalescing throw only
        // guards a null result.
        Type? policyType = Type.GetTypeFromProgID("HNetCfg.FwPolicy2", true)
            ?? throw new InvalidOperationException(Strings.Com_FwPolicyNotFound);
        dynamic policy = Activator.CreateInstance(policyType)
            ?? throw new InvalidOperationException(Strings.Com_FwPolicyCreateFailed);

        // The COM collection is enumerated late-bound through the non-generic IEnumerable; each
        // item stays dynamic so property reads resolve at run time.
        foreach (dynamic existing in (System.Collections.IEnumerable)policy.Rules)
        {
            // Ordinal case-insensitive comparison; when several rules share a display name, only
            // the first one enumerated is dumped.
            if (!string.Equals(ReadName(existing), displayName, StringComparison.OrdinalIgnoreCase)) continue;

            // Every value is converted to a string, so integers, flags and arrays appear as text
            // rather than typed values.
            return new List<KeyValuePair<string, string>>
            {
                new("Action", ReadInt(existing, "Action")),
                new("Grouping", ReadString(existing, "Grouping")),
                new("Description", ReadString(existing, "Description")),
                new("Direction", ReadInt(existing, "Direction")),
                new("Enabled", ReadBool(existing, "Enabled")),
                new("Protocol", ReadInt(existing, "Protocol")),
                new("Profiles", ReadProfiles(existing, "Profiles")),
                new("LocalPorts", ReadString(existing, "LocalPorts")),
                new("RemotePorts", ReadString(existing, "RemotePorts")),
                new("Interfaces", ReadArray(existing, "Interfaces")),
                new("LocalAddresses", ReadString(existing, "LocalAddresses")),
                new("RemoteAddresses", ReadString(existing, "RemoteAddresses")),
                new("ApplicationName", ReadString(existing, "ApplicationName")),
                new("ServiceName", ReadString(existing, "ServiceName")),
                new("IcmpTypesAndCodes", ReadString(existing, "IcmpTypesAndCodes")),
                new("InterfaceTypes", ReadString(existing, "InterfaceTypes")),
                new("EdgeTraversal", ReadInt(existing, "EdgeTraversal")),
                new("EdgeTraversalOptions", ReadInt(existing, "EdgeTraversalOptions")),
                new("LocalAppPackageId", ReadString(existing, "LocalAppPackageId")),
                new("LocalUserOwner", ReadString(existing, "LocalUserOwner")),
                new("LocalUserAuthorizedList", ReadString(existing, "LocalUserAuthorizedList")),
                new("RemoteUserAuthorizedList", ReadString(existing, "RemoteUserAuthorizedList")),
                new("Name", ReadName(existing)),
                new("SecureFlags", ReadInt(existing, "SecureFlags")),
                new("RemoteMachineAuthorizedList", ReadString(existing, "RemoteMachineAuthorizedList")),
            };
        }

        return new List<KeyValuePair<string, string>>();
    }
}
