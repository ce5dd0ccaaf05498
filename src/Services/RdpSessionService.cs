/*
 * Lists the remote desktop sessions on the local server as RdpSession records. GetActiveSessions
 * walks the native session array from WTSEnumerateSessions. It skips listener, down and
 * initializing entries and any session without a user name, then fills each record through
 * WTSQuerySessionInformation helpers that read strings, numbers, the client address, the display
 * and the WTSINFO timings and byte counts. Every native buffer the API hands back is released with
 * WTSFreeMemory in a finally block. After the WTS pass, one scan of the LocalSessionManager
 * Operational log supplies NetworkIp for the sessions it matches. BuildToOs and IsPrivateIp are
 * standalone helpers for callers.
 */
using System.Diagnostics.Eventing.Reader;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using FirewallToolkit.Resources;

namespace FirewallToolkit.Services;

// Enumerates the current RDP Server sessions by combining two sources:
//   - WTSEnumerateSessions / WTSQuerySessionInformation: live sessions with state, user,
//     source IP, resolution, protocol, build and last/disconnect input times.
//   - Microsoft-Windows-TerminalServices-LocalSessionManager Operational log: source
//     network IP per session (Events 21 and 25).
internal static class RdpSessionService
{
    /// <summary>
    /// A zero server handle makes every WTS call here target the local server.
    /// </summary>
    private static readonly nint WTS_CURRENT_SERVER = nint.Zero;

