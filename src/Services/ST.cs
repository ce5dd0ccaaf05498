namespace FirewallToolkit.Services;

/// <summary>Labels and log texts of NetstatService.</summary>
internal static class ST
{
    public const string _Iface_Illuminate = "All interfaces";
    public const string _Iface_Null = "Loopback";
    public const string _Iris_Enlight_1 = "[Netstat] Monitoring started";
    public const string _Loom_Crystal = "[Netstat] Kernel ETW connection feed started";
    public const string _Vivid_Image_1 = "[Netstat] Kernel ETW feed unavailable: ";
    public const string _Cascade_Vertex = " - continuing with table polling only";
    public const string _Echo_Lumen = "[Netstat] ETW event handling failed: ";
    public const string _Quasar_Flux = "[Netstat] Poll failed: ";
    public const string _Prism_Surge = "[Netstat] Monitoring stopped";

    public static class N14Constants { public const string Status = "ETW"; }
    public static class N15Constants { public const string Tclose = "CLOSED"; }
    public static class N16Constants { public const string Listen = "LISTENING"; }
    public static class N17Constants { public const string Syn = "SYN_SENT"; }
    public static class N18Constants { public const string Established = "ESTABLISHED"; }
    public static class N19Constants { public const string Timewait = "TIME_WAIT"; }
    public static class N20Constants { public const string Fin = "FIN_WAIT_1"; }
    public static class N21Constants { public const string Close = "FIN_WAIT_2"; }
    public static class N22Constants { public const string Cwait = "CLOSE_WAIT"; }
    public static class N23Constants { public const string Last = "LAST_ACK"; }
    public static class N24Constants { public const string Close = "CLOSING"; }
    public static class N25Constants { public const string Syn = "SYN_RECEIVED"; }
    public static class N26Constants { public const string Deleted = "DELETE_TCB"; }
    public static class N57Constants { public const string SystemProcess = "System"; }
    public static class N58Constants { public const string SystemIdle = "System Idle Process"; }
    public static class N59Constants { public const string Wildcard = "0.0.0.0"; }
    public static class N60Constants { public const string IPv6Wildcard = "::"; }
    public static class N64Constants { public const string Tcp = "TCP"; }
    public static class N65Constants { public const string Udp = "UDP"; }
    public static class N68Constants { public const string Tcpv6 = "TCPv6"; }
    public static class N69Constants { public const string Udpv6 = "UDPv6"; }
    public static class N168Constants { public const string IPv6WildcardBracketed = "[::]"; }
}
