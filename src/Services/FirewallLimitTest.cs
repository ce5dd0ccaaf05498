/*
 * Measures how many remote-address ranges a Windows Firewall rule will accept through the firewall
 * COM policy object. Run checks for administrator rights, adds a disabled probe rule, then calls
 * TrySetRanges with address lists built by GenerateRanges. It doubles the count from MinProbe
 * until a count fails or MaxProbe passes, then bisects between the last passing and first failing
 * count until they are at most Precision apart. The finally block hands the policy to
 * TryRemoveTestRule to delete the probe rule by name.
 */
using System.Collections;
using System.Diagnostics;
using System.Security.Principal;
using FirewallToolkit.Common;
using FirewallToolkit.Resources;

namespace FirewallToolkit.Services;

/// <summary>
/// Finds the real limit of the COM interface INetFwPolicy2.RemoteAddresses.
/// </summary>
internal static class FirewallLimitTest
{
    /// <summary>
    /// TrySetRanges and TryRemoveTestRule find the probe rule by this name rather than through a
    /// kept reference.
    /// </summary>
    private const string TestRuleName = "_FirewallToolkit_LimitProbe_";
    private const int MinProbe = 100;
    private const int MaxProbe = 10000;
    /// <summary>
    /// Bisection stops once the passing and failing counts are at most this far apart, so the
    /// reported limit is less than this many below the first failing count.
    /// </summary>
    private const int Precision = 10;

    public static LimitTestResult Run()
    {
        var sw = Stopwatch.StartNew();

        AppLogger.Info(Strings.LimitTest_LogStart);

        // Returns before any COM object is made, so no probe rule exists to clean up.
        if (!IsAdmin())
        {
            AppLogger.Error(Strings.LimitTest_NoAdmin);
            return new LimitTestResult(false, 0, 0, 0, Strings.LimitTest_AdminRequired);
        }

        // Declared outside the try so the finally block can still pass the policy to cleanup when
        // a later step throws.
        dynamic? policy = null;
        dynamic? rule = null;
        // Counts every TrySetRanges call across both phases; the error result reports the steps
        // reached before the exception.
        var totalSteps = 0;

        try
        {
            policy = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2", throwOnError: true)!);
            rule = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule", throwOnError: true)!);

            rule.Name = TestRuleName;
            rule.Direction = 1;
            rule.Action = 0;
            rule.Profiles = int.MaxValue;
            rule.Protocol = 256;
            rule.Enabled = false;
            // The rule starts with a single address and is added disabled, so each probe only
            // replaces its address list.
            rule.RemoteAddresses = "10.0.0.1";

            // The rule is added so that it can be changed
            policy.Rules.Add(rule);

            AppLogger.Info(Strings.LimitTest_RuleCreated);

            // === Phase 1: coarse search by doubling (100, 200, 400, 800, ...) ===
            int lastGood = 0;
            int firstBad = -1;
            int probe = MinProbe;

            AppLogger.Info(string.Format(Strings.LimitTest_Phase1, MinProbe, MaxProbe));

            while (probe <= MaxProbe)
            {
                totalSteps++;
                var ok = TrySetRanges(policy, probe, totalSteps);

                if (ok)
                {
                    lastGood = probe;
                    // Without this break, Math.Min would keep probe at MaxProbe and the loop would
                    // never end.
                    if (probe == MaxProbe) break;
                    // With MaxProbe 10000 the probes run 100, 200, ..., 6400, then Math.Min(12800,
                    // 10000) gives 10000.
                    probe = Math.Min(probe * 2, MaxProbe);
                }
                else
                {
                    firstBad = probe;
                    break;
                }
            }

            int limit;

            if (firstBad == -1)
            {
                // Every probed count passed: no limit up to MaxProbe
                limit = lastGood;
                AppLogger.Info(string.Format(Strings.LimitTest_AllPassed, MaxProbe));
            }
            else if (lastGood == 0)
            {
                // Even MinProbe failed: search below it
                AppLogger.Info(string.Format(Strings.LimitTest_SearchBelow, MinProbe));

                // Treats 1 as passing without probing it; low only rises when a midpoint succeeds.
                int low = 1;
                int high = MinProbe;
                while (high - low > Precision)
                {
                    var mid = (low + high) / 2;
                    totalSteps++;
                    if (TrySetRanges(policy, mid, totalSteps))
                        low = mid;
                    else
                        high = mid;
                }
                limit = low;
            }
            else
            {
                // === Phase 2: binary search for the failure point between lastGood and firstBad ===
                AppLogger.Info(string.Format(Strings.LimitTest_Phase2, lastGood, firstBad, Precision));

                // Invariant: low passed and high failed. For 400 and 800, passing midpoints give
                // 600, 700, 750, 775, 787, 793, stopping at a gap of 7 after six probes.
                int low = lastGood;
                int high = firstBad;
                while (high - low > Precision)
                {
                    var mid = (low + high) / 2;
                    totalSteps++;
                    if (TrySetRanges(policy, mid, totalSteps))
                        low = mid;
                    else
                        high = mid;
                }
                limit = low;
            }

            sw.Stop();

            var result = string.Format(Strings.LimitTest_Result, limit, Precision, totalSteps, sw.ElapsedMilliseconds);
            AppLogger.Info("Итог: " + result);
            AppLogger.Info(Strings.LimitTest_LogEnd);
            return new LimitTestResult(true, limit, totalSteps, sw.ElapsedMilliseconds, result);
        }
        catch (Exception ex)
        {
            sw.Stop();
            AppLogger.Error(Strings.LimitTest_CriticalError, ex);
            return new LimitTestResult(false, 0, totalSteps, sw.ElapsedMilliseconds,
                string.Format(Strings.LimitTest_ErrorMsg, ex.Message));
        }
        finally
        {
            // Runs after either return; policy is null only if creating it threw.
            TryRemoveTestRule(policy);
        }
    }

