/*
 * Builds one Windows Firewall rule from a stored RuleRecord and registers it with the live
 * firewall policy. CreateInboundRule creates a policy object and a rule object by ProgID, then
 * copies the record's string fields onto the rule one at a time. A field is copied only when it
 * parses or differs from a sentinel string. The rule is added to policy.Rules as the final step.
 */
#pragma warning disable 618, 168
using System;
using System.Linq;
using NetFwTypeLib;

namespace FirewallToolkit.Services;

/// <summary>
/// RawRulesDumper reads and writes Windows Firewall rules through HNetCfg.FwPolicy2 (COM late binding).
/// </summary>
internal static partial class RawRulesDumper
{
    /// <summary>
    /// rec must not be null, since its fields are read directly. Direction comes from rec.Direction
    /// when it parses, so a record holding an outbound value produces an outbound rule.
    /// </summary>
    public static void CreateInboundRule(RulesDatabase.RuleRecord rec)
    {
        // Both objects are dynamic, so every property name below is resolved at run time, and a
        // wrong member name fails only when its line executes.
        dynamic policy = Activator.CreateInstance(Type.GetTypeFromProgID(ProtectedStrings.FwPolicyProgId(), true) ?? throw new InvalidOperationException(FirewallToolkit.Resources.Strings.Com_FwPolicyNotFound)) ?? throw new InvalidOperationException(FirewallToolkit.Resources.Strings.Com_FwPolicyCreateFailed);
        dynamic r = Activator.CreateInstance(Type.GetTypeFromProgID(ProtectedStrings.FwRuleProgId(), true) ?? throw new InvalidOperationException(ProtectedStrings.FwRuleNotFound())) ?? throw new InvalidOperationException(ProtectedStrings.FwRuleCreateFailed());
        r.Name = rec.RuleName;
        // A value that does not parse is simply not assigned, and the rule keeps its initial
        // value. For example, Enabled "True" sets true, but "yes" leaves Enabled untouched.
        int dirVal; if (int.TryParse(rec.Direction, out dirVal)) r.Direction = dirVal;
        bool enVal; if (bool.TryParse(rec.Enabled, out enVal)) r.Enabled = enVal;
        int actVal; if (int.TryParse(rec.Action, out actVal)) r.Action = actVal;
        int protVal; if (int.TryParse(rec.Protocol, out protVal)) r.Protocol = protVal;
        int profVal; if (int.TryParse(rec.Profiles, out profVal)) r.Profiles = profVal;
        // Null, empty, or the NoneValue sentinel all skip the assignment; string != compares
        // ordinally and case-sensitively.
        if (!string.IsNullOrEmpty(rec.Description) && rec.Description != ProtectedStrings.NoneValue()) r.Description = rec.Description;
        if (!string.IsNullOrEmpty(rec.Grouping) && rec.Grouping != ProtectedStrings.NoneValue()) r.Grouping = rec.Grouping;
        // If the protocol did not parse, protVal is 0, so ports are skipped and a record
        // without a protocol still produces a rule.
        if (protVal == (int)NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP || protVal == ProtocolUdp)
        {
            // Ports are copied only inside the TCP/UDP branch, so stored port strings on any other
            // protocol are dropped.
            if (!string.IsNullOrEmpty(rec.LocalPorts) && rec.LocalPorts != ProtectedStrings.AnyValue()) r.LocalPorts = rec.LocalPorts;
            if (!string.IsNullOrEmpty(rec.RemotePorts) && rec.RemotePorts != ProtectedStrings.AnyValue()) r.RemotePorts = rec.RemotePorts;
        }
        // Address fields use the AnyValue sentinel rather than NoneValue.
        if (!string.IsNullOrEmpty(rec.LocalAddresses) && rec.LocalAddresses != ProtectedStrings.AnyValue()) r.LocalAddresses = rec.LocalAddresses;
        if (!string.IsNullOrEmpty(rec.RemoteAddresses) && rec.RemoteAddresses != ProtectedStrings.AnyValue()) r.RemoteAddresses = rec.RemoteAddresses;
        if (!string.IsNullOrEmpty(rec.ApplicationName) && rec.ApplicationName != ProtectedStrings.NoneValue()) r.ApplicationName = rec.ApplicationName;
        if (!string.IsNullOrEmpty(rec.ServiceName) && rec.ServiceName != ProtectedStrings.NoneValue()) r.ServiceName = rec.ServiceName;
        // A value the rule object rejects is caught and discarded, so that property stays unset
        // and creation continues.
        if (!string.IsNullOrEmpty(rec.IcmpTypesAndCodes) && rec.IcmpTypesAndCodes != ProtectedStrings.NoneValue()) { try { r.IcmpTypesAndCodes = rec.IcmpTypesAndCodes; } catch { } }
        // "A;B" becomes a two-element object array; a trailing ';' yields an extra empty element.
        if (!string.IsNullOrEmpty(rec.Interfaces) && rec.Interfaces != ProtectedStrings.NoneValue()) { try { r.Interfaces = rec.Interfaces.Split(';').Cast<object>().ToArray(); } catch { } }
        if (!string.IsNullOrEmpty(rec.InterfaceTypes) && rec.InterfaceTypes != ProtectedStrings.AllInterfaceTypes()) r.InterfaceTypes = rec.InterfaceTypes;
        int edgeTraversalOpt; bool edgeTraversalBool;
        // EdgeTraversalOptions wins when it parses, and the boolean EdgeTraversal is consulted
        // only otherwise.
        if (int.TryParse(rec.EdgeTraversalOptions, out edgeTraversalOpt)) r.EdgeTraversalOptions = edgeTraversalOpt;
        else if (bool.TryParse(rec.EdgeTraversal, out edgeTraversalBool)) r.EdgeTraversal = edgeTraversalBool;
        // A SecureFlags value of 0 is never written.
        int secureFlags; if (int.TryParse(rec.SecureFlags, out secureFlags) && secureFlags != 0) r.SecureFlags = secureFlags;
        if (!string.IsNullOrEmpty(rec.LocalAppPackageId) && rec.LocalAppPackageId != ProtectedStrings.NoneValue()) { try { r.LocalAppPackageId = rec.LocalAppPackageId; } catch { } }
        if (!string.IsNullOrEmpty(rec.LocalUserOwner) && rec.LocalUserOwner != ProtectedStrings.NoneValue()) { try { r.LocalUserOwner = rec.LocalUserOwner; } catch { } }
        if (!string.IsNullOrEmpty(rec.LocalUserAuthorizedList) && rec.LocalUserAuthorizedList != ProtectedStrings.NoneValue()) { try { r.LocalUserAuthorizedList = rec.LocalUserAuthorizedList; } catch { } }
        if (!string.IsNullOrEmpty(rec.RemoteUserAuthorizedList) && rec.RemoteUserAuthorizedList != ProtectedStrings.NoneValue()) { try { r.RemoteUserAuthorizedList = rec.RemoteUserAuthorizedList; } catch { } }
        if (!string.IsNullOrEmpty(rec.RemoteMachineAuthorizedList) && rec.RemoteMachineAuthorizedList != ProtectedStrings.NoneValue()) { try { r.RemoteMachineAuthorizedList = rec.RemoteMachineAuthorizedList; } catch { } }
        // If any unguarded setter above throws, this line is never reached and nothing is added to
        // the policy.
        policy.Rules.Add(r);
    }
}
