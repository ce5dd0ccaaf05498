/*
 * Code-behind for a Fluent window that shows rule, app and group grids, a history tab and a log
 * panel, all driven by a ControlRulesViewModel found in DataContext. On load it subscribes to the
 * view model's scroll, admin-required and property-change events. It then either starts the first
 * rule load or shows a preloaded summary, and OnClosed removes those same subscriptions. Mouse
 * handlers clear the selection when a click lands outside rows and controls, and a message hook
 * added after the first render makes the top edge resizable. The log can be moved into a separate
 * window and back, the journal opens as a single secondary window, and an animated dashed border
 * runs while the view model is loading.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using FirewallToolkit.ViewModels;
using WpfBrushes = System.Windows.Media.Brushes;
using WpfButton = Wpf.Ui.Controls.Button;

namespace FirewallToolkit.Views
{
    public partial class ControlRulesWindow : Wpf.Ui.Controls.FluentWindow
    {
        #region Win32 Interop

        /// <summary>
        /// Window message sent to ask which part of the window lies under the cursor; TopResizeHook
        /// answers it for the top edge.
        /// </summary>
        private const int WM_NCHITTEST = 0x0084;
        /// <summary>
        /// Hit-test results returned from TopResizeHook so the system treats the point as the top,
        /// top-left or top-right resize border.
        /// </summary>
        private const int HTTOP = 12;
        private const int HTTOPLEFT = 13;
        private const int HTTOPRIGHT = 14;
        /// <summary>
        /// Height in pixels of the band along the top of the window rectangle, and width of its
        /// corner zones, that TopResizeHook reports as resize borders.
        /// </summary>
        private const int RESIZE_BORDER = 8;

        /// <summary>
        /// Fills the rectangle with the window's bounds in screen coordinates, which are the same
        /// coordinates WM_NCHITTEST supplies.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(nint hWnd, out RECT lpRect);

        /// <summary>
        /// Sequential layout matches the native four-int rectangle that GetWindowRect writes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left, Top, Right, Bottom;
        }

        #endregion

        /// <summary>
        /// Detached log window; non-null exactly while the log is shown outside this window, and
        /// DetachLog_Click uses that to decide between detaching and reattaching.
        /// </summary>
        private ControlRulesLogWindow? _logWindow;
        /// <summary>
        /// The single open journal window, or null; OnJournalClosed resets it so the next click
        /// opens a fresh one.
        /// </summary>
        private JournalWindow? _journalWindow;
        /// <summary>
        /// Size chosen in the constructor, restored by ReattachLog after the log returns to this
        /// window.
        /// </summary>
        private double _defaultWidth;
        private double _defaultHeight;
        /// <summary>
        /// Storyboard driving the loading border; null when the border is stopped, which
        /// StopRunningBorder checks.
        /// </summary>
        private Storyboard? _runningStoryboard;
        /// <summary>
        /// Timer that hides the admin toast; ShowAdminToast replaces it on each call.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer? _adminToastTimer;

        public ControlRulesWindow()
        {
            InitializeComponent();
            var workArea = SystemParameters.WorkArea;
            // Size is capped at 1050 by 975 or 90% of the work area, whichever is smaller; a 1366
            // by 728 work area gives 1050 by 655.2.
            Width = Math.Min(1050, workArea.Width * 0.9);
            Height = Math.Min(975, workArea.Height * 0.9);
            _defaultWidth = Width;
            _defaultHeight = Height;
            // Both handlers are attached here, before the window is shown, so neither first event
            // is missed.
            ContentRendered += OnContentRendered;
            Loaded += OnLoaded;
        }

        /// <summary>
        /// Runs after the XAML tree exists, so DataContext and the named grids are available; a
        /// window without a ControlRulesViewModel still gets the grid mouse handlers.
        /// </summary>
        private async void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is ControlRulesViewModel vm)
            {
                vm.ScrollToTopRequested += OnScrollToTopRequested;
                vm.ScrollLogToIndexRequested += OnScrollLogToIndex;
                vm.AdminRequired += OnAdminRequired;
                vm.PropertyChanged += OnViewModelPropertyChanged;

                // Covers a load that started before the window appeared; later changes arrive
                // through OnViewModelPropertyChanged.
                if (vm.IsLoading)
                    StartRunningBorder();

                // An empty rule list means nothing was preloaded, so this window triggers the
                // first load; MarkWindowShown is called before the load starts.
                if (vm.AllRules.Count == 0)
                {
                    vm.MarkWindowShown();
                    await vm.LoadRulesAsync();
                    // Queued at Loaded priority after the await, so the grids have rows before
                    // their star columns are measured again.
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, () =>
                    {
                        InvalidateDataGridColumns(RulesDataGrid);
                        InvalidateDataGridColumns(AppsDataGrid);
                        InvalidateDataGridColumns(GroupsDataGrid);
                    });
                }
                else
                {
                    // Rules already exist, so no load is run and only the summary for the
                    // preloaded data is shown.
                    vm.ShowPreloadedSummary();
                }
            }

            // Rule, app and group grids clear the main selection on empty-area clicks; the three
            // history grids clear the history selection instead.
            RulesDataGrid.PreviewMouseDown += DataGrid_PreviewMouseDown;
            AppsDataGrid.PreviewMouseDown += DataGrid_PreviewMouseDown;
            GroupsDataGrid.PreviewMouseDown += DataGrid_PreviewMouseDown;
            HistoryRulesDataGrid.PreviewMouseDown += HistoryDataGrid_PreviewMouseDown;
            HistoryAppsDataGrid.PreviewMouseDown += HistoryDataGrid_PreviewMouseDown;
            HistoryActionsDataGrid.PreviewMouseDown += HistoryDataGrid_PreviewMouseDown;
        }

        private void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs args)
        {
            // Only IsLoading is watched; every other property change is ignored.
            if (sender is ControlRulesViewModel vm && args.PropertyName == nameof(vm.IsLoading))
            {
                if (vm.IsLoading)
                    StartRunningBorder();
                else
                    StopRunningBorder();
            }
        }

        private void OnScrollLogToIndex(int index)
        {
            // Background priority lets pending layout finish first; if the entry's container has
            // not been generated yet, nothing is scrolled.
            Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Background,
                () =>
                {
                    // The entry's position within the viewport plus the current offset puts it at
                    // the top.
                    if (FindScrollViewer(LogItemsControl) is { } sv &&
                        LogItemsControl.ItemContainerGenerator.ContainerFromIndex(index) is FrameworkElement item)
                        sv.ScrollToVerticalOffset(sv.VerticalOffset + item.TransformToAncestor(sv).Transform(new Point()).Y);
                });
        }

        /// <summary>
        /// Depth-first search of the visual children, returning the first ScrollViewer in child
        /// order; the passed element itself is never tested.
        /// </summary>
        private static ScrollViewer? FindScrollViewer(DependencyObject obj)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                if (child is ScrollViewer sv) return sv;
                var result = FindScrollViewer(child);
                if (result != null) return result;
            }
            return null;
        }

        /// <summary>
        /// Digits only, with segment dots added automatically; a typed '.' or any other non-digit
        /// is rejected, so dots come only from here or from the Space key.
        /// </summary>
        private void IpSearchBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // An empty composition has no first character to test, so it is let through unchanged.
            if (string.IsNullOrEmpty(e.Text)) return;
            if (!char.IsDigit(e.Text[0]))
            {
                e.Handled = true;
                return;
            }

            var tb = (TextBox)sender;
            var text = tb.Text;
            var caret = tb.CaretIndex;

            // Counts the digits between the last dot before the caret and the caret itself.
            var beforeCaret = text[..caret];
            var lastDot = beforeCaret.LastIndexOf('.');
            var digitsInSegment = beforeCaret.Length - (lastDot + 1);
            var dotCount = text.Count(c => c == '.');

            // With text "192" and the caret at 3, typing '1' gives digitsInSegment 3 and dotCount
            // 0, so "." is inserted first; the digit then lands after it and gives "192.1". No
            // more than three dots are ever added this way.
            if (digitsInSegment >= 3 && dotCount < 3)
            {
                tb.Text = text.Insert(caret, ".");
                // The caret is moved past the new dot so the unhandled keystroke is inserted after
                // it.
                tb.CaretIndex = caret + 1;
            }
        }

        /// <summary>
        /// Space never reaches the text box; it becomes a dot when the text is non-empty, has fewer
        /// than three dots and does not already end in a dot.
        /// </summary>
        private void IpSearchBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
                if (sender is TextBox tb)
                {
                    var text = tb.Text;
                    var dotCount = text.Count(c => c == '.');
                    // The EndsWith test looks at the end of the whole text, not at the character
                    // before the caret.
                    if (dotCount < 3 && text.Length > 0 && !text.EndsWith("."))
                    {
                        var caret = tb.CaretIndex;
                        tb.Text = text.Insert(caret, ".");
                        tb.CaretIndex = caret + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the selection for a click anywhere on the root grid unless the click is inside a
        /// row, a button, a check box or a column header; the walk goes up from the element that
        /// was actually hit.
        /// </summary>
        private void RootGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            for (DependencyObject? current = e.OriginalSource as DependencyObject;
                 current != null;
                 current = VisualTreeHelper.GetParent(current))
            {
                if (current is System.Windows.Controls.DataGridRow
                    or System.Windows.Controls.Primitives.ButtonBase
                    or CheckBox
                    or System.Windows.Controls.Primitives.DataGridColumnHeader)
                    return;
            }
            if (DataContext is ControlRulesViewModel vm)
                vm.ClearSelectionCommand.Execute(null);
        }

        /// <summary>
        /// Same walk as RootGrid_MouseDown, but only buttons and check boxes keep the selection,
        /// since the log panel has no grid rows; being a preview handler, it runs before child
        /// controls handle the click.
        /// </summary>
        private void LogPanel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            for (DependencyObject? current = e.OriginalSource as DependencyObject;
                 current != null;
                 current = VisualTreeHelper.GetParent(current))
            {
                if (current is System.Windows.Controls.Primitives.ButtonBase or CheckBox)
                    return;
            }
            if (DataContext is ControlRulesViewModel vm)
                vm.ClearSelectionCommand.Execute(null);
        }

        /// <summary>
        /// Hit-tests at the click point and walks up to the grid; a hit anywhere in the grid that
        /// is not within a row clears the main selection.
        /// </summary>
        private void DataGrid_PreviewMouseDown(object? sender, MouseButtonEventArgs e)
        {
            if (sender is not System.Windows.Controls.DataGrid grid)
                return;

            var hit = VisualTreeHelper.HitTest(grid, e.GetPosition(grid));
            if (hit?.VisualHit == null)
                return;

            // The walk stops at the grid itself, so ancestors of the grid are never checked.
            for (DependencyObject? current = hit.VisualHit; current != null && current != grid; current = VisualTreeHelper.GetParent(current))
            {
                if (current is System.Windows.Controls.DataGridRow)
                    return;
            }

            if (DataContext is ControlRulesViewModel vm)
                vm.ClearSelectionCommand.Execute(null);
        }

        /// <summary>
        /// Setting a star column to width 0 and then back to its old star value forces the grid to
        /// recompute the star widths; columns with other width types are left alone.
        /// </summary>
        private static void InvalidateDataGridColumns(System.Windows.Controls.DataGrid grid)
        {
            foreach (var col in grid.Columns)
            {
                if (col.Width.IsStar)
                {
                    var v = col.Width.Value;
                    col.Width = new DataGridLength(0);
                    col.Width = new DataGridLength(v, DataGridLengthUnitType.Star);
                }
            }
            // Forces the layout pass now rather than waiting for the next one.
            grid.UpdateLayout();
        }

        /// <summary>
        /// Each list name picks a grid; names other than "Rules", "Apps" and "Groups", and grids
        /// with no items, are skipped.
        /// </summary>
        private void OnScrollToTopRequested(string[] lists)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, () =>
            {
                foreach (var list in lists)
                {
                    var grid = list == "Rules" ? RulesDataGrid
                        : list == "Apps" ? AppsDataGrid
                        : list == "Groups" ? GroupsDataGrid
                        : null;
                    if (grid?.Items.Count > 0)
                        grid.ScrollIntoView(grid.Items[0]);
                }
            });
        }

        /// <summary>
        /// Same hit test as DataGrid_PreviewMouseDown, but it clears the history selection rather
        /// than the main one.
        /// </summary>
        private void HistoryDataGrid_PreviewMouseDown(object? sender, MouseButtonEventArgs e)
        {
            if (sender is not System.Windows.Controls.DataGrid grid)
                return;

            var hit = VisualTreeHelper.HitTest(grid, e.GetPosition(grid));
            if (hit?.VisualHit == null)
                return;

            for (DependencyObject? current = hit.VisualHit; current != null && current != grid; current = VisualTreeHelper.GetParent(current))
            {
                if (current is System.Windows.Controls.DataGridRow)
                    return;
            }

            if (DataContext is ControlRulesViewModel vm)
                vm.HistoryClearSelectionCommand.Execute(null);
        }

        /// <summary>
        /// The view model may raise this off the UI thread; in that case the call is queued to the
        /// dispatcher and runs again there, where CheckAccess succeeds.
        /// </summary>
        private void OnAdminRequired()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(OnAdminRequired);
                return;
            }
            ShowAdminToast();
        }

        /// <summary>
        /// Each call stops the previous timer and starts a new six-second one, so repeated requests
        /// keep the toast visible for six seconds after the latest call.
        /// </summary>
        private void ShowAdminToast()
        {
            _adminToastTimer?.Stop();
            AdminToast.Visibility = Visibility.Visible;

            // Opacity always restarts from 0, even if the toast is already showing.
            var fadeIn = new System.Windows.Media.Animation.DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(300))
            {
                EasingFunction = new System.Windows.Media.Animation.QuadraticEase { EasingMode = System.Windows.Media.Animation.EasingMode.EaseIn }
            };
            AdminToast.BeginAnimation(OpacityProperty, fadeIn);

            _adminToastTimer = new System.Windows.Threading.DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(6)
            };
            // The lambda reads the field, which by the time it runs holds the timer this call
            // created.
            _adminToastTimer.Tick += (_, _) =>
            {
                _adminToastTimer.Stop();
                HideAdminToast();
            };
            _adminToastTimer.Start();
        }

        /// <summary>
        /// Does nothing if the toast is already hidden; fading from the current opacity avoids a
        /// jump if the fade-in has not finished.
        /// </summary>
        private void HideAdminToast()
        {
            if (AdminToast.Visibility != Visibility.Visible)
                return;

            var fadeOut = new System.Windows.Media.Animation.DoubleAnimation(AdminToast.Opacity, 0, TimeSpan.FromMilliseconds(250));
            // Collapsing only after the fade completes keeps the toast visible for the whole
            // fade-out.
            fadeOut.Completed += (_, _) => AdminToast.Visibility = Visibility.Collapsed;
            AdminToast.BeginAnimation(OpacityProperty, fadeOut);
        }

        /// <summary>
        /// Starts this executable again through the shell with the elevation verb, then shuts the
        /// current application down.
        /// </summary>
        private void RunAsAdmin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var exePath = Environment.ProcessPath;
                // With no known process path there is nothing to relaunch, so the click does
                // nothing.
                if (exePath == null) return;
                Process.Start(new ProcessStartInfo
                {
                    FileName = exePath,
                    UseShellExecute = true,
                    Verb = Common.Constants.Commands.RunAsAdmin
                });
                // Reached only if Process.Start did not throw, so the current instance stays open
                // when the new one fails to start.
                Application.Current.Shutdown();
            }
            catch (System.ComponentModel.Win32Exception) { }
        }

        /// <summary>
        /// Removes itself first so the hook is added only once, then waits until Loaded priority to
        /// read the window handle.
        /// </summary>
        private void OnContentRendered(object? sender, EventArgs e)
        {
            ContentRendered -= OnContentRendered;
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, () =>
            {
                var source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
                source?.AddHook(TopResizeHook);
            });
        }

        /// <summary>
        /// Handles only WM_NCHITTEST; every other message, and any point below the top band,
        /// returns zero with handled left false, so default processing still applies.
        /// </summary>
        private IntPtr TopResizeHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg != WM_NCHITTEST)
                return IntPtr.Zero;

            // lParam packs screen x in the low 16 bits and y in the next 16; casting each to short
            // keeps negative coordinates on monitors left of or above the primary one.
            var pt = lParam.ToInt64();
            var x = (short)(pt & 0xFFFF);
            var y = (short)((pt >> 16) & 0xFFFF);

            if (!GetWindowRect(hwnd, out var wr))
                return IntPtr.Zero;

            // With Left 100, Top 50 and Right 1150, the point (104, 52) is in the band and returns
            // HTTOPLEFT, (1145, 52) returns HTTOPRIGHT, and (500, 52) returns HTTOP.
            if (y >= wr.Top && y < wr.Top + RESIZE_BORDER)
            {
                handled = true;
                if (x < wr.Left + RESIZE_BORDER)
                    return HTTOPLEFT;
                if (x >= wr.Right - RESIZE_BORDER)
                    return HTTOPRIGHT;
                return HTTOP;
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Shows the rules content and its attention block, marks the Rules tab button as primary,
        /// and clears both tab flags on the view model.
        /// </summary>
        private void TabRules_Click(object sender, RoutedEventArgs e)
        {
            RulesTabContent.Visibility = Visibility.Visible;
            HistoryTabContent.Visibility = Visibility.Collapsed;
            TabRulesBtn.Appearance = Wpf.Ui.Controls.ControlAppearance.Primary;
            TabHistoryBtn.Appearance = Wpf.Ui.Controls.ControlAppearance.Transparent;
            RulesAttentionBlock.Visibility = Visibility.Visible;
            HistoryAttentionBlock.Visibility = Visibility.Collapsed;
            if (DataContext is ControlRulesViewModel vm)
            {
                vm.IsHistoryTab = false;
                vm.IsJournalTab = false;
            }
                
        }

        /// <summary>
        /// Mirror of TabRules_Click for the history tab; IsJournalTab is cleared here as well.
        /// </summary>
        private void TabHistory_Click(object sender, RoutedEventArgs e)
        {
            RulesTabContent.Visibility = Visibility.Collapsed;
            HistoryTabContent.Visibility = Visibility.Visible;
            TabRulesBtn.Appearance = Wpf.Ui.Controls.ControlAppearance.Transparent;
            TabHistoryBtn.Appearance = Wpf.Ui.Controls.ControlAppearance.Primary;
            RulesAttentionBlock.Visibility = Visibility.Collapsed;
            HistoryAttentionBlock.Visibility = Visibility.Visible;
            if (DataContext is ControlRulesViewModel vm)
            {
                vm.IsHistoryTab = true;
                vm.IsJournalTab = false;
            }
        }

        /// <summary>
        /// A second click brings the existing journal window forward instead of opening another.
        /// </summary>
        private void OpenJournal_Click(object sender, RoutedEventArgs e)
        {
            if (_journalWindow != null)
            {
                _journalWindow.Activate();
                return;
            }

            // The journal shares this window's view model, is 700 wide, and matches this window's
            // current height.
            _journalWindow = new JournalWindow
            {
                DataContext = DataContext,
                Width = 700,
                Height = Height
            };
            // JournalClosed clears the reference, so the next click creates a new journal window.
            _journalWindow.JournalClosed += OnJournalClosed;
            Common.WindowPositioner.PositionAndShow(_journalWindow, this, Common.WindowSide.Left);
        }

        /// <summary>
        /// Double-clicking a selected app opens Explorer with the select option and the quoted full
        /// path, only when that file exists.
        /// </summary>
        private void AppsDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (DataContext is ControlRulesViewModel vm && vm.SelectedApp != null)
            {
                var path = vm.SelectedApp.FullPath;
                if (File.Exists(path))
                {
                    Process.Start(new ProcessStartInfo
                    {
                        FileName = Common.Constants.Shell.Explorer,
                        Arguments = $"{Common.Constants.Shell.SelectOption}\"{path}\"",
                        UseShellExecute = true
                    });
                }
            }
        }

        /// <summary>
        /// Same as AppsDataGrid_MouseDoubleClick, using the history tab's selected app.
        /// </summary>
        private void HistoryAppsDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (DataContext is ControlRulesViewModel vm && vm.HistorySelectedApp != null)
            {
                var path = vm.HistorySelectedApp.FullPath;
                if (File.Exists(path))
                {
                    Process.Start(new ProcessStartInfo
                    {
                        FileName = Common.Constants.Shell.Explorer,
                        Arguments = $"{Common.Constants.Shell.SelectOption}\"{path}\"",
                        UseShellExecute = true
                    });
                }
            }
        }

        /// <summary>
        /// History IP box reuses the same digit and dot rules as the main IP box.
        /// </summary>
        private void HistoryIpSearchBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            IpSearchBox_PreviewTextInput(sender, e);
        }

        private void HistoryIpSearchBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            IpSearchBox_PreviewKeyDown(sender, e);
        }

        /// <summary>
        /// Toggles the log: if it is already detached, the click reattaches it instead.
        /// </summary>
        private void DetachLog_Click(object sender, RoutedEventArgs e)
        {
            if (_logWindow != null)
            {
                ReattachLog();
                return;
            }

            // The detached log shares the view model and starts at this window's current size.
            _logWindow = new ControlRulesLogWindow
            {
                DataContext = DataContext,
                Width = Width,
                Height = Height
            };
            _logWindow.Reattached += ReattachLog;
            Common.WindowPositioner.PositionAndShow(_logWindow, this, Common.WindowSide.Left);

            // With the log panel hidden, the content row takes all remaining height and the tab
            // contents get a bottom margin of 12.
            LogPanel.Visibility = Visibility.Collapsed;
            LogSplitter.Visibility = Visibility.Collapsed;
            LogRow.MinHeight = 0;
            LogRow.Height = GridLength.Auto;
            ContentRow.Height = new GridLength(1, GridUnitType.Star);
            RulesTabContent.Margin = new Thickness(12, 0, 12, 12);
            HistoryTabContent.Margin = new Thickness(12, 0, 12, 12);

        }

        /// <summary>
        /// Returns the log from the separate window and restores the layout that DetachLog_Click
        /// changed, including the constructor's window size.
        /// </summary>
        private void ReattachLog()
        {
            if (_logWindow == null)
                return;

            // The handler is removed before Close so the log window cannot call back into this
            // method. Close is called only while the window is still loaded and not already closing.
            _logWindow.Reattached -= ReattachLog;
            if (_logWindow.IsLoaded && !_logWindow.IsClosing)
                _logWindow.Close();

            // Cleared before the layout is restored, so the next DetachLog_Click detaches again.
            _logWindow = null;

            LogPanel.Visibility = Visibility.Visible;
            LogSplitter.Visibility = Visibility.Visible;
            // The content row goes back to a fixed 480, and the log row takes the remaining
            // height, at least 80.
            ContentRow.Height = new GridLength(480);
            LogRow.MinHeight = 80;
            LogRow.Height = new GridLength(1, GridUnitType.Star);
            RulesTabContent.Margin = new Thickness(12, 0, 12, 0);
            HistoryTabContent.Margin = new Thickness(12, 0, 12, 0);

            Width = _defaultWidth;
            Height = _defaultHeight;
        }

        /// <summary>
        /// Raised by the journal window; unsubscribing and clearing the reference lets
        /// OpenJournal_Click create a new window next time.
        /// </summary>
        private void OnJournalClosed()
        {
            if (_journalWindow == null) return;
            _journalWindow.JournalClosed -= OnJournalClosed;
            _journalWindow = null;
        }

        /// <summary>
        /// Opens a borderless, transparent, non-resizable window owned by this one and centered on
        /// it; it sizes to its content up to 520 wide and holds a card with a title, a colour
        /// legend and an OK button.
        /// </summary>
        private void RulesInfo_Click(object sender, RoutedEventArgs e)
        {
            var win = new Window
            {
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                AllowsTransparency = true,
                Background = System.Windows.Media.Brushes.Transparent,
                SizeToContent = SizeToContent.WidthAndHeight,
                MinHeight = 0,
                MinWidth = 0,
                MaxWidth = 520,
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ShowInTaskbar = false
            };

            // Card colours come from theme resources found through FindResource, which throws if a
            // key is missing.
            var card = new Border
            {
                CornerRadius = new CornerRadius(8),
                Padding = new Thickness(20, 16, 20, 16),
                Background = (System.Windows.Media.Brush)FindResource("CardBackgroundFillColorDefaultBrush"),
                BorderBrush = (System.Windows.Media.Brush)FindResource("SurfaceStrokeColorDefaultBrush"),
                BorderThickness = new Thickness(1),
                Effect = new System.Windows.Media.Effects.DropShadowEffect
                {
                    BlurRadius = 20,
                    ShadowDepth = 4,
                    Opacity = 0.3
                }
            };

            var panel = new StackPanel();

            panel.Children.Add(new TextBlock
            {
                Text = FirewallToolkit.Resources.Strings.ControlRules_Legend_Title,
                FontWeight = FontWeights.SemiBold,
                FontSize = 14,
                Foreground = (System.Windows.Media.Brush)FindResource("TextFillColorPrimaryBrush"),
                Margin = new Thickness(0, 0, 0, 10)
            });

            var textBlock = new TextBlock
            {
                FontSize = 12,
                Foreground = (System.Windows.Media.Brush)FindResource("TextFillColorSecondaryBrush"),
                TextWrapping = TextWrapping.Wrap
            };
            var textBrush = (System.Windows.Media.Brush)FindResource("TextFillColorSecondaryBrush");

            // Each legend entry adds two Runs: a large coloured dot with its tail text, then the
            // description followed by a line break.
            void AddDotLine(string dot, SolidColorBrush dotColor, string text)
            {
                textBlock.Inlines.Add(new System.Windows.Documents.Run(dot + FirewallToolkit.Resources.Strings.ControlRules_Legend_DotTail)
                    { Foreground = dotColor, FontSize = 20, BaselineAlignment = System.Windows.BaselineAlignment.Center });
                textBlock.Inlines.Add(new System.Windows.Documents.Run(text + Common.Constants.Format.NewLine)
                    { Foreground = textBrush, BaselineAlignment = System.Windows.BaselineAlignment.Center });
            }

            var gray   = new SolidColorBrush(Color.FromRgb(0x9E, 0x9E, 0x9E));
            var green  = new SolidColorBrush(Color.FromRgb(0x4C, 0xAF, 0x50));
            var blue   = new SolidColorBrush(Color.FromRgb(0x21, 0x96, 0xF3));
            var yellow = new SolidColorBrush(Color.FromRgb(0xFF, 0xC1, 0x07));
            var violet = new SolidColorBrush(Color.FromRgb(0xAB, 0x47, 0xBC));
            var red    = new SolidColorBrush(Color.FromRgb(0xF4, 0x43, 0x36));

            // Header Run precedes the six coloured entries and uses the same secondary brush as
            // the entry text.
            textBlock.Inlines.Add(new System.Windows.Documents.Run($"{FirewallToolkit.Resources.Strings.ControlRules_Legend_Header}{Common.Constants.Format.NewLine}")
                { FontWeight = FontWeights.SemiBold, Foreground = textBrush });

            AddDotLine("●", gray,   FirewallToolkit.Resources.Strings.ControlRules_Legend_Gray);
            AddDotLine("●", green,  FirewallToolkit.Resources.Strings.ControlRules_Legend_Green);
            AddDotLine("●", blue,   FirewallToolkit.Resources.Strings.ControlRules_Legend_Blue);
            AddDotLine("●", yellow, FirewallToolkit.Resources.Strings.ControlRules_Legend_Yellow);
            AddDotLine("●", violet, FirewallToolkit.Resources.Strings.ControlRules_Legend_Violet);
            AddDotLine("●", red,    FirewallToolkit.Resources.Strings.ControlRules_Legend_Red);

            // TrimEnd removes any trailing '\n' characters from the final Run, which is the
            // description text that AddDotLine added last.
            if (textBlock.Inlines.LastInline is System.Windows.Documents.Run lastRun)
                lastRun.Text = lastRun.Text.TrimEnd('\n');

            panel.Children.Add(textBlock);

            var closeBtn = new WpfButton
            {
                Content = FirewallToolkit.Resources.Strings.Common_OK,
                Appearance = Wpf.Ui.Controls.ControlAppearance.Primary,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(0, 12, 0, 0),
                Padding = new Thickness(12, 4, 12, 4),
                FontSize = 12
            };
            closeBtn.Click += (_, _) => win.Close();
            panel.Children.Add(closeBtn);

            card.Child = panel;
            win.Content = card;
            // Dragging the card moves the borderless window; any exception from DragMove is
            // ignored.
            card.MouseLeftButtonDown += (_, _) => { try { win.DragMove(); } catch { } };
            win.Show();
        }

        /// <summary>
        /// Same popup layout as RulesInfo_Click, with the processes title and four legend entries
        /// and no header Run.
        /// </summary>
        private void ProcessesInfo_Click(object sender, RoutedEventArgs e)
        {
            var win = new Window
            {
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                AllowsTransparency = true,
                Background = System.Windows.Media.Brushes.Transparent,
                SizeToContent = SizeToContent.WidthAndHeight,
                MinHeight = 0,
                MinWidth = 0,
                MaxWidth = 520,
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ShowInTaskbar = false
            };

            var card = new Border
            {
                CornerRadius = new CornerRadius(8),
                Padding = new Thickness(20, 16, 20, 16),
                Background = (System.Windows.Media.Brush)FindResource("CardBackgroundFillColorDefaultBrush"),
                BorderBrush = (System.Windows.Media.Brush)FindResource("SurfaceStrokeColorDefaultBrush"),
                BorderThickness = new Thickness(1),
                Effect = new System.Windows.Media.Effects.DropShadowEffect
                {
                    BlurRadius = 20,
                    ShadowDepth = 4,
                    Opacity = 0.3
                }
            };

            var panel = new StackPanel();

            panel.Children.Add(new TextBlock
            {
                Text = FirewallToolkit.Resources.Strings.Processes_Legend_Title,
                FontWeight = FontWeights.SemiBold,
                FontSize = 14,
                Foreground = (System.Windows.Media.Brush)FindResource("TextFillColorPrimaryBrush"),
                Margin = new Thickness(0, 0, 0, 10)
            });

            var textBlock = new TextBlock
            {
                FontSize = 12,
                Foreground = (System.Windows.Media.Brush)FindResource("TextFillColorSecondaryBrush"),
                TextWrapping = TextWrapping.Wrap
            };
            var textBrush = (System.Windows.Media.Brush)FindResource("TextFillColorSecondaryBrush");

            void AddDotLine(string dot, SolidColorBrush dotColor, string text)
            {
                textBlock.Inlines.Add(new System.Windows.Documents.Run(dot + FirewallToolkit.Resources.Strings.ControlRules_Legend_DotTail)
                    { Foreground = dotColor, FontSize = 20, BaselineAlignment = System.Windows.BaselineAlignment.Center });
                textBlock.Inlines.Add(new System.Windows.Documents.Run(text + Common.Constants.Format.NewLine)
                    { Foreground = textBrush, BaselineAlignment = System.Windows.BaselineAlignment.Center });
            }

            var gray   = new SolidColorBrush(Color.FromRgb(0x9E, 0x9E, 0x9E));
            var green  = new SolidColorBrush(Color.FromRgb(0x4C, 0xAF, 0x50));
            var blue   = new SolidColorBrush(Color.FromRgb(0x21, 0x96, 0xF3));
            var yellow = new SolidColorBrush(Color.FromRgb(0xFF, 0xC1, 0x07));

            AddDotLine("●", gray,   FirewallToolkit.Resources.Strings.Processes_Legend_NotVerified);
            AddDotLine("●", green,  FirewallToolkit.Resources.Strings.Processes_Legend_MarkedSafe);
            AddDotLine("●", blue,   FirewallToolkit.Resources.Strings.Processes_Legend_Signed);
            AddDotLine("●", yellow, FirewallToolkit.Resources.Strings.Processes_Legend_Unsigned);

            // Trims trailing '\n' characters from the last entry's description Run, as in
            // RulesInfo_Click.
            if (textBlock.Inlines.LastInline is System.Windows.Documents.Run lastRun)
                lastRun.Text = lastRun.Text.TrimEnd('\n');

            panel.Children.Add(textBlock);

            var closeBtn = new WpfButton
            {
                Content = FirewallToolkit.Resources.Strings.Common_OK,
                Appearance = Wpf.Ui.Controls.ControlAppearance.Primary,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(0, 12, 0, 0),
                Padding = new Thickness(12, 4, 12, 4),
                FontSize = 12
            };
            closeBtn.Click += (_, _) => win.Close();
            panel.Children.Add(closeBtn);

            card.Child = panel;
            win.Content = card;
            card.MouseLeftButtonDown += (_, _) => { try { win.DragMove(); } catch { } };
            win.Show();
        }

        /// <summary>
        /// Dash pattern is 75 on and offLen off. A 1050 by 975 window gives perimeter 4050, onLen
        /// 1012.5, offLen 937.5 and period 1012.5, so four dashes fit around the edge. offLen never
        /// drops below 1.
        /// </summary>
        private void StartRunningBorder()
        {
            var windowPerimeter = 2 * (ActualWidth + ActualHeight);
            var onLen = windowPerimeter / 4;
            var offLen = Math.Max(1, onLen - 75);
            var period = 75 + offLen;

            // Pattern is taken from the window's actual size at the time of the call.
            RunningBorder.StrokeDashArray = new DoubleCollection(new[] { 75, offLen });
            RunningBorder.Visibility = Visibility.Visible;

            var speedPixelsPerSecond = 500.0;
            // Duration is perimeter divided by 500: 8.1 seconds for the 4050 example, in which the
            // offset moves by one full period.
            var periodSeconds = windowPerimeter / speedPixelsPerSecond;
            // Animating StrokeDashOffset from 0 to minus one period and repeating forever makes
            // the dashes move around the border without a visible jump.
            var animation = new System.Windows.Media.Animation.DoubleAnimation
            {
                From = 0,
                To = -period,
                Duration = TimeSpan.FromSeconds(periodSeconds),
                RepeatBehavior = System.Windows.Media.Animation.RepeatBehavior.Forever
            };

            _runningStoryboard = new Storyboard();
            _runningStoryboard.Children.Add(animation);
            Storyboard.SetTarget(animation, RunningBorder);
            Storyboard.SetTargetProperty(animation, new System.Windows.PropertyPath("StrokeDashOffset"));
            _runningStoryboard.Begin();
        }

        /// <summary>
        /// Does nothing when no storyboard is running; otherwise it stops the animation and hides
        /// the border.
        /// </summary>
        private void StopRunningBorder()
        {
            if (_runningStoryboard == null)
                return;

            _runningStoryboard.Stop();
            _runningStoryboard = null;
            RunningBorder.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Removes every handler added in OnLoaded so the view model keeps no references to this
        /// window, and clears its local log entries.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (DataContext is ControlRulesViewModel vm)
            {
                vm.PropertyChanged -= OnViewModelPropertyChanged;
                vm.ScrollToTopRequested -= OnScrollToTopRequested;
                vm.ScrollLogToIndexRequested -= OnScrollLogToIndex;
                vm.AdminRequired -= OnAdminRequired;
                vm.LocalLogEntries.Clear();
            }

            // Each child window's handler is removed before Close, so closing it cannot call back
            // into this window while it shuts down.
            if (_logWindow != null)
            {
                _logWindow.Reattached -= ReattachLog;
                _logWindow.Close();
                _logWindow = null;
            }
            if (_journalWindow != null)
            {
                _journalWindow.JournalClosed -= OnJournalClosed;
                _journalWindow.Close();
                _journalWindow = null;
            }
            base.OnClosed(e);
        }
    }
}
