/*
 * Carries line, address and range counts plus an output-file list; every property is required and
 * init-only, so an object initializer must set all nine at construction.
 */
namespace FirewallToolkit.Services;

internal sealed class NormalizeResult
{
    public required int TotalLines { get; init; }
    public required int ParsedIPv4 { get; init; }
    public required int ParsedIPv6 { get; init; }
    public required int Skipped { get; init; }
    public required int InRangesV4 { get; init; }
    public required int InRangesV6 { get; init; }
    public required int OutRangesV4 { get; init; }
    public required int OutRangesV6 { get; init; }
    public required List<string> OutputFiles { get; init; }
}
