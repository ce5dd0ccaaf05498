using FirewallToolkit.Services;
using FirewallToolkit.ViewModels;
using S = FirewallToolkit.ViewModels.ControlRulesRiskRegistry.Severity;

namespace FirewallToolkit.Tests;

public class ControlRulesTests
{
    [Theory]
    [InlineData(false, true, true, true, true, S.Gray)]
    [InlineData(true, false, true, true, true, S.Green)]
    [InlineData(true, true, false, true, false, S.Blue)]
    [InlineData(true, true, false, true, true, S.Yellow)]
    [InlineData(true, true, true, false, true, S.Violet)]
    [InlineData(true, true, true, true, true, S.Red)]
    public void RuleSeverityFollowsTheRulesLegend(bool enabled, bool allow, bool anyProgram, bool anyPort, bool anyAddress, int expected)
    {
        Assert.Equal(expected, ControlRulesRiskRegistry.RuleSeverity(enabled, allow, anyProgram, anyPort, anyAddress));
    }

    [Theory]
    [InlineData(false, VerifyFiles.SignatureStatus.NotVerified, S.NotVerified)]
    [InlineData(true, VerifyFiles.SignatureStatus.Unsigned, S.Marked)]
    [InlineData(false, VerifyFiles.SignatureStatus.Signed, S.Signed)]
    [InlineData(false, VerifyFiles.SignatureStatus.Missing, S.Unsigned)]
    public void AppSeverityFollowsTheProcessesLegend(bool marked, VerifyFiles.SignatureStatus status, int expected)
    {
        Assert.Equal(expected, ControlRulesRiskRegistry.AppSeverity(marked, status));
    }
}
