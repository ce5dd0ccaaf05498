// Stand-in for the WPF-UI theme manager: Apply puts the Light or Dark brushes the application looks
// up into the application's resources and raises Changed.
using System.Windows;
using System.Windows.Media;
using Wpf.Ui.Controls;

namespace Wpf.Ui.Appearance;

public enum ApplicationTheme
{
    Unknown,
    Dark,
    Light,
}

public static class ApplicationThemeManager
{
    private static ApplicationTheme _current = ApplicationTheme.Unknown;

    private static readonly (string Key, uint Dark, uint Light)[] Brushes =
    {
        ("ApplicationBackgroundBrush", 0xFF202020, 0xFFF3F3F3),
        ("CardBackgroundFillColorDefaultBrush", 0xFF2B2B2B, 0xFFFFFFFF),
        ("SurfaceStrokeColorDefaultBrush", 0xFF3A3A3A, 0xFFD0D0D0),
        ("TextFillColorPrimaryBrush", 0xFFFFFFFF, 0xFF1B1B1B),
        ("TextFillColorSecondaryBrush", 0xFFC5C5C5, 0xFF5D5D5D),
        ("SystemFillColorSuccessBrush", 0xFF6CCB5F, 0xFF0F7B0F),
        ("SystemFillColorCriticalBrush", 0xFFFF99A4, 0xFFC42B1C),
        ("SystemAccentColorPrimaryBrush", 0xFF4CC2FF, 0xFF005FB8),
    };

    public static event Action<ApplicationTheme, Color>? Changed;

    public static ApplicationTheme GetAppTheme() => _current;

    /// <summary>
    /// This stub ignores the backdrop and updateAccent arguments and sets only eight brushes,
    /// whereas WPF-UI swaps its full theme dictionary and applies the backdrop and system accent.
    /// </summary>
    public static void Apply(ApplicationTheme theme, WindowBackdropType backdrop = WindowBackdropType.Mica, bool updateAccent = true)
    {
        var resources = Application.Current?.Resources;
        if (resources != null)
        {
            foreach (var (key, dark, light) in Brushes)
            {
                var argb = theme == ApplicationTheme.Light ? light : dark;
                var brush = new SolidColorBrush(Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb));
                brush.Freeze();
                resources[key] = brush;
            }
        }

        _current = theme;
        var accent = (SolidColorBrush)(resources?["SystemAccentColorPrimaryBrush"] ?? System.Windows.Media.Brushes.DodgerBlue);
        Changed?.Invoke(theme, accent.Color);
    }
}