    /// <summary>
    /// Builds one record per session with a user name and returns an empty list when
    /// WTSEnumerateSessions fails. NetworkIp keeps the not-available text unless the event log
    /// yields an address for that session.
    /// </summary>
    public static List<RdpSession> GetActiveSessions(int rdpPort = 3389)
    {
        var sessions = new List<RdpSession>();

        // Reserved must be 0 and version 1. On success the API allocates the array that
        // sessionInfoPtr owns until WTSFreeMemory in the outer finally.
        if (!WtsApi.WTSEnumerateSessions(WTS_CURRENT_SERVER, 0, 1, out nint sessionInfoPtr, out int count))
            return sessions;

        try
        {
            // The array holds contiguous structs, so the pointer advances by the marshalled struct
            // size; with three sessions the third is read at base + 2 * dataSize.
            int dataSize = Marshal.SizeOf<WTS_SESSION_INFO>();
            nint current = sessionInfoPtr;
            for (int i = 0; i < count; i++)
            {
                var info = Marshal.PtrToStructure<WTS_SESSION_INFO>(current);
                current += dataSize;

                // Listener, down and initializing entries carry no user session to report.
                if (info.State == WTS_CONNECTSTATE.WTSListen ||
                    info.State == WTS_CONNECTSTATE.WTSDown ||
                    info.State == WTS_CONNECTSTATE.WTSInit)
                    continue;

                string user = QueryString(info.SessionID, WTS_INFO_CLASS.WTSUserName);
                // A session whose user name query fails or returns an empty string is dropped, so
                // every record has a user.
                if (string.IsNullOrEmpty(user))
                    continue;

                string domain = QueryString(info.SessionID, WTS_INFO_CLASS.WTSDomainName);
                string clientName = QueryString(info.SessionID, WTS_INFO_CLASS.WTSClientName);
                string clientIp = GetClientIp(info.SessionID);
                string state = FormatState(info.State);
                string protocol = GetProtocol(info.SessionID);
                // The build number is read as a DWORD; 0 means the query failed or the buffer was
                // too short.
                int build = QueryDword(info.SessionID, WTS_INFO_CLASS.WTSClientBuildNumber);
                string resolution = GetClientDisplay(info.SessionID);

                // These keep their null or zero defaults when WTSSessionInfo cannot be read, and
                // the record is still added with the other fields.
                DateTime? logonTime = null;
                DateTime? connectTime = null;
                DateTime? disconnectTime = null;
                DateTime? lastInput = null;
                long bytesRx = 0;
                long bytesTx = 0;
                TimeSpan idle = TimeSpan.Zero;

                if (WtsApi.WTSQuerySessionInformation(WTS_CURRENT_SERVER, info.SessionID, WTS_INFO_CLASS.WTSSessionInfo, out nint infoPtr, out _) && infoPtr != nint.Zero)
                {
                    try
                    {
                        var wtsInfo = Marshal.PtrToStructure<WTSINFO>(infoPtr);
                        logonTime = FileTimeToDateTime(wtsInfo.LogonTime);
                        connectTime = FileTimeToDateTime(wtsInfo.ConnectTime);
                        disconnectTime = FileTimeToDateTime(wtsInfo.DisconnectTime);
                        lastInput = FileTimeToDateTime(wtsInfo.LastInputTime);
                        // IncomingBytes and OutgoingBytes are 32-bit unsigned in WTSINFO and widen
                        // to long here.
                        bytesRx = wtsInfo.IncomingBytes;
                        bytesTx = wtsInfo.OutgoingBytes;

                        // For an Active session: idle is "since last input" (real activity).
                        // For a Disconnected session: WTS does not expose a real idle counter
                        // (LastInputTime keeps the value from the last interaction before the
                        // disconnect and stops updating), so we use "since disconnect" instead,
                        // which is the meaningful elapsed time for that state.
                        if (info.State == WTS_CONNECTSTATE.WTSActive && lastInput.HasValue)
                        {
                            // A last-input stamp that is not in the past gives a non-positive
                            // diff, which leaves idle at zero.
                            var diff = DateTime.Now - lastInput.Value;
                            if (diff > TimeSpan.Zero) idle = diff;
                        }
                        else if (info.State == WTS_CONNECTSTATE.WTSDisconnected && disconnectTime.HasValue)
                        {
                            var diff = DateTime.Now - disconnectTime.Value;
                            if (diff > TimeSpan.Zero) idle = diff;
                        }
                    }
                    finally
                    {
                        // Frees the WTSSessionInfo buffer even if reading the struct throws.
                        WtsApi.WTSFreeMemory(infoPtr);
                    }
                }

                // NetworkIp starts as the not-available text and is replaced below only when the
                // event log supplies an address.
                sessions.Add(new RdpSession(
                    info.SessionID, user, domain, clientName, clientIp, Strings.Value_NotAvailable, state,
                    protocol, build, resolution, logonTime, connectTime, disconnectTime,
                    lastInput, idle, bytesRx, bytesTx));
            }
        }
        finally
        {
            WtsApi.WTSFreeMemory(sessionInfoPtr);
        }

        // Runs after the native array has been freed. Each matched entry is replaced in the list
        // by a copy made with the with expression.
        var networkIps = GetNetworkIpFromEventLog(sessions.Select(s => s.SessionId));
        for (int i = 0; i < sessions.Count; i++)
        {
            if (networkIps.TryGetValue(sessions[i].SessionId, out var ip))
                sessions[i] = sessions[i] with { NetworkIp = ip };
        }

        return sessions;
    }

    /// <summary>
    /// Returns an empty string when the query fails or yields no buffer. Otherwise it reads the
    /// buffer as a null-terminated UTF-16 string, then frees it.
    /// </summary>
    private static string QueryString(int sessionId, WTS_INFO_CLASS infoClass)
    {
        if (!WtsApi.WTSQuerySessionInformation(WTS_CURRENT_SERVER, sessionId, infoClass, out nint ptr, out int bytes))
            return string.Empty;
        if (ptr == nint.Zero)
            return string.Empty;
        try
        {
            return Marshal.PtrToStringUni(ptr) ?? string.Empty;
        }
        finally
        {
            WtsApi.WTSFreeMemory(ptr);
        }
    }

