// Stand-in for the WPF-UI library (Wpf.Ui), which no package registry here serves: only the
// controls and members the application uses, built on the plain WPF controls.
using System.Windows;

[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.lepo.co/wpfui/2022/xaml", "Wpf.Ui.Controls")]

namespace Wpf.Ui.Controls;

public class FluentWindow : Window
{
    public FluentWindow()
    {
        SetResourceReference(BackgroundProperty, "ApplicationBackgroundBrush");
        SetResourceReference(ForegroundProperty, "TextFillColorPrimaryBrush");
    }
}

public enum ControlAppearance
{
    Primary,
    Transparent,
}

public enum WindowBackdropType
{
    Mica,
}

public class Button : System.Windows.Controls.Button
{
    public static readonly DependencyProperty AppearanceProperty = DependencyProperty.Register(
        nameof(Appearance), typeof(ControlAppearance), typeof(Button),
        new PropertyMetadata(ControlAppearance.Transparent, OnAppearanceChanged));

    public ControlAppearance Appearance
    {
        get => (ControlAppearance)GetValue(AppearanceProperty);
        set => SetValue(AppearanceProperty, value);
    }

    public Button() => ApplyAppearance();

    private static void OnAppearanceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        ((Button)d).ApplyAppearance();

    private void ApplyAppearance()
    {
        if (Appearance == ControlAppearance.Primary)
            SetResourceReference(BackgroundProperty, "SystemAccentColorPrimaryBrush");
        else
            Background = System.Windows.Media.Brushes.Transparent;
        SetResourceReference(ForegroundProperty, "TextFillColorPrimaryBrush");
    }
}

/// <summary>
/// An empty subclass, so it acts as a plain WPF Expander, without WPF-UI's card style and header
/// icon.
/// </summary>
public class CardExpander : System.Windows.Controls.Expander
{
}
