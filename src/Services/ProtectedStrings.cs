using FirewallToolkit.Resources;

namespace FirewallToolkit.Services;

/// <summary>
/// Firewall COM names and the stored rule markers, as the rule readers use them.
/// </summary>
internal static class ProtectedStrings
{
    public static string FwPolicyProgId() => "HNetCfg.FwPolicy2";
    public static string FwRuleProgId() => "HNetCfg.FWRule";
    public static string FwRuleNotFound() => "Windows Firewall COM class HNetCfg.FWRule is not available.";
    public static string FwRuleCreateFailed() => "Could not create the Windows Firewall rule object.";
    public static string AnyValue() => "*";
    public static string NoneValue() => Strings.ValueFieldEmpty;
    public static string AllInterfaceTypes() => "All";
}
