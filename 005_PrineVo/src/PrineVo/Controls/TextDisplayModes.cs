/*
 * Bit flags; Both combines Percentage and Text, giving the value 3.
 */
using System;

namespace PrineVo.Controls
{
    [Flags]
    public enum TextDisplayModes
    {
        None = 0,
        Percentage = 1 << 0,
        Text = 1 << 1,
        Both = 1|2
    };
}
