namespace FirewallToolkit.Services;

/// <summary>Resolved description of a WFP filter.</summary>
internal sealed record WfpFilterInfo(string FilterName, string ProviderName, string LayerName, string SubLayerName, string Action);

/// <summary>
/// A name known only to the live WFP engine, kept for review. Type is "Provider", "Layer",
/// "SubLayer" or "FilterName".
/// </summary>
internal sealed record UnknownWfpEntry(string Type, string Guid, string LocalizedName);
