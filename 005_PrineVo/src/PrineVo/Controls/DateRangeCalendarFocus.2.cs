/*
 * Marks the Start or End side of a date-range calendar.
 */
using System.Windows.Forms;

namespace PrineVo.Controls
{
    public enum DateRangeCalendarFocus
    {
        Start,
        End
    }
}
