// Stand-in for the Windows Firewall COM interop assembly (NetFwTypeLib), which no package registry
// serves: only the protocol numbers the rule reader uses.
namespace NetFwTypeLib;

public enum NET_FW_IP_PROTOCOL_
{
    NET_FW_IP_PROTOCOL_TCP = 6,
    NET_FW_IP_PROTOCOL_UDP = 17,
}
