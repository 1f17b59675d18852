/*
 * Declares main-screen actions, slide and swipe directions, and a click delegate; TopDown aliases
 * Down, and SwipeDirection is internal to the assembly.
 */
using System;
using System.Windows.Forms;

namespace PrineVo
{
    public enum MainAction
    {
        NA = 0, OpenModule = 1, OpenMenu = 2, MenuOpened = 3, ModuleOpened=4
    }

    public enum SlideDirection
    {
        RightToLeft = 0, LeftToRight = 1, Up = 2, Down = 3, Center = 4,
        TopDown = Down
    }

    enum SwipeDirection
    {
        RIGHT = 0, LEFT = 1
    }

    public delegate void adClickEventHandler(object sender, EventArgs e);
}
