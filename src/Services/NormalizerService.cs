/*
 * Reads a text file of addresses, CIDR blocks and start-end ranges, and sorts each line into an
 * IPv4 or IPv6 list of numeric ranges. Each list is then merged and written to its own file.
 * Addresses become BigInteger values so both families share one code path, and ToAddress turns
 * them back using the family's byte width. Lines that do not parse are counted as skipped, and the
 * counts before and after merging come back in a NormalizeResult.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using FirewallToolkit.Common;
using FirewallToolkit.Resources;

namespace FirewallToolkit.Services;

/// <summary>
/// Turns an address list (one address, CIDR block or start-end range a line) into merged IPv4 and
/// IPv6 range files in the RemoteAddresses form, one start-end range a line, in AppPaths.DataDir.
/// </summary>
internal static class NormalizerService
{
    public static NormalizeResult Normalize(string inputPath)
    {
        // A missing file gives null rather than an exception, so the run still returns a result
        // with zero lines and writes no files.
        var lines = File.Exists(inputPath) ? File.ReadAllLines(inputPath) : null;
        if (lines == null)
            AppLogger.Warn(string.Format(Strings.Normalizer_InputMissing, inputPath));
        else if (lines.Length == 0)
            AppLogger.Warn(string.Format(Strings.Normalizer_InputEmpty, inputPath));

        var v4 = new List<(BigInteger Start, BigInteger End)>();
        var v6 = new List<(BigInteger Start, BigInteger End)>();
        var skipped = 0;
        foreach (var line in lines ?? [])
        {
            // Blank lines fail IPAddress.TryParse and are therefore counted as skipped.
            if (TryParseRange(line.Trim(), out var family, out var range))
                (family == AddressFamily.InterNetwork ? v4 : v6).Add(range);
            else
                skipped++;
        }

        var merged4 = Merge(v4);
        var merged6 = Merge(v6);
        var files = new List<string>();
        // Output files are named after the input's stem: lists.txt gives lists_ipv4.txt and
        // lists_ipv6.txt, and an existing file of that name is overwritten.
        var name = Path.GetFileNameWithoutExtension(inputPath);
        Write(merged4, 4, Path.Combine(AppPaths.DataDir, name + "_ipv4.txt"), files);
        Write(merged6, 16, Path.Combine(AppPaths.DataDir, name + "_ipv6.txt"), files);

        // InRangesV4 and InRangesV6 equal the parsed counts, one range per parsed line before
        // merging.
        return new NormalizeResult
        {
            TotalLines = lines?.Length ?? 0,
            ParsedIPv4 = v4.Count,
            ParsedIPv6 = v6.Count,
            Skipped = skipped,
            InRangesV4 = v4.Count,
            InRangesV6 = v6.Count,
            OutRangesV4 = merged4.Count,
            OutRangesV6 = merged6.Count,
            OutputFiles = files,
        };
    }

    /// <summary>
    /// Accepts "address", "network/prefix" and "start-end" of one family with start not above end.
    /// </summary>
    private static bool TryParseRange(string text, out AddressFamily family, out (BigInteger Start, BigInteger End) range)
    {
        family = default;
        range = default;
        if (text.Contains('/'))
        {
            if (!IPNetwork.TryParse(text, out var net)) return false;
            family = net.BaseAddress.AddressFamily;
            var hostBits = (family == AddressFamily.InterNetwork ? 32 : 128) - net.PrefixLength;
            var start = ToNumber(net.BaseAddress);
            range = (start, start + (BigInteger.One << hostBits) - 1);
            return true;
        }
        // A single address splits into one part, so dash[0] and dash[^1] are the same text and the
        // range holds just that address.
        var dash = text.Split('-');
        if (dash.Length > 2
            || !IPAddress.TryParse(dash[0].Trim(), out var first)
            || !IPAddress.TryParse(dash[^1].Trim(), out var last)
            || first.AddressFamily != last.AddressFamily)
            return false;
        family = first.AddressFamily;
        range = (ToNumber(first), ToNumber(last));
        return range.Start <= range.End;
    }

    private static BigInteger ToNumber(IPAddress address) =>
        new(address.GetAddressBytes(), isUnsigned: true, isBigEndian: true);

    private static string ToAddress(BigInteger value, int size)
    {
        var bytes = value.ToByteArray(isUnsigned: true, isBigEndian: true);
        var full = new byte[size];
        bytes.CopyTo(full, size - bytes.Length);
        return new IPAddress(full).ToString();
    }

    /// <summary>
    /// Sorts by start and joins ranges that overlap or touch (end + 1 == next start).
    /// </summary>
    private static List<(BigInteger Start, BigInteger End)> Merge(List<(BigInteger Start, BigInteger End)> ranges)
    {
        var merged = new List<(BigInteger Start, BigInteger End)>();
        foreach (var r in ranges.OrderBy(r => r.Start))
        {
            if (merged.Count > 0 && r.Start <= merged[^1].End + 1)
                merged[^1] = (merged[^1].Start, BigInteger.Max(merged[^1].End, r.End));
            else
                merged.Add(r);
        }
        return merged;
    }

    private static void Write(List<(BigInteger Start, BigInteger End)> ranges, int size, string path, List<string> files)
    {
        // An empty family writes no file and adds nothing to the output list.
        if (ranges.Count == 0) return;
        Directory.CreateDirectory(AppPaths.DataDir);
        File.WriteAllLines(path, ranges.Select(r => ToAddress(r.Start, size) + "-" + ToAddress(r.End, size)));
        files.Add(path);
    }
}
