/*
 * Collects the text the Security log monitors use: the XML element and attribute names of event
 * data, the display labels for logon outcomes and logon types, and the log lines written when
 * starting, running, stopping or failing. The FirewallEvents names are the Data fields of
 * Filtering Platform connection events that FirewallEventMonitorService reads. That monitor also
 * borrows the AuthMonitor log name and data node. Common holds shared fallbacks such as the empty
 * string, a dash for missing values, and the loopback addresses.
 */
namespace FirewallToolkit;

internal static partial class AppStrings
{
    public static class AuthMonitor
    {
        /// <summary>
        /// Name of the event log both monitors open; FirewallEventMonitorService queries it through
        /// this AuthMonitor constant.
        /// </summary>
        public const string SecurityLogName = "Security";
        /// <summary>
        /// Event XML keeps each field in a Data element whose Name attribute holds the field name;
        /// these two strings select them.
        /// </summary>
        public const string DataNode = "Data";
        public const string AttrName = "Name";
        public const string AccountName = "TargetUserName";
        public const string AccountDomain = "TargetDomainName";
        public const string IpAddress = "IpAddress";
        public const string WorkstationName = "WorkstationName";
        public const string AuthenticationPackageName = "AuthenticationPackageName";
        public const string LogonType = "LogonType";
        public const string SubStatus = "SubStatus";
        public const string SubjectUserName = "SubjectUserName";
        public const string SubjectDomainName = "SubjectDomainName";
        public const string TargetServerName = "TargetServerName";
        public const string SourceWorkstation = "Workstation";
        public const string StatusCode = "Status";
        public const string ServiceName = "ServiceName";
        public const string Ipv4MappedPrefix = "::ffff:";

        /// <summary>
        /// Display labels for the result of a logon attempt.
        /// </summary>
        public const string StatusSuccess = "Success";
        public const string StatusGranted = "Granted";
        public const string StatusExplicit = "Explicit credentials";
        public const string StatusNtlmValidate = "NTLM validation";
        public const string StatusLocked = "Account locked";
        public const string StatusUnknown = "Unknown";
        public const string StatusUserNotFound = "User not found";
        public const string StatusWrongPassword = "Wrong password";
        public const string StatusAccountRestricted = "Account restricted";

        /// <summary>
        /// Display labels for logon types; the remote interactive label carries an RDP note.
        /// </summary>
        public const string LogonInteractive = "Interactive";
        public const string LogonNetwork = "Network";
        public const string LogonBatch = "Batch";
        public const string LogonService = "Service";
        public const string LogonUnlock = "Unlock";
        public const string LogonNetworkClearText = "NetworkCleartext";
        public const string LogonNewCredentials = "NewCredentials";
        public const string LogonRemoteInteractive = "RemoteInteractive (RDP)";
        public const string LogonCachedInteractive = "CachedInteractive";
        public const string LogonOtherPrefix = "Type ";

        /// <summary>
        /// Error prefixes are followed by the exception message.
        /// </summary>
        public const string ServiceStarting = "[AuthMonitor] Starting Security log monitor";
        public const string ServiceActive = "[AuthMonitor] Watching Security log";
        public const string ServiceStopped = "[AuthMonitor] Stopped";
        public const string ErrorProcessingEvent = "[AuthMonitor] Failed to process event: ";
        public const string ErrorStarting = "[AuthMonitor] Failed to start: ";
        /// <summary>
        /// Reading the Security log generally needs administrator rights.
        /// </summary>
        public const string ErrorUnauthorized = "[AuthMonitor] Access to the Security log was denied - run as administrator";
    }

    public static class FirewallEvents
    {
        /// <summary>
        /// Data field names in 5156/5157 event XML, found through the AuthMonitor DataNode element
        /// and its Name attribute.
        /// </summary>
        public const string FilterRuntimeId = "FilterRTID";
        public const string ProcessId = "ProcessID";
        public const string Application = "Application";
        public const string Direction = "Direction";
        public const string SourceAddress = "SourceAddress";
        public const string SourcePort = "SourcePort";
        public const string DestAddress = "DestAddress";
        public const string DestPort = "DestPort";
        public const string Protocol = "Protocol";

        /// <summary>
        /// FirewallEventMonitorService writes these; ErrorProcessingEvent and ErrorStarting get the
        /// exception message appended.
        /// </summary>
        public const string ServiceStarting = "[FirewallEvents] Starting Security log monitor";
        public const string ServiceActive = "[FirewallEvents] Watching Security log";
        public const string ServiceStopped = "[FirewallEvents] Stopped";
        public const string ErrorProcessingEvent = "[FirewallEvents] Failed to process event: ";
        public const string ErrorStarting = "[FirewallEvents] Failed to start: ";
        public const string ErrorUnauthorized = "[FirewallEvents] Access to the Security log was denied - run as administrator";
    }

    public static class Common
    {
        /// <summary>
        /// None is the empty string and NA is a dash.
        /// </summary>
        public const string None = "";
        public const string NA = "-";
        public const string IPv4Loopback = "127.0.0.1";
        public const string IPv6Loopback = "::1";
        public const string TgtPlaceholder = "Kerberos";
    }
}
