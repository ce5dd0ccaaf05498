/*
 * Holds the fixed strings for running netstat and labelling its rows by protocol, port and
 * process. It also holds the resource keys of the theme brushes used for surfaces, borders and
 * text.
 */
namespace FirewallToolkit;

internal static class AppConstants
{
    public static class Platform
    {
        public const string NetstatExe = "netstat.exe";
        /// <summary>
        /// Netstat flags that list all connections with numeric addresses and the owning process ID
        /// of each.
        /// </summary>
        public const string NetstatArgs = "-ano";
        public const string ProtocolTcp = "TCP";
        public const string ProtocolUdp = "UDP";
        public const string PortProtocolSeparator = ":";
        public const string UnknownProcName = "Unknown";
        public const string UnknownPidPrefix = "PID ";
    }

    public static class UI
    {
        public const string ColorSurface = "CardBackgroundFillColorDefaultBrush";
        public const string ColorBorder = "SurfaceStrokeColorDefaultBrush";
        public const string ColorTextPrimary = "TextFillColorPrimaryBrush";
        public const string ColorTextSecondary = "TextFillColorSecondaryBrush";
    }
}
