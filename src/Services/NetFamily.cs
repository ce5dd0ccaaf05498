namespace FirewallToolkit.Services;

/// <summary>Address family of an observed connection.</summary>
internal enum NetFamily { IPv4, IPv6 }
