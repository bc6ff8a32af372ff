/*
 * Chart orientation, with Horizontal as the zero, default value.
 */
namespace Core.Tools.Chart;

public enum Orientation
{
    Horizontal,
    Vertical
}
