namespace FirewallToolkit.Services;

/// <summary>
/// A firewall event with its process, addressing, filter and location details.
/// </summary>
internal sealed record FirewallBlockEvent
{
    #region Constructor
    /// <summary>
    /// Takes every value positionally, in the same order the properties and Deconstruct use;
    /// callers pass nineteen arguments and a swap between neighbouring same-typed strings such as
    /// FilterName and ProviderName still compiles.
    /// </summary>
    public FirewallBlockEvent(
        DateTime Time,
        int Pid,
        string Application,
        string Direction,
        string SourceIp,
        int SourcePort,
        string DestIp,
        int DestPort,
        string Protocol,
        ulong FilterRtId,
        string FilterName,
        string ProviderName,
        string LayerName,
        string SubLayerName,
        string Action,
        string Country,
        string City,
        string Isp,
        string ReverseDns)
    {
        // Parameters share the property names, so this. is needed here; without it each line
        // assigns a parameter to itself and the property keeps its default.
        this.Time = Time;
        this.Pid = Pid;
        this.Application = Application;
        this.Direction = Direction;
        this.SourceIp = SourceIp;
        this.SourcePort = SourcePort;
        this.DestIp = DestIp;
        this.DestPort = DestPort;
        this.Protocol = Protocol;
        // The runtime filter ID is unsigned 64-bit and is kept as ulong; narrowing it to long or
        // int would change large IDs.
        this.FilterRtId = FilterRtId;
        this.FilterName = FilterName;
        this.ProviderName = ProviderName;
        this.LayerName = LayerName;
        this.SubLayerName = SubLayerName;
        this.Action = Action;
        this.Country = Country;
        this.City = City;
        this.Isp = Isp;
        this.ReverseDns = ReverseDns;
    }
    #endregion

    #region Properties

    /// <summary>
    /// Timestamp when the event was captured.
    /// </summary>
    public DateTime Time { get; init; }

    /// <summary>
    /// Process ID of the originating process.
    /// </summary>
    public int Pid { get; init; }

    /// <summary>
    /// Path to the process executable.
    /// </summary>
    public string Application { get; init; }

    /// <summary>
    /// Inbound or outbound direction of the traffic.
    /// </summary>
    public string Direction { get; init; }

    /// <summary>
    /// Local IP address.
    /// </summary>
    public string SourceIp { get; init; }

    /// <summary>
    /// Local port number.
    /// </summary>
    public int SourcePort { get; init; }

    /// <summary>
    /// Remote IP address in the same format as <c>SourceIp</c>.
    /// </summary>
    public string DestIp { get; init; }

    /// <summary>
    /// Remote port number.
    /// </summary>
    public int DestPort { get; init; }

    /// <summary>
    /// IP protocol name.
    /// </summary>
    public string Protocol { get; init; }

    /// <summary>
    /// Runtime ID of the WFP filter that generated this event.
    /// </summary>
    public ulong FilterRtId { get; init; }

    /// <summary>
    /// Name of the WFP filter that generated this event.
    /// </summary>
    public string FilterName { get; init; }

    /// <summary>
    /// Name of the WFP provider that owns the filter.
    /// </summary>
    public string ProviderName { get; init; }

    /// <summary>
    /// Name of the WFP layer at which the filter evaluated the packet.
    /// </summary>
    public string LayerName { get; init; }

    /// <summary>
    /// Name of the WFP sub-layer.
    /// </summary>
    public string SubLayerName { get; init; }

    /// <summary>
    /// Action taken for the connection.
    /// </summary>
    public string Action { get; init; }

    /// <summary>
    /// Country resolved from the IP address.
    /// </summary>
    public string Country { get; init; }

    /// <summary>
    /// City resolved from the IP address.
    /// </summary>
    public string City { get; init; }

    /// <summary>
    /// Internet Service Provider resolved from the IP address.
    /// </summary>
    public string Isp { get; init; }

    /// <summary>
    /// Hostname from the reverse DNS lookup of the IP address.
    /// </summary>
    public string ReverseDns { get; init; }

    #endregion

    #region Methods

    /// <summary>
    /// Written by hand rather than generated from a positional record, so its out parameters must
    /// stay in the constructor's order for positional patterns and tuple deconstruction to line up
    /// with construction.
    /// </summary>
    public void Deconstruct(
        out DateTime Time,
        out int Pid,
        out string Application,
        out string Direction,
        out string SourceIp,
        out int SourcePort,
        out string DestIp,
        out int DestPort,
        out string Protocol,
        out ulong FilterRtId,
        out string FilterName,
        out string ProviderName,
        out string LayerName,
        out string SubLayerName,
        out string Action,
        out string Country,
        out string City,
        out string Isp,
        out string ReverseDns)
    {
        // Copies every property into the matching out parameter; a property added to the record
        // must be added here and to the constructor together, or deconstruction will drop it.
        Time = this.Time;
        Pid = this.Pid;
        Application = this.Application;
        Direction = this.Direction;
        SourceIp = this.SourceIp;
        SourcePort = this.SourcePort;
        DestIp = this.DestIp;
        DestPort = this.DestPort;
        Protocol = this.Protocol;
        // Keep this ulong to match the FilterRtId property so deconstruction does not need a cast.
        FilterRtId = this.FilterRtId;
        FilterName = this.FilterName;
        ProviderName = this.ProviderName;
        LayerName = this.LayerName;
        SubLayerName = this.SubLayerName;
        Action = this.Action;
        Country = this.Country;
        City = this.City;
        Isp = this.Isp;
        ReverseDns = this.ReverseDns;
    }

    #endregion
}
