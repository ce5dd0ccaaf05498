/*
 * Enables, disables or deletes a Windows Firewall rule chosen by its name. Each call creates its
 * own HNetCfg.FwPolicy2 COM object and reaches the Rules collection and each rule's properties
 * through late-bound reflection, so no state is shared between calls. All three methods walk the
 * collection and act only on the first rule whose Name equals the given name, ignoring case. When
 * nothing matches, EnableRule and DeleteRule throw InvalidOperationException, while DisableRule
 * returns without changing anything.
 */
using System;

namespace FirewallToolkit.Services;

internal static partial class RawRulesDumper
{
    /// <summary>
    /// Attempts to disable a rule by friendly name by mutating its configuration through the firewall COM API natively.
    /// </summary>
    public static void DisableRule(string displayName)
    {
        // Passing true makes GetTypeFromProgID throw on its own when the ProgID is not registered.
        Type? policyType = Type.GetTypeFromProgID("HNetCfg.FwPolicy2", true)
            ?? throw new InvalidOperationException(Resources.Strings.Com_FwPolicyNotFound);

        object policy = Activator.CreateInstance(policyType)
                        ?? throw new InvalidOperationException(Resources.Strings.Com_FwPolicyCreateFailed);

        // The Rules property is read through InvokeMember and used as a plain IEnumerable, so each
        // rule arrives as an untyped COM object.
        foreach (object ruleObj in (System.Collections.IEnumerable?)policy.GetType().InvokeMember("Rules",
            System.Reflection.BindingFlags.GetProperty, null, policy, null)!)
        {
            if (ruleObj is not null)
            {
                // A null Name becomes an empty string, so that rule can match only when
                // displayName is also empty.
                string name = (string?)ruleObj.GetType().InvokeMember("Name",
                    System.Reflection.BindingFlags.GetProperty, null, ruleObj, null) ?? "";
                // Ordinal, case-insensitive matching treats "Block App" and "block app" as the
                // same rule; later duplicates are left untouched.
                if (string.Equals(name, displayName, StringComparison.OrdinalIgnoreCase))
                {
                    // Setting Enabled to false changes the live rule object, with no separate save
                    // call.
                    ruleObj.GetType().InvokeMember("Enabled",
                        System.Reflection.BindingFlags.SetProperty, null, ruleObj, new object[] { false });
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Attempts to delete a rule natively by modifying policy state using FwPolicy2 COM.
    /// </summary>
    public static void DeleteRule(string displayName)
    {
        Type? policyType = Type.GetTypeFromProgID("HNetCfg.FwPolicy2", true)
            ?? throw new InvalidOperationException(Resources.Strings.Com_FwPolicyNotFound);

        object policy = Activator.CreateInstance(policyType)
                        ?? throw new InvalidOperationException(Resources.Strings.Com_FwPolicyCreateFailed);

        // The collection is kept in a variable because Remove is later invoked on this same
        // object.
        object rulesObj = policy.GetType().InvokeMember("Rules",
            System.Reflection.BindingFlags.GetProperty, null, policy, null)!;

        foreach (object ruleObj in (System.Collections.IEnumerable)rulesObj)
        {
            if (ruleObj is not null)
            {
                string name = (string?)ruleObj.GetType().InvokeMember("Name",
                    System.Reflection.BindingFlags.GetProperty, null, ruleObj, null) ?? "";

                if (string.Equals(name, displayName, StringComparison.OrdinalIgnoreCase))
                {
                    // Name is read again as an object to pass to Remove; when it is null or empty,
                    // the caller's displayName is used instead.
                    object? actualName = ruleObj.GetType().InvokeMember("Name",
                        System.Reflection.BindingFlags.GetProperty, null, ruleObj, null);

                    if (string.IsNullOrEmpty(actualName as string))
                    {
                        actualName = displayName;
                    }

                    // Returning straight after Remove means the enumeration never continues over a
                    // collection that was just changed.
                    rulesObj.GetType().InvokeMember("Remove",
                        System.Reflection.BindingFlags.InvokeMethod, null, rulesObj, new[] { actualName });
                    return;
                }
            }
        }

        // This is reached only when no rule name matched.
        throw new InvalidOperationException(Resources.Strings.Com_RuleNotFound);
    }

    /// <summary>
    /// Attempts to enable a rule by friendly name by mutating its configuration through the firewall COM API natively.
    /// Uses the same INetFwPolicy2 mechanism as DisableRule to ensure persistence.
    /// </summary>
    public static void EnableRule(string displayName)
    {
        Type? policyType = Type.GetTypeFromProgID("HNetCfg.FwPolicy2", true)
            ?? throw new InvalidOperationException(Resources.Strings.Com_FwPolicyNotFound);

        object policy = Activator.CreateInstance(policyType)
                        ?? throw new InvalidOperationException(Resources.Strings.Com_FwPolicyCreateFailed);

        foreach (object ruleObj in (System.Collections.IEnumerable?)policy.GetType().InvokeMember("Rules",
            System.Reflection.BindingFlags.GetProperty, null, policy, null)!)
        {
            if (ruleObj is not null)
            {
                string name = (string?)ruleObj.GetType().InvokeMember("Name",
                    System.Reflection.BindingFlags.GetProperty, null, ruleObj, null) ?? "";
                if (string.Equals(name, displayName, StringComparison.OrdinalIgnoreCase))
                {
                    // Same lookup as DisableRule, but Enabled is set to true.
                    ruleObj.GetType().InvokeMember("Enabled",
                        System.Reflection.BindingFlags.SetProperty, null, ruleObj, new object[] { true });
                    return;
                }
            }
        }

        // Unlike DisableRule, a name with no matching rule raises an error here.
        throw new InvalidOperationException(Resources.Strings.Com_RuleNotFound);
    }
}
