/*
 * Places WPF windows beside a main window and shows them, trying three slots on each side in
 * alternating order, then the four work-area corners, then the work area's top-left. Each placed
 * window goes into a static list along with the position it was given, and is dropped from it when
 * it closes. When a tracked window closes, the others that still sit at their given position are
 * moved into free slots closer to the main window. The work area is taken from the monitor nearest
 * the main window and converted to WPF units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace FirewallToolkit.Common;

public static class WindowPositioner
{
    /// <summary>
    /// Windows placed by this class. They are removed again in the Closed handler, so the list
    /// holds only open windows.
    /// </summary>
    private static readonly List<Window> _trackedWindows = new();
    /// <summary>
    /// Position given to each tracked window. Compaction only moves windows still within
    /// PositionTolerance of it, so windows the user has dragged away stay put.
    /// </summary>
    private static readonly Dictionary<Window, Point> _autoPositions = new();

    [DllImport("user32.dll")]
    private static extern IntPtr MonitorFromWindow(IntPtr hwnd, uint dwFlags);

    [DllImport("user32.dll")]
    private static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO lpmi);

    [StructLayout(LayoutKind.Sequential)]
    private struct MONITORINFO
    {
        public int cbSize;
        public RECT rcMonitor;
        public RECT rcWork;
        public uint dwFlags;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct RECT
    {
        public int Left, Top, Right, Bottom;
    }

    private const uint MONITOR_DEFAULTTONEAREST = 0x00000002;
    private const double Gap = 8;
    /// <summary>
    /// Used both to match a window to its recorded position and as the minimum gain a compaction
    /// move must bring.
    /// </summary>
    private const double PositionTolerance = 5.0;

    /// <summary>
    /// Scales the monitor's pixel work area by TransformFromDevice. At 150% scaling M11 is 1/1.5,
    /// so 2560 pixels become about 1706.67 units. With no window handle yet, or if the call fails,
    /// it returns the primary work area.
    /// </summary>
    private static Rect GetWorkArea(Window main)
    {
        var handle = new WindowInteropHelper(main).Handle;
        if (handle != IntPtr.Zero)
        {
            var hMonitor = MonitorFromWindow(handle, MONITOR_DEFAULTTONEAREST);
            // cbSize must hold the struct size before GetMonitorInfo fills the struct.
            var mi = new MONITORINFO { cbSize = Marshal.SizeOf<MONITORINFO>() };
            if (GetMonitorInfo(hMonitor, ref mi))
            {
                var source = PresentationSource.FromVisual(main);
                var dpiX = source?.CompositionTarget?.TransformFromDevice.M11 ?? 1.0;
                var dpiY = source?.CompositionTarget?.TransformFromDevice.M22 ?? 1.0;
                return new Rect(
                    mi.rcWork.Left * dpiX,
                    mi.rcWork.Top * dpiY,
                    (mi.rcWork.Right - mi.rcWork.Left) * dpiX,
                    (mi.rcWork.Bottom - mi.rcWork.Top) * dpiY);
            }
        }
        return SystemParameters.WorkArea;
    }

    /// <summary>
    /// The window being placed is passed as exclude so its own stale bounds don't block it. Hidden
    /// or unloaded windows take no space.
    /// </summary>
    private static List<Rect> GetOccupiedRects(Window? exclude)
    {
        var occupied = new List<Rect>();
        foreach (var w in _trackedWindows)
        {
            if (w == exclude || !w.IsLoaded || w.Visibility != Visibility.Visible) continue;
            occupied.Add(new Rect(w.Left, w.Top, w.Width, w.Height));
        }
        return occupied;
    }

    private static bool Overlaps(Rect candidate, List<Rect> occupied)
    {
        foreach (var occ in occupied)
            if (candidate.IntersectsWith(occ)) return true;
        return false;
    }

    /// <summary>
    /// Needs all four edges inside, so a window larger than the work area never fits.
    /// </summary>
    private static bool FitsInWorkArea(Rect candidate, Rect workArea)
    {
        return candidate.Left >= workArea.Left
            && candidate.Top >= workArea.Top
            && candidate.Left + candidate.Width <= workArea.Left + workArea.Width
            && candidate.Top + candidate.Height <= workArea.Top + workArea.Height;
    }

    /// <summary>
    /// All slots share the main window's top, with Gap between neighbours. With main Left=1000,
    /// Width=800 and winW=450, the left slots start at 542, 84 and -374, and the right slots at
    /// 1808, 2266 and 2724.
    /// </summary>
    private static List<Rect> BuildAdjacentSlots(Window main, double winW, double winH, WindowSide side)
    {
        var mainLeft = main.Left;
        var mainTop = main.Top;
        var mainRight = mainLeft + main.Width;

        var leftSlot = new Rect(mainLeft - winW - Gap, mainTop, winW, winH);
        var rightSlot = new Rect(mainRight + Gap, mainTop, winW, winH);

        var leftSlot2 = new Rect(mainLeft - (winW + Gap) * 2, mainTop, winW, winH);
        var rightSlot2 = new Rect(mainRight + winW + Gap * 2, mainTop, winW, winH);

        var leftSlot3 = new Rect(mainLeft - (winW + Gap) * 3, mainTop, winW, winH);
        var rightSlot3 = new Rect(mainRight + (winW + Gap) * 2 + Gap, mainTop, winW, winH);

        // Any side other than Left tries the right first, then alternates outward.
        if (side != WindowSide.Left)
            return new List<Rect> { rightSlot, leftSlot, rightSlot2, leftSlot2, rightSlot3, leftSlot3 };

        return new List<Rect> { leftSlot, rightSlot, leftSlot2, rightSlot2, leftSlot3, rightSlot3 };
    }

    public static void PositionAndShow(Window win, Window relativeTo, WindowSide side)
    {
        PositionAndShowRelativeTo(win, relativeTo, side);
    }

    public static void PositionAndShow(Window win, WindowSide side)
    {
        // With no main window the window is shown where it is and is not tracked.
        var main = Application.Current.MainWindow;
        if (main is null)
        {
            win.Show();
            return;
        }

        PositionAndShowRelativeTo(win, main, side);
    }

    private static void PositionAndShowRelativeTo(Window win, Window main, WindowSide side)
    {
        // Manual is required for WPF to use the Left and Top set below.
        win.WindowStartupLocation = WindowStartupLocation.Manual;
        win.Top = main.Top;

        // A width of 450 is used when none is set, so slot offsets have a real size.
        if (win.Width == 0 || double.IsNaN(win.Width))
            win.Width = 450;

        var winW = win.Width;
        var winH = win.Height;
        var workArea = GetWorkArea(main);
        var occupied = GetOccupiedRects(win);
        var slots = BuildAdjacentSlots(main, winW, winH, side);

        // The first slot that fits the work area and overlaps nothing wins.
        foreach (var slot in slots)
        {
            if (!FitsInWorkArea(slot, workArea)) continue;
            if (Overlaps(slot, occupied)) continue;

            win.Left = slot.Left;
            win.Top = slot.Top;
            Track(win);
            win.Show();
            return;
        }

        // All adjacent slots are blocked. Try corner positions as fallbacks,
        // preferring a corner that doesn't overlap other windows.
        var cornerSlots = new List<Rect>
        {
            new Rect(workArea.Left, workArea.Top, winW, winH),
            new Rect(workArea.Left + workArea.Width - winW, workArea.Top, winW, winH),
            new Rect(workArea.Left + workArea.Width - winW, workArea.Top + workArea.Height - winH, winW, winH),
            new Rect(workArea.Left, workArea.Top + workArea.Height - winH, winW, winH)
        };

        // Corners are checked only for overlap, because they lie inside the work area by
        // construction.
        foreach (var corner in cornerSlots)
        {
            if (!Overlaps(corner, occupied))
            {
                win.Left = corner.Left;
                win.Top = corner.Top;
                Track(win);
                win.Show();
                return;
            }
        }

        // Absolute last resort: show at work area top-left
        win.Left = workArea.Left;
        // This last position may overlap other windows.
        win.Top = workArea.Top;
        Track(win);
        win.Show();
    }

    /// <summary>
    /// The Contains guard records the position and subscribes to Closed only once per window.
    /// </summary>
    private static void Track(Window win)
    {
        if (!_trackedWindows.Contains(win))
        {
            _trackedWindows.Add(win);
            _autoPositions[win] = new Point(win.Left, win.Top);
            win.Closed += OnTrackedWindowClosed;
        }
    }

    /// <summary>
    /// With a recorded 542,100, a window at 545,102 counts as auto-placed, and one dragged to
    /// 600,100 does not.
    /// </summary>
    private static bool IsAtAutoPosition(Window win)
    {
        if (!_autoPositions.TryGetValue(win, out var autoPos))
            return false;
        return Math.Abs(win.Left - autoPos.X) < PositionTolerance
            && Math.Abs(win.Top - autoPos.Y) < PositionTolerance;
    }

    /// <summary>
    /// Unsubscribes and clears both collections before compacting, so the closed window no longer
    /// counts as occupied.
    /// </summary>
    private static void OnTrackedWindowClosed(object? sender, EventArgs e)
    {
        if (sender is not Window closed) return;
        closed.Closed -= OnTrackedWindowClosed;
        _trackedWindows.Remove(closed);
        _autoPositions.Remove(closed);

        CompactWindows();
    }

    private static void CompactWindows()
    {
        var main = Application.Current.MainWindow;
        if (main is null) return;

        // Only windows still at their given position are moved, and the one farthest from the main
        // window's left edge is handled first.
        var occupied = _trackedWindows
            .Where(w => w.IsLoaded && w.Visibility == Visibility.Visible && IsAtAutoPosition(w))
            .OrderByDescending(w => Math.Abs(w.Left - main.Left))
            .ToList();

        if (occupied.Count == 0) return;

        var workArea = GetWorkArea(main);

        foreach (var win in occupied)
        {
            var winW = win.Width;
            var winH = win.Height;
            // The side is inferred from where the window now sits.
            var isLeft = win.Left < main.Left;
            var side = isLeft ? WindowSide.Left : WindowSide.Right;

            var allSlots = BuildAdjacentSlots(main, winW, winH, side);
            // Keeps only slots on the window's current side, so a window never crosses over the
            // main window.
            var closerSlots = allSlots
                .Where(s => isLeft
                    ? s.Left < main.Left
                    : s.Left >= main.Left + main.Width)
                .ToList();

            // Recomputed for each window, so moves made earlier in this loop are seen.
            var occupiedExcl = GetOccupiedRects(win);

            foreach (var slot in closerSlots)
            {
                if (!FitsInWorkArea(slot, workArea)) continue;
                if (Overlaps(slot, occupiedExcl)) continue;

                var currentDistance = Math.Abs(win.Left - main.Left);
                var slotDistance = Math.Abs(slot.Left - main.Left);
                // A move must be at least PositionTolerance closer. A window at 2266 (distance
                // 1266) moves to a freed 1808 (distance 808).
                if (slotDistance >= currentDistance - PositionTolerance) continue;

                win.Left = slot.Left;
                win.Top = slot.Top;
                // Updating the record keeps the moved window eligible for later compaction.
                _autoPositions[win] = new Point(win.Left, win.Top);
                break;
            }
        }
    }
}