    private static int QueryDword(int sessionId, WTS_INFO_CLASS infoClass)
    {
        if (!WtsApi.WTSQuerySessionInformation(WTS_CURRENT_SERVER, sessionId, infoClass, out nint ptr, out int bytes))
            return 0;
        if (ptr == nint.Zero)
            return 0;
        try
        {
            // Guards against a buffer too short for a 16-bit read. A USHORT class, such as
            // WTSClientProtocolType, returns 2 bytes.
            if (bytes < sizeof(short))
                return 0;
            // A 2- or 3-byte buffer is read as Int16 and 4 or more bytes as Int32;
            // WTSClientProtocolType returns 2 bytes, so a value of 2 reads as 2.
            return bytes < sizeof(int) ? Marshal.ReadInt16(ptr) : Marshal.ReadInt32(ptr);
        }
        finally
        {
            WtsApi.WTSFreeMemory(ptr);
        }
    }

    private static string GetProtocol(int sessionId)
    {
        // 0 is the console session, 1 is ICA and 2 is RDP, and any other code is shown with its
        // number.
        int protocol = QueryDword(sessionId, WTS_INFO_CLASS.WTSClientProtocolType);
        // A failed query also yields 0 from QueryDword, so it is shown as the console text.
        return protocol switch
        {
            0 => Strings.Value_Rdp_Console,
            1 => Strings.Value_Rdp_Ica,
            2 => Strings.Value_Rdp_Rdp,
            _ => string.Format(Strings.Value_Rdp_Unknown, protocol)
        };
    }

    /// <summary>
    /// The arms are tested top-down, so each one covers the builds above the previous bound. For
    /// example, 7601 maps to the 7 text, 9201 to 8.1, 19045 to 10 and 22000 to 11, while 0 maps to
    /// not available.
    /// </summary>
    internal static string BuildToOs(int build) => build switch
    {
        0 => Strings.Value_NotAvailable,
        <= 2600 => string.Format(Strings.BuildToOs_Xp, build),
        <= 6002 => string.Format(Strings.BuildToOs_Vista, build),
        <= 7601 => string.Format(Strings.BuildToOs_7, build),
        <= 9200 => string.Format(Strings.BuildToOs_8, build),
        <= 9600 => string.Format(Strings.BuildToOs_81, build),
        <= 19045 => string.Format(Strings.BuildToOs_10, build),
        _ => string.Format(Strings.BuildToOs_11, build)
    };

    // Reads the LocalSessionManager Operational log (logon 21, reconnection 25), newest first, and
    // returns the most recent source IP per session id. Their data is user, session id, address, so
    // the session id is taken from Props[1] and the address from Props[2]; at most 200 events are
    // scanned.
    private static Dictionary<int, string> GetNetworkIpFromEventLog(IEnumerable<int> sessionIds)
    {
        // An empty set of ids returns at once without opening the log.
        var result = new Dictionary<int, string>();
        var lookup = new HashSet<int>(sessionIds);
        if (lookup.Count == 0)
            return result;

        try
        {
            var query = new EventLogQuery(
                "Microsoft-Windows-TerminalServices-LocalSessionManager/Operational",
                PathType.LogName,
                "*[System[(EventID=21 or EventID=25)]]");
            // Reading newest first makes the first accepted event for a session its latest one,
            // and the ContainsKey check below keeps that first value.
            query.ReverseDirection = true;

            using var reader = new EventLogReader(query);
            int scanned = 0;
            while (reader.ReadEvent() is { } evt)
            {
                // Counts every event read, skipped ones included, so the loop handles 200 events
                // and stops when it reads the 201st.
                if (scanned++ >= 200) break;
                using (evt)
                {
                    if (evt.Properties.Count < 3) continue;
                    // Convert.ToInt32 throws for a value it cannot convert. The outer catch then
                    // ends the whole scan, and the addresses gathered so far are still returned.
                    int sid = Convert.ToInt32(evt.Properties[1].Value);
                    if (!lookup.Contains(sid) || result.ContainsKey(sid)) continue;

                    string candidate = evt.Properties[2].Value?.ToString() ?? string.Empty;
                    // An empty value or "-" counts as no address, and an older event for the same
                    // session may still supply one.
                    if (string.IsNullOrEmpty(candidate) || candidate == "-") continue;

                    result[sid] = candidate;
                    // Stops early once every requested session has an address.
                    if (result.Count == lookup.Count) break;
                }
            }
        }
        catch
        {
            // ignore: the operational log may not be enabled or may be inaccessible
        }

        return result;
    }

