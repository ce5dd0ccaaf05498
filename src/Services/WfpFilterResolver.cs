/*
 * Turns WFP runtime filter IDs into a filter name, provider, layer, sublayer and action label. The
 * constructor first loads an optional JSON name file, then opens the local WFP engine. If the
 * engine opens, it enumerates the engine's providers, layers and sublayers into lookup tables.
 * Resolve caches one result per ID. On a cache miss, the filter header is read from the engine,
 * and each GUID is looked up in order: the JSON tables, then the built-in tables, then the engine
 * tables. Names found only in the engine, and filter names missing from JSON, are collected as
 * unknown entries that callers drain with TakeUnknownEntries.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using FirewallToolkit.Common;

namespace FirewallToolkit.Services;

/// <summary>
/// Resolves WFP filter IDs to human-readable descriptions, Provider, Layer, and SubLayer names.
/// Uses a bundled JSON database plus dynamic WFP engine enumeration for extended GUID coverage.
/// </summary>
internal sealed class WfpFilterResolver : IDisposable
{
    /// <summary>
    /// Shared result for every failure path: disposed resolver, no engine, zero ID, failed lookup
    /// or exception. Because Resolve caches whatever ResolveUncached returns, an ID that produced
    /// this value keeps getting it.
    /// </summary>
    private static readonly WfpFilterInfo Empty = new("", "", "", "", "");

    // Known layer GUIDs
    private static readonly Dictionary<Guid, string> LayerNames = new()
    {
        [new Guid("32f90c91-14cc-4cdf-b572-50c479e0c0ed")] = "ALE Auth Connect (IPv4)",
        [new Guid("73dd92ca-3033-40f3-b04f-1fe0105e42d8")] = "ALE Auth Connect (IPv6)",
        [new Guid("b3612034-434a-480e-b5fd-5b4a1b64e536")] = "ALE Auth Recv Accept (V4)",
        [new Guid("d4313ef6-93af-4dc1-8f35-540e8cd86bb2")] = "ALE Auth Recv Accept (V6)",
        [new Guid("30150433-fb01-40a4-8406-3b05b8c1cbc4")] = "ALE Auth Recv Accept (TCP/UDP)",
        [new Guid("f7d19174-4b78-4bd3-89b9-4edcf5e780eb")] = "Outbound Network Connection (V4)",
        [new Guid("582ee270-7dd2-4d9d-83d7-61873a43dda4")] = "Outbound Network Connection (V6)",
        [new Guid("aa8b61a6-cf9b-4dc1-9a47-8bc53859ba59")] = "Outbound Packet1 (IPv4)",
        [new Guid("27b1c7d1-7f1a-4a3d-9cd9-f7d4d8239487")] = "Outbound Packet1 (IPv6)",
        [new Guid("0845c203-4e93-4adc-9feb-07f82a192c10")] = "Inbound Packet Drop (V4)",
        [new Guid("0cb95b6b-56e7-4fa3-843e-1273e8c65e77")] = "Inbound Packet Drop (V6)",
        [new Guid("5a1d75f4-23aa-4523-a077-6a4c7437bce1")] = "Outbound Packet Drop (V4)",
        [new Guid("fa4a13d0-0268-4418-a8c9-37c8514ef98f")] = "Outbound Packet Drop (V6)",
        [new Guid("8577a60a-6285-4518-a69d-bdf4a629f492")] = "Inbound Transport Port Drop (V4)",
        [new Guid("07b67b95-d02f-4e38-bd0f-378d36a07a7d")] = "Inbound Transport Port Drop (V6)",
        [new Guid("96e63f69-41e1-4681-8b8a-0b7f1a500ede")] = "Outbound Transport Port Drop (V4)",
        [new Guid("6dfee734-87d7-488d-b3ea-22e76c955b4b")] = "Outbound Transport Port Drop (V6)",
        [new Guid("f4c1be16-8935-45ad-ab1a-1eab25edc3d0")] = "Inbound IPsec Transport (V4 Discard)",
        [new Guid("b3e62da5-7e5d-4ec7-8940-96e1e0eb162a")] = "Inbound IPsec Transport (V6 Discard)",
        [new Guid("f75e6d8d-b8bc-4ade-a537-a1fe3c3e650f")] = "Inbound IPv4 Loopback",
        [new Guid("b443b3b5-fb9b-4c1e-84bd-3fd91f710833")] = "Inbound IPv6 Loopback",
        [new Guid("8b4b9bbc-ce80-4df8-83d8-0ec8df97b308")] = "ALE Resource Assignment",
        [new Guid("49cb6c55-61fa-47fc-8c95-c42c197f49a6")] = "ALE Auth Listen (IPv4)",
        [new Guid("12f98a94-7c5c-47bf-8ef5-7ba8c91e79cb")] = "ALE Auth Listen (IPv6)",
        [new Guid("4e1ed22a-a17d-4b06-a0f7-a09b29c9cb6a")] = "ALE Flow Established (IPv4)",
        [new Guid("7021d2b3-dfa4-406e-afeb-6afaf7e70efd")] = "ALE Flow Established (IPv6)",
        [new Guid("ba7c643b-7a29-4ef8-b293-41e05e28d861")] = "ALE Endpoint Closed (IPv4)",
        [new Guid("e8c4d4bc-06b1-4635-ae14-9250a77e6c66")] = "ALE Endpoint Closed (IPv6)",
        [new Guid("0bcadefb-7287-45a3-8d9e-c9e695433e21")] = "Inbound MAC Frame (IPv4)",
        [new Guid("2e557556-157b-45c5-82a5-e340a78dd351")] = "Inbound MAC Frame (IPv6)",
        [new Guid("4aa226e9-9020-45fb-956a-c0249923b438")] = "Outbound MAC Frame (IPv4)",
        [new Guid("e9c1568f-f885-4ec8-8ee6-1549e56a8ab3")] = "Outbound MAC Frame (IPv6)",
        [new Guid("c038401a-1c73-4f9f-8a32-6502c2e3387c")] = "Inbound ICMP Error (V4)",
        [new Guid("a6b17075-ebaf-4053-a790-3f382815113e")] = "Inbound ICMP Error (V6)",
        [new Guid("b3cdd441-0411-4a32-8bff-2256b1c9c095")] = "Outbound ICMP Error (V4)",
        [new Guid("65f9bdff-3b2d-4e11-8a58-4464b06e90ed")] = "Outbound ICMP Error (V6)",
        [new Guid("de4da16e-f555-4a43-af3b-2e55277fa44a")] = "Inbound MAC Frame Native",
        [new Guid("86c872b0-76fa-480f-a2e1-e28b8dff1990")] = "Outbound MAC Frame Native",
    };

    /// <summary>
    /// Second step in the provider lookup: consulted after the JSON table and before the engine
    /// enumeration.
    /// </summary>
    private static readonly Dictionary<Guid, string> ProviderNames = new()
    {
        [new Guid("decc16ca-3f88-471c-bfe3-2da76e40c338")] = "Windows Firewall",
        [new Guid("b287bb25-67e6-40a3-bd53-eb4a78392b3d")] = "Windows Service Hardening",
        [new Guid("e57348ad-0f77-4de6-8f73-4500e4ab4256")] = "Windows Filtering Platform Base Filtering",
        [new Guid("1a4c8c5f-9e04-441f-9072-6b0522c6df3b")] = "Advanced Firewall Stealth Rule",
        [new Guid("f9eff35a-5115-484c-b4ac-54ef619a8ec3")] = "WFP Generic Provider",
        [new Guid("d0c3aa27-6562-4984-812a-14ed97118955")] = "WDAG Service Provider",
        [new Guid("c5b76909-b3a9-432e-8d21-b4526b125dc3")] = "Windows Sandbox Service",
    };

    /// <summary>
    /// Second step in the sublayer lookup, after the JSON table and before the engine enumeration.
    /// </summary>
    private static readonly Dictionary<Guid, string> SubLayerNames = new()
    {
        [new Guid("eebecc03-ced4-4380-819a-2752778dd75d")] = "Windows Filtering Platform Base Filtering",
        [new Guid("fb65e1a6-ff94-40dc-82a9-8aa5858d8c23")] = "Core Networking",
        [new Guid("828b4b30-ade0-4463-8f70-ad7cb92bd65c")] = "Acl Network Separation",
        [new Guid("665b34d8-2e7f-4973-929e-ab5607621870")] = "Query Policy",
        [new Guid("c130f151-0b9f-41cd-ad04-1428b6c56a0d")] = "System Startup Acl",
        [new Guid("c91139ab-b3f9-47e4-8b4b-527cdca6b1aa")] = "Windows Firewall - Application Hardening - Client",
        [new Guid("3eb92cf6-55c5-4158-9f05-cb42dde53fbb")] = "Windows Firewall - Application Hardening - Server",
        [new Guid("55526a94-93fd-4b23-9987-1b2021db6f63")] = "Windows Firewall - Service Control",
        [new Guid("6b56320a-4106-440d-8763-a7aa0fec3207")] = "Custom Hardening Acl (IPv4)",
        [new Guid("b6031484-6bec-4bba-bad1-6a017b8eabef")] = "Custom Hardening Acl (IPv6)",
    };

    // Dynamic name loaded from JSON (allows override/extension without recompile)
    private Dictionary<Guid, string> _jsonProviders = new();
    /// <summary>
    /// JSON tables are checked before the built-in tables, so a GUID listed here overrides a
    /// built-in name. A JSON value of "" also counts as a hit and yields an empty name.
    /// </summary>
    private Dictionary<Guid, string> _jsonLayers = new();
    private Dictionary<Guid, string> _jsonSubLayers = new();
    /// <summary>
    /// Keyed by the filter's own display name, compared case-insensitively. A hit replaces the name
    /// in the result.
    /// </summary>
    private Dictionary<string, string> _filterNames = new();

    // Enumeration caches (populated from the live WFP engine)
    private readonly ConcurrentDictionary<ulong, WfpFilterInfo> _cache = new();
    /// <summary>
    /// Keyed by "type:guid:name" so repeats collapse into one entry. TakeUnknownEntries drains it.
    /// </summary>
    private readonly ConcurrentDictionary<string, UnknownWfpEntry> _unknownEntries = new();
    /// <summary>
    /// Filled by LoadDictionaries only when the engine opened; otherwise these three stay empty and
    /// act as the last, empty fallback.
    /// </summary>
    private Dictionary<Guid, string> _providers = new();
    private Dictionary<Guid, string> _layers = new();
    private Dictionary<Guid, string> _subLayers = new();
    /// <summary>
    /// Zero means no usable engine. Resolve, LoadEnum and Dispose all check it before calling
    /// native code.
    /// </summary>
    private nint _engineHandle;
    /// <summary>
    /// One counter caps both debug messages. Up to 3 zero-ID messages count toward the limit of 5
    /// lookup-failure messages, so after 3 zero-ID logs only 2 failure logs remain.
    /// </summary>
    private int _logCount;
    private bool _disposed;
    /// <summary>
    /// Stays 0 when the file is missing, has no Version property, or fails to load before Version
    /// is read.
    /// </summary>
    private int _jsonVersion;

    public WfpFilterResolver()
    {
        // JSON names load first and regardless of whether the engine opens below.
        LoadJsonNames();

        // A null server name targets the local engine; no auth identity or session is passed.
        var result = FwpmEngineOpen0(null, RPC_C_AUTHN_WINNT, nint.Zero, nint.Zero, out _engineHandle);

        switch (result)
        {
            case 0: // ERROR_SUCCESS
                LoadDictionaries();
                break;
            case 5: // ERROR_ACCESS_DENIED (requires SYSTEM/NetworkService)
                AppLogger.Error("WFP engine access denied (error 5) — requires SYSTEM or NetworkService account. " +
                             "Run as SYSTEM via PsExec or use the WFP event log fallback.", null);
                // Clearing the handle makes Resolve return Empty for every ID and makes Dispose
                // skip the close call.
                _engineHandle = nint.Zero;
                break;
            default:
                AppLogger.Error($"WFP engine open failed with error (0x{result:X})", null);
                _engineHandle = nint.Zero;
                break;
        }
    }

    /// <summary>
    /// A missing file returns silently with all tables empty. Any exception is logged and
    /// swallowed. Sections assigned before the failure stay loaded; for example, a non-integer
    /// Version throws before any section is parsed.
    /// </summary>
    private void LoadJsonNames()
    {
        try
        {
            var jsonPath = AppPaths.WfpNamesPath;
            if (!File.Exists(jsonPath)) return;

            var json = File.ReadAllText(jsonPath);
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;

            // GetInt32 throws if Version is not an integral number that fits an int; the catch
            // below absorbs it.
            if (root.TryGetProperty("Version", out var ver))
                _jsonVersion = ver.GetInt32();

            _jsonProviders = ParseGuidSection(root, "Providers");
            _jsonLayers = ParseGuidSection(root, "Layers");
            _jsonSubLayers = ParseGuidSection(root, "SubLayers");
            _filterNames = ParseStringSection(root, "FilterNames");

            AppLogger.Info($"WFP name database loaded: version={_jsonVersion}, " +
                        $"{_jsonProviders.Count} providers, {_jsonLayers.Count} layers, " +
                        $"{_jsonSubLayers.Count} sublayers, {_filterNames.Count} filter names", null);
        }
        catch (Exception ex)
        {
            AppLogger.Error($"Failed to load WFP names JSON: {ex.Message}", null);
        }
    }

    /// <summary>
    /// Property names that are not GUIDs are skipped. A null value becomes "". A repeated GUID
    /// keeps the last value. A section that is not an object, or a non-string value, throws into
    /// LoadJsonNames' catch.
    /// </summary>
    private static Dictionary<Guid, string> ParseGuidSection(JsonElement root, string section)
    {
        var dict = new Dictionary<Guid, string>();
        if (!root.TryGetProperty(section, out var sect)) return dict;

        foreach (var prop in sect.EnumerateObject())
        {
            if (Guid.TryParse(prop.Name, out var g))
                dict[g] = prop.Value.GetString() ?? "";
        }
        return dict;
    }

    private static Dictionary<string, string> ParseStringSection(JsonElement root, string section)
    {
        // Case-insensitive keys mean "Foo" and "FOO" map to one entry, and the later one wins.
        var dict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        if (!root.TryGetProperty(section, out var sect)) return dict;

        foreach (var prop in sect.EnumerateObject())
            dict[prop.Name] = prop.Value.GetString() ?? "";
        return dict;
    }

    public int JsonVersion => _jsonVersion;

    /// <summary>Return unknown GUIDs encountered during resolution and clear the buffer.</summary>
    public List<UnknownWfpEntry> TakeUnknownEntries()
    {
        // Copies the values and then empties the buffer, so an entry is returned once unless it is
        // met again later.
        var list = _unknownEntries.Values.ToList();
        _unknownEntries.Clear();
        return list;
    }

    /// <summary>Whether any unknown GUIDs were encountered since last take.</summary>
    public bool HasUnknownEntries => !_unknownEntries.IsEmpty;

    private void TrackUnknown(string type, string guid, string localizedName)
    {
        // Empty names are never recorded. An entry with the same type, GUID and name is recorded
        // once; filter names have no GUID, so each distinct name is its own entry.
        if (string.IsNullOrEmpty(localizedName)) return;
        // For example, a layer gives "Layer:<guid>:<name>", and a filter name gives
        // "FilterName::<name>" because its GUID part is empty.
        var key = type + ":" + guid + ":" + localizedName;
        _unknownEntries.TryAdd(key, new UnknownWfpEntry(type, guid, localizedName));
    }

    /// <summary>
    /// Runs only after a successful engine open. Each call pairs the create, enumerate and destroy
    /// functions for one object kind.
    /// </summary>
    private void LoadDictionaries()
    {
        _providers = LoadEnum(FwpmProviderCreateEnumHandle0, FwpmProviderEnum0, FwpmProviderDestroyEnumHandle0);
        _layers = LoadEnum(FwpmLayerCreateEnumHandle0, FwpmLayerEnum0, FwpmLayerDestroyEnumHandle0);
        _subLayers = LoadEnum(FwpmSubLayerCreateEnumHandle0, FwpmSubLayerEnum0, FwpmSubLayerDestroyEnumHandle0);

        if (_providers.Count == 0 && _layers.Count == 0 && _subLayers.Count == 0)
        {
            // An empty engine result is not fatal: the JSON and built-in tables still resolve
            // their GUIDs.
            AppLogger.Warn("WFP engine enumeration returned no entries — known GUIDs will still work");
            return;
        }

        AppLogger.Debug($"WFP engine loaded: {_providers.Count} providers, {_layers.Count} layers, {_subLayers.Count} sublayers");
    }

    /// <summary>
    /// Pages through one WFP object kind in batches of up to 100 and collects GUID-to-name pairs.
    /// The loop stops on the first error or empty batch. If an exception occurs, the pairs gathered
    /// so far are still returned. The enum handle is destroyed only after a successful create.
    /// </summary>
    private Dictionary<Guid, string> LoadEnum(
        CreateEnumHandleFunc createEnum,
        EnumFunc enumerate,
        DestroyEnumHandleFunc destroyEnum)
    {
        var dict = new Dictionary<Guid, string>();
        if (_engineHandle == nint.Zero) return dict;

        nint enumHandle = 0;
        var result = createEnum(_engineHandle, 0, out enumHandle);
        if (result != 0) return dict;

        try
        {
            while (true)
            {
                const uint maxBatch = 100;
                // Each batch is an engine-allocated array of pointers to entries and must be freed
                // by the finally below, even if reading an entry throws.
                var err = enumerate(_engineHandle, enumHandle, maxBatch, out var entries, out var numReturned);
                if (err != 0 || numReturned == 0) break;

                try
                {
                    for (uint i = 0; i < numReturned; i++)
                    {
                        // Entry i's pointer sits at i times the pointer size. With 8-byte
                        // pointers, entry 3 is at byte 24.
                        var entryPtr = Marshal.ReadIntPtr(entries, (int)(i * (nuint)nint.Size));
                        var key = Marshal.PtrToStructure<Guid>(entryPtr);
                        // Provider, layer and sublayer structs all begin with a 16-byte GUID key
                        // followed by display data, whose first field is the name pointer, so the
                        // name pointer is at offset 16.
                        var namePtr = Marshal.ReadIntPtr(entryPtr, 16);
                        var name = namePtr == nint.Zero ? string.Empty : Marshal.PtrToStringUni(namePtr) ?? string.Empty;
                        // Entries with an empty GUID are dropped; a repeated GUID keeps the last
                        // name read.
                        if (key != Guid.Empty)
                            dict[key] = name;
                    }
                }
                finally
                {
                    FwpmFreeMemory0(ref entries);
                }
            }
        }
        catch (Exception ex)
        {
            AppLogger.Error($"Error during WFP enumeration: {ex.Message}", null);
        }
        finally
        {
            destroyEnum(_engineHandle, enumHandle);
        }

        return dict;
    }

    /// <summary>
    /// Returns Empty without touching the cache when the resolver is disposed, has no engine, or
    /// gets a zero ID. Every other ID is resolved at most once per resolver, including failures,
    /// which are cached as Empty.
    /// </summary>
    public WfpFilterInfo Resolve(ulong filterRtId)
    {
        if (_disposed || _engineHandle == nint.Zero) return Empty;
        if (filterRtId == 0)
        {
            if (_logCount < 3)
            {
                _logCount++;
                AppLogger.Debug("WFP resolve skipped: filterRtId is zero (event may not populate it)");
            }
            return Empty;
        }

        return _cache.GetOrAdd(filterRtId, ResolveUncached);
    }

    private WfpFilterInfo ResolveUncached(ulong id)
    {
        // Repeats the disposal check because the cache factory can run after Dispose has started.
        if (_disposed) return Empty;

        nint ptr = 0;
        try
        {
            // On success the engine allocates the filter; the finally below frees it on every exit
            // path.
            var res = FwpmFilterGetById0(_engineHandle, id, out ptr);
            if (res != 0 || ptr == nint.Zero)
            {
                if (_logCount < 5)
                {
                    _logCount++;
                    AppLogger.Debug($"WFP filter {id} lookup failed: error={res:X}, ptr={ptr}");
                }
                return Empty;
            }

            // Only the leading fields of FWPM_FILTER0 up to the action are read; fields after it
            // are never accessed.
            var header = Marshal.PtrToStructure<FWPM_FILTER0_Header>(ptr);

            // Filter name — try displayData.name, fall back to displayData.description
            var filterName = ReadString(header.displayData.name);
            if (string.IsNullOrEmpty(filterName))
                filterName = ReadString(header.displayData.description);

            // Apply JSON filter name override
            if (!string.IsNullOrEmpty(filterName))
            {
                // Only non-empty names are overridden or tracked. A name with no JSON entry is
                // recorded as unknown with an empty GUID.
                if (_filterNames.TryGetValue(filterName, out var knownName))
                    filterName = knownName;
                else
                    TrackUnknown("FilterName", "", filterName);
            }

            // Provider name
            string providerName = "";
            // providerKey is a pointer to a GUID rather than an inline GUID; when it is null the
            // provider name stays "".
            if (header.providerKey != nint.Zero)
            {
                var providerGuid = Marshal.PtrToStructure<Guid>(header.providerKey);
                // Order is JSON, then built-in, then engine. Only a non-empty name that comes from
                // the engine is tracked as unknown; names from JSON or the built-in table never
                // are.
                if (!_jsonProviders.TryGetValue(providerGuid, out providerName))
                    if (!ProviderNames.TryGetValue(providerGuid, out providerName))
                    {
                        _providers.TryGetValue(providerGuid, out providerName);
                        if (!string.IsNullOrEmpty(providerName))
                            TrackUnknown("Provider", providerGuid.ToString(), providerName);
                    }

                // A miss in all three tables leaves providerName null, because TryGetValue outputs
                // the default value; this turns that into "".
                providerName ??= "";
            }

            // Layer name
            if (!_jsonLayers.TryGetValue(header.layerKey, out var layerName))
                if (!LayerNames.TryGetValue(header.layerKey, out layerName))
                {
                    _layers.TryGetValue(header.layerKey, out layerName);
                    if (!string.IsNullOrEmpty(layerName))
                        TrackUnknown("Layer", header.layerKey.ToString(), layerName);
                    // Only this branch can end with null; JSON and built-in values are never null.
                    layerName ??= "";
                }

            // SubLayer name
            if (!_jsonSubLayers.TryGetValue(header.subLayerKey, out var subLayerName))
                if (!SubLayerNames.TryGetValue(header.subLayerKey, out subLayerName))
                {
                    _subLayers.TryGetValue(header.subLayerKey, out subLayerName);
                    if (!string.IsNullOrEmpty(subLayerName))
                        TrackUnknown("SubLayer", header.subLayerKey.ToString(), subLayerName);
                    subLayerName ??= "";
                }

            // Action type
            var actionStr = ActionToString(header.action.type);

            // If filter has no name, synthesize a description from the resolved names
            if (string.IsNullOrEmpty(filterName))
            {
                // Synthesis needs both a provider and a layer name. For example, "Windows
                // Firewall" and "ALE Auth Connect (IPv4)" give "Windows Firewall - ALE Auth
                // Connect (IPv4)"; if either is missing, ID 42 gives "Filter 42". Synthesized
                // names bypass the JSON override and unknown tracking.
                filterName = string.IsNullOrEmpty(providerName) || string.IsNullOrEmpty(layerName)
                    ? $"Filter {id}"
                    : $"{providerName} - {layerName}";
            }

            return new WfpFilterInfo(filterName, providerName, layerName, subLayerName, actionStr);
        }
        catch (Exception ex)
        {
            // The returned Empty is cached by Resolve, so this ID is not retried.
            AppLogger.Debug($"WFP resolve error for filter {id}: {ex.Message}");
            return Empty;
        }
        finally
        {
            if (ptr != nint.Zero)
                FwpmFreeMemory0(ref ptr);
        }
    }

    private static string ReadString(nint ptr)
        => ptr == nint.Zero ? string.Empty : Marshal.PtrToStringUni(ptr) ?? string.Empty;

    /// <summary>
    /// Maps the listed action types to labels; any other value is shown in lowercase hex, so 0x2
    /// becomes "Action 0x2".
    /// </summary>
    private static string ActionToString(uint actionType) => actionType switch
    {
        0x1001 => "Block",
        0x1002 => "Permit",
        0x5003 => "Callout Terminating",
        0x6004 => "Callout Inspection",
        0x4005 => "Callout Unknown",
        _ => $"Action 0x{actionType:x}"
    };

    /// <summary>
    /// Can be called more than once. Setting _disposed first makes Resolve and ResolveUncached
    /// return Empty from then on. Cached results are kept but are no longer returned.
    /// </summary>
    public void Dispose()
    {
        if (_disposed) return;
        _disposed = true;
        if (_engineHandle != nint.Zero)
        {
            FwpmEngineClose0(_engineHandle);
            _engineHandle = nint.Zero;
        }
    }

    // ---- Native API ----
    [DllImport("fwpuclnt.dll")]
    private static extern uint FwpmEngineOpen0(
        [MarshalAs(UnmanagedType.LPWStr)] string? serverName, uint authnService,
        nint authIdentity, nint session, out nint engineHandle);

    [DllImport("fwpuclnt.dll")] private static extern uint FwpmEngineClose0(nint engineHandle);
    [DllImport("fwpuclnt.dll")] private static extern uint FwpmFilterGetById0(nint engineHandle, ulong id, out nint filter);
    [DllImport("fwpuclnt.dll")] private static extern void FwpmFreeMemory0(ref nint p);

    // ---- Provider enumeration ----
    [DllImport("fwpuclnt.dll")] private static extern uint FwpmProviderCreateEnumHandle0(nint engineHandle, nint enumTemplate, out nint enumHandle);
    [DllImport("fwpuclnt.dll")] private static extern uint FwpmProviderEnum0(nint engineHandle, nint enumHandle, uint numEntriesRequested, out nint entries, out uint numEntriesReturned);
    [DllImport("fwpuclnt.dll")] private static extern uint FwpmProviderDestroyEnumHandle0(nint engineHandle, nint enumHandle);

    // ---- Layer enumeration ----
    [DllImport("fwpuclnt.dll")] private static extern uint FwpmLayerCreateEnumHandle0(nint engineHandle, nint enumTemplate, out nint enumHandle);
    [DllImport("fwpuclnt.dll")] private static extern uint FwpmLayerEnum0(nint engineHandle, nint enumHandle, uint numEntriesRequested, out nint entries, out uint numEntriesReturned);
    [DllImport("fwpuclnt.dll")] private static extern uint FwpmLayerDestroyEnumHandle0(nint engineHandle, nint enumHandle);

    // ---- SubLayer enumeration ----
    [DllImport("fwpuclnt.dll")] private static extern uint FwpmSubLayerCreateEnumHandle0(nint engineHandle, nint enumTemplate, out nint enumHandle);
    [DllImport("fwpuclnt.dll")] private static extern uint FwpmSubLayerEnum0(nint engineHandle, nint enumHandle, uint numEntriesRequested, out nint entries, out uint numEntriesReturned);
    [DllImport("fwpuclnt.dll")] private static extern uint FwpmSubLayerDestroyEnumHandle0(nint engineHandle, nint enumHandle);

    /// <summary>
    /// These delegates let LoadEnum take the matching native create, enumerate and destroy
    /// functions for providers, layers or sublayers.
    /// </summary>
    private delegate uint CreateEnumHandleFunc(nint engine, nint template, out nint enumHandle);
    private delegate uint EnumFunc(nint engine, nint enumHandle, uint numRequested, out nint entries, out uint numReturned);
    private delegate uint DestroyEnumHandleFunc(nint engine, nint enumHandle);

    /// <summary>
    /// Windows NT authentication service identifier, passed to FwpmEngineOpen0.
    /// </summary>
    private const uint RPC_C_AUTHN_WINNT = 10;

    // ---- WFP struct layouts ----
    private struct FWPM_DISPLAY_DATA0 { public nint name, description; }
    /// <summary>
    /// Mirrors the native FWPM_FILTER0 field order with default sequential layout so that layerKey,
    /// subLayerKey and action land at their native offsets. Reordering or retyping any field here
    /// shifts every later field.
    /// </summary>
    private struct FWPM_FILTER0_Header
    {
        public Guid filterKey; public FWPM_DISPLAY_DATA0 displayData; public uint flags;
        public nint providerKey; public FWP_BYTE_BLOB providerData;
        public Guid layerKey; public Guid subLayerKey; public FWP_VALUE0 weight;
        public uint numFilterConditions; public nint filterCondition; public FWP_ACTION0 action;
    }
    /// <summary>
    /// Both fields are kept so the struct has its native size, even though only type is read.
    /// </summary>
    private struct FWP_ACTION0 { public uint type; public Guid filterType; }
    /// <summary>
    /// Present only to occupy the native blob's size and alignment inside the header.
    /// </summary>
    private struct FWP_BYTE_BLOB { public uint size; public nint data; }
    /// <summary>
    /// The pointer-sized field occupies the native union's space, so subsequent header fields keep
    /// their offsets.
    /// </summary>
    private struct FWP_VALUE0 { public uint type; public nint value; }
}
