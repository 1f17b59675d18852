/*
 * Shows or hides a control by placing it at an edge or the center of the primary screen's working
 * area, and wires toolbar buttons on a panel to actions that receive the list form and its grid.
 * SlideTo takes the current collapsed flag and returns it inverted. The caller stores that result
 * and passes it back on the next toggle.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo
{
    public static class PanelExtentions
    {

        public static bool SlideTo(this Control box, SlideDirection dir, bool IsCollapsed, int time = 500, bool keepLocation = false)
        {
            if (IsCollapsed)
            {
                box.BringToFront();
                box.Visible = true;
            }
            // Positions come from the primary screen's working area, not from the control's
            // parent.
            Size workArea = new Size(Screen.PrimaryScreen.WorkingArea.Width,
                                                  Screen.PrimaryScreen.WorkingArea.Height);

            // In each branch Location is set first and then Left or Top overrides one coordinate.
            // With a 1920-wide work area and a 400-wide box, LeftToRight ends at Left 1520 when
            // showing and 1920 when hiding.
            if (dir == SlideDirection.LeftToRight)
            {
                if (IsCollapsed)
                {
                    if (!keepLocation)
                    {
                        box.Location = new Point((workArea.Width / 2), box.Location.Y);
                    }
                    box.Left = workArea.Width - box.Width;
                }
                else
                {
                    box.Location = new Point(box.Left, box.Location.Y);
                    box.Left = workArea.Width;
                }
            }
            else if (dir == SlideDirection.RightToLeft)
            {
                if (IsCollapsed)
                {
                    box.Location = new Point(box.Width, box.Location.Y);
                    box.Left = 0;
                }
                else
                {
                    // Only this direction hides the control and sends it back when closing; the
                    // others leave it visible.
                    box.Location = new Point(0, box.Location.Y);
                    box.Left = workArea.Width;
                    box.Visible = false;
                    box.SendToBack();
                }
            }
            else if (dir == SlideDirection.Up)
            {
                if (IsCollapsed)
                {
                    box.Location = new Point(box.Location.X, workArea.Height);
                    box.Top = workArea.Height - box.Height;
                }
                else
                {
                    box.Location = new Point(0, 0);
                    box.Top = workArea.Height;
                }
            }
            else if (dir == SlideDirection.Down)
            {
                if (IsCollapsed)
                {
                    box.Location = new Point(box.Location.X, -box.Height);
                    box.Top = 0;
                }
                else
                {
                    box.Location = new Point(box.Location.X, box.Height);
                    box.Top = -box.Height;
                }
            }
            else if (dir == SlideDirection.Center)
            {
                // With a 1920x1080 work area and a 400x300 box, x is 760 and the top is 390.
                int x = (workArea.Width - box.Width) / 2;
                box.Location = new Point(x, (workArea.Height - box.Height) / 2);
                if (IsCollapsed)
                {
                    box.Left = x;
                }
                else
                {
                    box.Top = -box.Width;
                }

            }

            IsCollapsed = !IsCollapsed;
            return IsCollapsed;
        }

        /// <summary>
        /// One button per action in the panel; a click runs the action with the list form and grid.
        /// </summary>
        public static void SliderRegisterEvents(this Control panel, SydaraFormBangKe fbk, AdaGrid g, params ButtonEvent[] actions)
            => Forms.UIBuilder.LoadToolbarButtons(panel, actions, () => ActionArgs.Form(fbk).g(g).Build());
    }
}
