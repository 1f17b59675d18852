/*
 * Which end of a date range the calendar edits; Start is default.
 */
namespace PrineVo.Controls
{
    public enum DateRangeCalendarFocus
    {
        Start,
        End
    }
}
