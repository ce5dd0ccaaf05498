/*
 * Shows a log list in a Fluent window that scrolls back to the top whenever the bound log
 * collection changes. It also lets the user resize from the top edge and top corners by answering
 * Win32 hit tests itself. The collection handler is attached when the list loads and removed on
 * close, and the hit-test hook is installed once after the first render.
 */
#nullable disable
using System;
using System.Windows;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Collections.Specialized;
using Wpf.Ui.Controls;

namespace FirewallToolkit.Views;

public partial class LogWindow : FluentWindow
{
    public event Action Reattached;
    private const int WM_NCHITTEST = 0x0084;
    private const int HTTOP = 12;
    private const int HTTOPLEFT = 13;
    private const int HTTOPRIGHT = 14;
    private const int RESIZE_BORDER = 8;

    [DllImport("user32.dll")]
    private static extern bool GetWindowRect(nint hWnd, out RECT lpRect);
    private struct RECT { public int Left, Top, Right, Bottom; }

    public LogWindow()
    {
        InitializeComponent();
        ContentRendered += OnContentRendered;
        LogItems.Loaded += (_, _) =>
        {
            if (LogItems.ItemsSource is INotifyCollectionChanged notify)
            {
                // Removing before adding keeps a single subscription if Loaded fires more than
                // once.
                notify.CollectionChanged -= OnLogChanged;
                notify.CollectionChanged += OnLogChanged;
            }
        };
    }

    private void OnLogChanged(object sender, NotifyCollectionChangedEventArgs e) => ScrollToTop();

    private void ScrollToTop()
    {
        // Background priority defers the scroll until after the list has laid out the changed
        // items.
        Dispatcher.BeginInvoke(DispatcherPriority.Background, () =>
            FindScrollViewer(LogItems)?.ScrollToTop());
    }

    /// <summary>
    /// Depth-first search that returns the first ScrollViewer found, or null if there is none.
    /// </summary>
    private static ScrollViewer FindScrollViewer(DependencyObject obj)
    {
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
        {
            var child = VisualTreeHelper.GetChild(obj, i);
            if (child is ScrollViewer sv) return sv;
            var found = FindScrollViewer(child);
            if (found != null) return found;
        }
        return null;
    }

    private void OnContentRendered(object sender, EventArgs e)
    {
        // Unsubscribing here makes sure the hook is added only once.
        ContentRendered -= OnContentRendered;
        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, () =>
        {
            var source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source?.AddHook(TopResizeHook);
        });
    }

    private nint TopResizeHook(nint hwnd, int msg, nint wParam, nint lParam, ref bool handled)
    {
        if (msg != WM_NCHITTEST) return 0;

        // lParam packs screen coordinates, and casting each 16-bit half to short keeps negative
        // positions, so 0xFFF6 becomes -10.
        int x = (short)(lParam.ToInt64() & 0xFFFF);
        int y = (short)(lParam.ToInt64() >> 16 & 0xFFFF);

        if (!GetWindowRect(hwnd, out var rect)) return 0;

        // Only an 8-pixel band is claimed, so with Top at 100, y from 100 to 107 matches; other
        // points return 0 with handled left false, which keeps default handling.
        if (y >= rect.Top && y < rect.Top + RESIZE_BORDER)
        {
            handled = true;
            if (x < rect.Left + RESIZE_BORDER) return HTTOPLEFT;
            if (x >= rect.Right - RESIZE_BORDER) return HTTOPRIGHT;
            return HTTOP;
        }

        return 0;
    }

    protected override void OnClosed(EventArgs e)
    {
        if (LogItems.ItemsSource is INotifyCollectionChanged notify)
            notify.CollectionChanged -= OnLogChanged;
        base.OnClosed(e);
        // Raised after base close handling, so listeners run once the window has closed.
        Reattached?.Invoke();
    }
}
