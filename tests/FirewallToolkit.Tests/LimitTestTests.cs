using FirewallToolkit.Common;
using FirewallToolkit.Resources;
using FirewallToolkit.Services;

namespace FirewallToolkit.Tests;

public class LimitTestTests
{
    /// <summary>
    /// This process is no Windows administrator: off Windows WindowsIdentity throws, and
    /// FirewallLimitTest.IsAdmin reads that as not an administrator.
    /// </summary>
    [Fact]
    public void WithoutAdminRightsRunFailsAndCreatesNoRule()
    {
        var messages = new List<string>();
        void Collect(LogEntry e) { lock (messages) messages.Add(e.Message); }
        AppLogger.OnLog += Collect;
        try
        {
            var r = FirewallLimitTest.Run();

            Assert.Equal((false, 0, 0), (r.Success, r.MaxRanges, r.Steps));
            Assert.Equal(Strings.LimitTest_AdminRequired, r.Message);
            Assert.Contains(Strings.LimitTest_NoAdmin, messages);
            Assert.DoesNotContain(Strings.LimitTest_RuleCreated, messages);
        }
        finally
        {
            AppLogger.OnLog -= Collect;
        }
    }
}
