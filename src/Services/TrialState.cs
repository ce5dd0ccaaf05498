namespace FirewallToolkit.Services;

/// <summary>
/// Whether the program runs limited: true until LicenseService.Evaluate finds a valid licence.
/// While limited, the actions that change the firewall refuse and point to the Registration page.
/// </summary>
public static class TrialState
{
    public static bool IsLimited { get; set; } = true;
}
