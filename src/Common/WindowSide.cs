/*
 * Names the left or right side of a window.
 */
namespace FirewallToolkit.Common;

public enum WindowSide
{
    Left,
    Right,
}
