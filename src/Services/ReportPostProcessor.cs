/*
 * Turns "key: value" report lines into readable text using a tab-separated dictionary chosen by
 * the current UI language. ReportDictionary.Load reads two-column lines as key labels and
 * three-column lines as value translations per key, all case-insensitive. DecodeProperty
 * translates one pair and keeps the parsed dictionary cached until the UI language changes, while
 * ApplyDictionaryInPlace reloads the file and rewrites a whole report. Any key or value missing
 * from the dictionary is kept as given.
 */
using System.IO;
using System.Text;
using FirewallToolkit.Common;
using FirewallToolkit.Resources;

namespace FirewallToolkit.Services;

internal static class ReportPostProcessor
{
    public static (string Label, string Value) DecodeProperty(string key, string rawValue)
    {
        // The cache is keyed by the two-letter language, so a change of UI culture forces a reload
        // on the next call. Load throws FileNotFoundException if the chosen file is missing.
        string lang = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
        if (_cached == null || _cachedLang != lang)
        {
            _cached = ReportDictionary.Load(GetDictionaryPath());
            _cachedLang = lang;
        }

        string label = _cached.TryGetLabel(key, out string? l) ? l : key;
        string value = _cached.TryDecodeValue(key, rawValue, out string? v) ? v : rawValue;
        return (label, value);
    }

    public static void ApplyDictionaryInPlace(string reportPath)
    {
        if (string.IsNullOrWhiteSpace(reportPath))
            throw new ArgumentException("Report path is required.", nameof(reportPath));

        var dict = ReportDictionary.Load(GetDictionaryPath());
        // Reads the whole file, rewrites it line by line and writes it back with a UTF-8 BOM,
        // replacing the original contents.
        string[] lines = File.ReadAllLines(reportPath, Encoding.UTF8);
        for (int i = 0; i < lines.Length; i++)
            lines[i] = RewriteLine(lines[i], dict);

        File.WriteAllLines(reportPath, lines, new UTF8Encoding(encoderShouldEmitUTF8Identifier: true));
    }

    private static string RewriteLine(string line, ReportDictionary dict)
    {
        if (string.IsNullOrEmpty(line))
            return line;

        // Only the first colon splits the line, so a value such as "10:30" stays whole in the
        // value part.
        int colon = line.IndexOf(':');
        if (colon < 0)
            return line;

        string key = line.Substring(0, colon).Trim();
        if (key.Length == 0)
            return line;

        string rest = line.Substring(colon + 1);
        string valuePart = rest.TrimStart();
        // Keeps the original spacing after the colon and drops trailing whitespace. "State:   2"
        // keeps its three spaces and becomes "Label:   text" when both the label and the value 2
        // are mapped.
        int padLength = rest.Length - valuePart.Length;
        string padding = padLength > 0 ? rest.Substring(0, padLength) : string.Empty;
        string rawValue = valuePart.Trim();

        string value = dict.TryDecodeValue(key, rawValue, out string? decoded) ? decoded : rawValue;
        string label = dict.TryGetLabel(key, out string? l) ? l : key;

        // A line with nothing after the colon is returned unchanged, even when its key has a
        // label.
        if (valuePart.Length == 0)
            return line;

        return label + ":" + padding + value;
    }

    private static ReportDictionary? _cached;
    private static string _cachedLang = "";

    private static string GetDictionaryPath()
    {
        string lang = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
        // A per-language file under Locales takes precedence; without one, the shared dictionary
        // path is used.
        string perLangPath = Path.Combine(AppPaths.BaseDir, "Locales", $"dicionario-webhook.{lang}.tsv");
        return File.Exists(perLangPath) ? perLangPath : AppPaths.DictionaryPath;
    }

    private sealed class ReportDictionary
    {
        private readonly Dictionary<string, string> _labels;
        private readonly Dictionary<string, Dictionary<string, string>> _values;

        private ReportDictionary(Dictionary<string, string> labels, Dictionary<string, Dictionary<string, string>> values)
        {
            _labels = labels;
            _values = values;
        }

        public static ReportDictionary Load(string path)
        {
            if (!File.Exists(path))
                throw new FileNotFoundException(Strings.Error_DictionaryNotFound, path);

            var labels = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var values = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

            foreach (string raw in File.ReadAllLines(path, Encoding.UTF8))
            {
                if (string.IsNullOrWhiteSpace(raw))
                    continue;
                string entry = raw.Trim();
                // A line that starts with U+FEFF is skipped as a whole.
                if (entry.StartsWith("\uFEFF", StringComparison.Ordinal))
                    continue;

                string[] parts = entry.Split('\t');
                if (parts.Length == 2)
                {
                    string key = parts[0].Trim();
                    string label = parts[1].Trim();
                    if (key.Length > 0 && label.Length > 0)
                        labels[key] = label;
                    continue;
                }

                // Columns after the third are ignored. A repeated key and raw value pair keeps the
                // last readable text, just as a repeated label key keeps its last label.
                if (parts.Length >= 3)
                {
                    string key = parts[0].Trim();
                    string rawValue = parts[1].Trim();
                    string readable = parts[2].Trim();
                    if (key.Length == 0 || rawValue.Length == 0 || readable.Length == 0)
                        continue;

                    if (!values.TryGetValue(key, out var map))
                    {
                        map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        values[key] = map;
                    }
                    map[rawValue] = readable;
                }
            }

            return new ReportDictionary(labels, values);
        }

        public bool TryGetLabel(string key, out string? label) => _labels.TryGetValue(key, out label);
        public bool TryDecodeValue(string key, string rawValue, out string? decoded)
        {
            // An empty raw value returns false without any lookup.
            decoded = string.Empty;
            if (string.IsNullOrEmpty(rawValue))
                return false;
            return _values.TryGetValue(key, out var map) && map.TryGetValue(rawValue, out decoded);
        }
    }
}