    // True if the string is an IPv4 address in the 10/8, 172.16/12 or 192.168/16 private ranges.
    internal static bool IsPrivateIp(string ip)
    {
        if (!IPAddress.TryParse(ip, out IPAddress? addr))
            return false;

        byte[] b = addr.GetAddressBytes();

        // IPv4
        if (b.Length == 4)
        {
            if (b[0] == 10 || (b[0] == 172 && b[1] >= 16 && b[1] <= 31) || (b[0] == 192 && b[1] == 168))
                return true;
        }

        return false;
    }

    private static string GetClientIp(int sessionId)
    {
        if (!WtsApi.WTSQuerySessionInformation(WTS_CURRENT_SERVER, sessionId, WTS_INFO_CLASS.WTSClientAddress, out nint ptr, out int bytes))
            return string.Empty;
        if (ptr == nint.Zero)
            return string.Empty;

        try
        {
            var addr = Marshal.PtrToStructure<WTS_CLIENT_ADDRESS>(ptr);
            // AddressFamily 2 = AF_INET; address is stored in bytes 2-5 of the padded array.
            if (addr.AddressFamily == 2 && addr.Address is { Length: >= 6 })
            {
                string ip = new IPAddress(new byte[] { addr.Address[2], addr.Address[3], addr.Address[4], addr.Address[5] }).ToString();
                // An all-zero address is reported as an empty string, the same as a missing or
                // non-IPv4 address.
                return ip == "0.0.0.0" ? string.Empty : ip;
            }
            return string.Empty;
        }
        finally
        {
            WtsApi.WTSFreeMemory(ptr);
        }
    }

    /// <summary>
    /// Formats the resolution as width x height, so 1920 and 1080 give "1920x1080". If both are
    /// zero, or the query fails, it returns an empty string.
    /// </summary>
    private static string GetClientDisplay(int sessionId)
    {
        if (!WtsApi.WTSQuerySessionInformation(WTS_CURRENT_SERVER, sessionId, WTS_INFO_CLASS.WTSClientDisplay, out nint ptr, out int bytes))
            return string.Empty;
        if (ptr == nint.Zero)
            return string.Empty;

        try
        {
            var d = Marshal.PtrToStructure<WTS_CLIENT_DISPLAY>(ptr);
            if (d.HorizontalResolution == 0 && d.VerticalResolution == 0)
                return string.Empty;
            return $"{d.HorizontalResolution}x{d.VerticalResolution}";
        }
        finally
        {
            WtsApi.WTSFreeMemory(ptr);
        }
    }