    /// <summary>
    /// Tries to set the given number of ranges on the rule.
    /// Returns true if it succeeds (all ranges fit), false if they do not.
    /// </summary>
    private static bool TrySetRanges(dynamic policy, int count, int step)
    {
        var sw = Stopwatch.StartNew();
        try
        {
            var ranges = GenerateRanges(count);
            foreach (dynamic r in (IEnumerable)policy.Rules)
            {
                if ((string)r.Name == TestRuleName)
                {
                    // This setter throwing is how a count that is too large shows up; the catch
                    // turns it into false.
                    r.RemoteAddresses = ranges;
                    sw.Stop();
                    AppLogger.Info(string.Format(Strings.LimitTest_StepOk, step, count, sw.ElapsedMilliseconds));
                    return true;
                }
            }
            sw.Stop();
            // A missing probe rule also returns false, so the search treats it as a failing count.
            AppLogger.Warn(string.Format(Strings.LimitTest_StepNotFound, step));
            return false;
        }
        catch (Exception ex)
        {
            sw.Stop();
            // Logs the inner exception's HRESULT when there is one, otherwise the outer one, as
            // eight hex digits.
            var hresult = ex.InnerException != null ? $"0x{ex.InnerException.HResult:X8}" : $"0x{ex.HResult:X8}";
            AppLogger.Info(string.Format(Strings.LimitTest_StepFail, step, count, sw.ElapsedMilliseconds, hresult));
            return false;
        }
    }

    /// <summary>
    /// Builds a string of N ranges of the form "10.0.0.1-10.0.0.1,10.0.1.1-10.0.1.1,...".
    /// </summary>
    private static string GenerateRanges(int count)
    {
        var sb = new System.Text.StringBuilder(count * 30);
        for (var i = 0; i < count; i++)
        {
            if (i > 0) sb.Append(',');
            var high = i / 256;
            var low = i % 256;
            sb.Append($"10.{high}.{low}.1-10.{high}.{low}.1");
        }
        return sb.ToString();
    }

    private static void TryRemoveTestRule(dynamic? policy)
    {
        try
        {
            if (policy == null) return;
            // A failed removal is only logged, so it does not replace the result or exception that
            // Run is already returning.
            policy.Rules.Remove(TestRuleName);
            AppLogger.Info(Strings.LimitTest_RuleDeleted);
        }
        catch (Exception ex)
        {
            AppLogger.Warn(string.Format(Strings.LimitTest_RuleDeleteFailed, ex.Message));
        }
    }

    private static bool IsAdmin()
    {
        try
        {
            using var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
        catch
        {
            // Any failure to read the identity counts as not being an administrator, so Run
            // reports that admin rights are required.
            return false;
        }
    }
}
