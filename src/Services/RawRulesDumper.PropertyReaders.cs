/*
 * Reads a named property from a late-bound object through reflection's InvokeMember and turns the
 * value into text or an int, catching every failure so that one bad property cannot stop the
 * caller. The two Try...Text readers return "<null>" or "<err: message>" markers. GetInt,
 * TryGetString and TryGetProperty return null instead, and GetString swaps that null for a
 * placeholder.
 */
using System;
using System.Linq;
using System.Reflection;

namespace FirewallToolkit.Services;

internal static partial class RawRulesDumper
{
    private static string TryGetVariantArrayText(dynamic obj, string propertyName)
    {
        try
        {
            var v = obj.GetType().InvokeMember(propertyName,
                BindingFlags.GetProperty, null, obj, null);
            if (v == null) return "<null>";
            if (v is object[] arr)
                return string.Join(", ", arr.Select(o => o?.ToString() ?? "<null>"));
            // Typed arrays such as int[] are not object[], so they land here, and Cast<object>
            // boxes each element; an int[] {1, 2} gives "1, 2".
            if (v is Array a)
                return string.Join(", ", a.Cast<object>().Select(o => o?.ToString() ?? "<null>"));
            return v.ToString() ?? "<null>";
        }
        catch (Exception ex)
        {
            // Putting the message inline lets a missing or failing property show up in the text
            // instead of throwing.
            return $"<err: {ex.Message}>";
        }
    }

    private static string TryGetBoolOrIntText(dynamic obj, string propertyName)
    {
        try
        {
            var v = obj.GetType().InvokeMember(propertyName,
                BindingFlags.GetProperty, null, obj, null);
            if (v == null) return "<null>";
            // A bool comes out as "True" or "False".
            if (v is bool b) return b.ToString();
            if (v is int i) return i.ToString();
            return v.ToString() ?? "<null>";
        }
        catch (Exception ex)
        {
            return $"<err: {ex.Message}>";
        }
    }

    /// <summary>
    /// Late-bound read as an int; null when the property is absent, null or not a number.
    /// </summary>
    private static int? GetInt(object obj, string propertyName)
    {
        // Convert.ToInt32 rounds to even, so 2.5 gives 2 and 3.5 gives 4; text such as "abc" or an
        // out-of-range value throws and yields null.
        try { return obj.GetType().InvokeMember(propertyName, BindingFlags.GetProperty, null, obj, null) is object v ? Convert.ToInt32(v) : null; }
        catch { return null; }
    }

    /// <summary>
    /// Late-bound read as text; an absent or null value gives the empty placeholder.
    /// </summary>
    private static string GetString(object obj, string propertyName) =>
        TryGetProperty(obj, propertyName) ?? ProtectedStrings.NoneValue();

    private static string? TryGetString(object obj, string propertyName)
    {
        // The "as" cast gives null for any non-string value, so an int property yields null rather
        // than its digits.
        try { return obj.GetType().InvokeMember(propertyName, BindingFlags.GetProperty, null, obj, null) as string; }
        catch { return null; }
    }

    /// <summary>
    /// An array (Interfaces) is joined with ';', the separator CreateInboundRule splits on.
    /// </summary>
    private static string? TryGetProperty(object obj, string propertyName)
    {
        try
        {
            var v = obj.GetType().InvokeMember(propertyName, BindingFlags.GetProperty, null, obj, null);
            // For example, {"LAN", "WAN"} becomes "LAN;WAN", and a null element adds an empty
            // entry between separators.
            return v is object[] arr ? string.Join(";", arr) : v?.ToString();
        }
        catch { return null; }
    }

    private static string BuildFileName() => "Firewall_Rules_Dump.txt";
}
