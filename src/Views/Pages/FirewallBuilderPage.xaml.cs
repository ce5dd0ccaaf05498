using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Windows.Input;
using FirewallToolkit.ViewModels;

namespace FirewallToolkit.Views.Pages;

public partial class FirewallBuilderPage : Page
{
    public FirewallBuilderPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Clearing the filter shows the full country list each time the popup opens.
    /// </summary>
    private void CountryPopup_Opened(object sender, System.EventArgs e)
    {
        if (DataContext is FirewallBuilderViewModel vm)
            vm.CountryFilterText = "";

        CountrySearchBox.Focus();
    }

    /// <summary>
    /// AddedItems is empty when the selection is only cleared, so the popup closes only after a
    /// country is picked.
    /// </summary>
    private void CountryList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (e.AddedItems.Count > 0)
            CountryToggle.IsChecked = false;
    }

    // ==========================================
    // AUTOMATIC DOTS IN THE INPUT BOXES
    // ==========================================
    private void IpBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        // Only digits, dots, hyphens and slashes are accepted
        if (string.IsNullOrEmpty(e.Text)) return;
        char c = e.Text[0];
        if (!char.IsDigit(c) && c != '.' && c != '-' && c != '/')
        {
            e.Handled = true;
            return;
        }

        // After a typed digit, the length of the current block is checked
        if (char.IsDigit(c) && sender is TextBox tb)
        {
            string text = tb.Text;
            int caret = tb.CaretIndex;
            string currentBeforeCaret = text.Substring(0, caret);
            
            // The last separator (- or /), if there is one
            int lastSep = System.Math.Max(currentBeforeCaret.LastIndexOf('-'), currentBeforeCaret.LastIndexOf('/')) + 1;
            string block = currentBeforeCaret.Substring(lastSep);
            
            int lastDot = block.LastIndexOf('.');
            // Example: block "192.168" has its last dot at 3, so 7 - 4 = 3 digits follow it.
            int digitsAfterDot = block.Length - (lastDot + 1);
            int dotsInBlock = block.Count(ch => ch == '.');
            
            // Three digits already typed in the current part AND fewer than 3 dots in the block
            if (digitsAfterDot >= 3 && dotsInBlock < 3)
            {
                // The dot goes in before the typed digit; the event is not handled, so the digit
                // lands after it: "192.168" becomes "192.168.1".
                tb.Text = text.Insert(caret, ".");
                tb.CaretIndex = caret + 1;
            }
        }
    }

    // ==========================================
    // SPACE KEY TYPES A DOT
    // ==========================================
    private void IpBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Space is swallowed and typed as a dot instead.
        if (e.Key == Key.Space && sender is TextBox tb)
        {
            e.Handled = true;
            string text = tb.Text;
            int caret = tb.CaretIndex;
            
            // No dot on empty text; the check looks at the end of the text, not at the caret.
            if (text.Length > 0 && !text.EndsWith("."))
            {
                tb.Text = text.Insert(caret, ".");
                tb.CaretIndex = caret + 1;
            }
        }
    }
}
