/*
 * Enumerates tab display styles, the kinds of change a list reports, and window control buttons.
 */
namespace Sydara.Tabs
{
    public enum DisplayType
    {
        Classic = 0,
        Basic = 1,
        Aero = 2,
    }

    public enum ListModification
    {
        Cleared = 0,
        ItemAdded = 1,
        ItemModified = 2,
        ItemRemoved = 3,
        RangeAdded = 4,
        RangeRemoved = 5,
    }

    public enum WindowControl
    {
        None = 0,
        Minimize = 1,
        Maximize = 2,
        Close = 3,
    }
}
