/*
 * Scans every rule in the Windows Firewall policy object, keeps the enabled inbound allow and
 * block rules that pass the caller's filters, and writes them to a report file. Each rule is
 * checked in a fixed order. Enabled state, direction, action, protocol and profile are read
 * straight from the COM rule. DumpOneRule then converts it, so the app, address, protocol and port
 * filters compare its text fields. Kept rules go into separate allow and block lists, sorted with
 * CompareRules, before WriteReport writes them to a BuildFileName file in the data folder.
 */
using FirewallToolkit.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using FirewallToolkit.Resources;

namespace FirewallToolkit.Services;

internal static partial class RawRulesDumper
{
    public static DumpResult DumpRaw(bool openNotepad, DumpFilters filters)
    {
        // The report is written into this folder later, so it must exist first.
        Directory.CreateDirectory(AppPaths.DataDir);
        var reportPath = Path.Combine(AppPaths.DataDir, BuildFileName());

        var allow = new List<RuleDump>();
        var block = new List<RuleDump>();

        var progId = "HNetCfg.FwPolicy2";
        var t = Type.GetTypeFromProgID(progId, throwOnError: true)
                ?? throw new InvalidOperationException(Strings.Com_FwPolicyNotFound);
        dynamic policy = Activator.CreateInstance(t)
                         ?? throw new InvalidOperationException(Strings.Com_FwPolicyCreateFailed);

        // Counts every rule the policy returns, including the ones skipped below, so the summary
        // shows how many rules were scanned.
        int scanned = 0;

        // Profile filtering only applies when at least one of the three profiles is unticked; with
        // all three ticked, no profile check is made.
        bool hasProfileFilter = !(filters.Domain && filters.Private && filters.Public);
        var allowedProfiles = hasProfileFilter
            ? BuildAllowedProfiles(filters.Domain, filters.Private, filters.Public)
            : null;

        bool hasActionFilter = !(filters.Allow && filters.Block);

        foreach (dynamic rule in (IEnumerable)policy.Rules)
        {
            scanned++;

			// A null read is treated as not enabled, so unreadable rules are skipped.
			if (TryGetBoolNullable(rule, "Enabled") is bool enabled && enabled)
			{
				dynamic direction = GetInt(rule, "Direction");
				// The firewall API uses direction 1 for inbound, so only inbound rules are kept.
				if (direction != 1)
				{
					continue;
				}

				dynamic action = GetInt(rule, "Action");

				if (action == 1 || action == 0)
				{
					if (hasActionFilter)
					{
						// With both Allow and Block off, every rule is skipped and both lists stay
						// empty.
						if (!filters.Allow && !filters.Block)
						{
							continue;
						}

						bool accept = action == 1;
						bool drop = action == 0;
						if (!((filters.Allow && accept) || (filters.Block && drop)))
						{
							continue;
						}
					}

                    dynamic protoValue = GetInt(rule, "Protocol");
                    if (protoValue is int p && IsAllowedProtocol(p))
                    {
                        if (hasProfileFilter)
                        {
                            // When profile filtering is on but the set is empty, every rule is
                            // skipped.
                            if (allowedProfiles == null || allowedProfiles.Count == 0)
                            {
                                continue;
                            }

                            dynamic profilesValue = GetInt(rule, "Profiles");
                            if (!(profilesValue is int profiles))
                            {
                                continue;
                            }

                            // The rule's whole Profiles value must be in the set, so this is an
                            // exact membership test, not a bit test.
                            if (!allowedProfiles.Contains(profiles))
                            {
                                continue;
                            }
                        }

                        RuleDump dump = DumpOneRule(rule);
                        AppLogger.Debug(string.Format(
                            Strings.RawRules_RuleDebugFormat,
                            dump.RuleName, dump.Action, dump.Protocol, dump.LocalPorts, dump.ApplicationName));

                        // AnyApp keeps only rules that name no specific program, service or
                        // package.
                        if (filters.AnyApp && (dump.ApplicationName != "*" || (dump.ServiceName != null && dump.ServiceName != "*") || dump.LocalAppPackageId != null))
                        {
                            continue;
                        }

                        if (filters.AnyIp && dump.RemoteAddresses != "*")
                        {
                            continue;
                        }

                        // With both boxes ticked, only rules with protocol "Any" are kept, and
                        // their ports are not checked.
                        if (filters.AnyTcp && filters.AnyUdp)
                        {
                            if (dump.Protocol != "Any")
                            {
                                continue;
                            }
                        }
                        else if (filters.AnyTcp)
                        {
                            if (dump.Protocol != "TCP" || dump.LocalPorts != "*")
                            {
                                continue;
                            }
                        }
                        else if (filters.AnyUdp)
                        {
                            if (dump.Protocol != "UDP" || dump.LocalPorts != "*")
                            {
                                continue;
                            }
                        }

                        // Optional: exact app filter (if provided)
                        if (filters.AppFilter != null && !string.Equals(dump.ApplicationName, filters.AppFilter, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        // Action 1 is allow; the only other action that reaches this point is 0,
                        // which is block.
                        if (action == 1)
                        {
                            allow.Add(dump);
                        }
                        else
                        {
                            block.Add(dump);
                        }
                    }
                }
            }
        }

        AppLogger.Debug(string.Format(
            Strings.RawRules_ScanSummaryFormat,
            scanned, allow.Count, block.Count));

        // Sorting comes before writing, so the report order follows CompareRules and not the order
        // the policy returned.
        allow.Sort(CompareRules);
        block.Sort(CompareRules);

        WriteReport(reportPath, allow, block);

        if (openNotepad)
        {
            TryOpenNotepad(reportPath);
        }

        return new DumpResult(reportPath, scanned, allow.Count, block.Count);
    }
}
