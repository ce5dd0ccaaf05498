/*
 * Checks that an entry an OnLog handler logs is not raised to OnLog again. The global debug flag
 * and the handler are restored afterwards.
 */
using FirewallToolkit.Common;

namespace FirewallToolkit.Tests;

public class AppLoggerTests
{
    [Fact]
    public void EntryLoggedByAnOnLogHandlerIsNotRaisedAgain()
    {
        var calls = 0;
        void Handler(LogEntry entry)
        {
            // The cap of 100 stops the recursion if entries are re-raised, so the failure shows as
            // calls above 1 rather than a stack overflow.
            if (!entry.Message.StartsWith("[AppLoggerTests]") || ++calls > 100) return;
            AppLogger.Debug("[AppLoggerTests] trimmed " + calls);
        }

        var debug = AppLogger.IsDebugEnabled;
        AppLogger.IsDebugEnabled = true;
        AppLogger.OnLog += Handler;
        try
        {
            AppLogger.Debug("[AppLoggerTests] outer");
        }
        finally
        {
            AppLogger.OnLog -= Handler;
            AppLogger.IsDebugEnabled = debug;
        }

        Assert.Equal(1, calls);
    }
}