    /// <summary>
    /// Returns null for non-positive input, for a value FromFileTime rejects, and for any local
    /// time before 1980. An unset disconnect time of 0 therefore gives null.
    /// </summary>
    private static DateTime? FileTimeToDateTime(long fileTime)
    {
        if (fileTime <= 0) return null;
        try
        {
            var local = DateTime.FromFileTime(fileTime);
            return local.Year < 1980 ? null : local;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// States with no arm, including Listen, Down and Init, fall back to the enum member name.
    /// </summary>
    private static string FormatState(WTS_CONNECTSTATE state) => state switch
    {
        WTS_CONNECTSTATE.WTSActive => Strings.Value_Rdp_Active,
        WTS_CONNECTSTATE.WTSConnected => Strings.Value_Rdp_Connected,
        WTS_CONNECTSTATE.WTSConnectQuery => Strings.Value_Rdp_ConnectQuery,
        WTS_CONNECTSTATE.WTSShadow => Strings.Value_Rdp_Shadow,
        WTS_CONNECTSTATE.WTSDisconnected => Strings.Value_Rdp_Disconnected,
        WTS_CONNECTSTATE.WTSIdle => Strings.Value_Rdp_Idle,
        WTS_CONNECTSTATE.WTSReset => Strings.Value_Rdp_Reset,
        _ => state.ToString()
    };

    // ---------------------------------------------------------------- WTS interop

    private enum WTS_INFO_CLASS
    {
        /// <summary>
        /// Member order sets the numeric values, which are passed straight to the native call as
        /// info-class codes starting at 0, so members must not be reordered or inserted.
        /// </summary>
        WTSInitialProgram,
        WTSApplicationName,
        WTSWorkingDirectory,
        WTSOEMId,
        WTSSessionId,
        WTSUserName,
        WTSWinStationName,
        WTSDomainName,
        WTSConnectState,
        WTSClientBuildNumber,
        WTSClientName,
        WTSClientDirectory,
        WTSClientProductId,
        WTSClientHardwareId,
        WTSClientAddress,
        WTSClientDisplay,
        WTSClientProtocolType,
        WTSIdleTime,
        WTSLogonTime,
        WTSIncomingBytes,
        WTSOutgoingBytes,
        WTSIncomingFrames,
        WTSOutgoingFrames,
        WTSClientInfo,
        WTSSessionInfo,
        WTSSessionInfoEx,
        WTSConfigInfo,
        WTSValidationInfo,
        WTSSessionAddressV4,
        WTSIsRemoteSession
    }

    private enum WTS_CONNECTSTATE
    {
        /// <summary>
        /// The order matches the native state codes read from WTS_SESSION_INFO and WTSINFO,
        /// starting at 0.
        /// </summary>
        WTSActive,
        WTSConnected,
        WTSConnectQuery,
        WTSShadow,
        WTSDisconnected,
        WTSIdle,
        WTSListen,
        WTSReset,
        WTSDown,
        WTSInit
    }

    /// <summary>
    /// The field layout must match the native struct, because its marshalled size is the step used
    /// to walk the session array.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct WTS_SESSION_INFO
    {
        public int SessionID;
        public nint pWinStationName;
        public WTS_CONNECTSTATE State;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct WTSINFO
    {
        public WTS_CONNECTSTATE State;
        public int SessionId;
        public uint IncomingBytes;
        public uint OutgoingBytes;
        public int IncomingFrames;
        public int OutgoingFrames;
        public int IncomingCompressedBytes;
        public int OutgoingCompressedBytes;

        /// <summary>
        /// With the Unicode charset, these fixed character counts set the offsets of the FILETIME
        /// fields that follow; changing a size shifts ConnectTime and every later field.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string WinStationName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string Domain;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string UserName;

        public long ConnectTime;
        public long DisconnectTime;
        public long LastInputTime;
        public long LogonTime;
        public long CurrentTime;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct WTS_CLIENT_ADDRESS
    {
        public int AddressFamily;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] Address;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct WTS_CLIENT_DISPLAY
    {
        public int HorizontalResolution;
        public int VerticalResolution;
        public int ColorDepth;
    }

    private static class WtsApi
    {
        [DllImport("wtsapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool WTSEnumerateSessions(
            nint hServer,
            int reserved,
            int version,
            out nint ppSessionInfo,
            out int pCount);

        [DllImport("wtsapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool WTSQuerySessionInformation(
            nint hServer,
            int sessionId,
            WTS_INFO_CLASS wtsInfoClass,
            out nint ppBuffer,
            out int pBytesReturned);

        /// <summary>
        /// Releases every buffer returned by the two functions above.
        /// </summary>
        [DllImport("wtsapi32.dll")]
        public static extern void WTSFreeMemory(nint pMemory);
    }
}
