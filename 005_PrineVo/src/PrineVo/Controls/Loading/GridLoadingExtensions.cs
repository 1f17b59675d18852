// ShowLoading / HideLoading, which BangKePreviewControl calls on its detail grids and the retail
// sale form on its root panel, and the overlay control that they show.
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.Controls.Loading
{
    /// <summary>
    /// A "loading" overlay: a panel with a message, placed in the target's form over the target.
    /// </summary>
    public class GridLoadingOverlay : System.Windows.Forms.Panel
    {
        internal Control Target;
        internal readonly Label Message = new Label
        {
            Dock = DockStyle.Fill,
            AutoSize = false,
            TextAlign = ContentAlignment.MiddleCenter,
            ForeColor = Color.DimGray
        };

        public GridLoadingOverlay()
        {
            BackColor = Color.White;
            Controls.Add(Message);
        }
    }

    public static class GridLoadingExtensions
    {
        public static void ShowLoading(this Control target, string text)
        {
            if (target == null || target.IsDisposed) return;
            Control host = target.FindForm() ?? target.Parent ?? target;
            var overlay = Find(host, target);
            if (overlay == null)
            {
                overlay = new GridLoadingOverlay { Target = target };
                host.Controls.Add(overlay);
            }
            overlay.Bounds = host == target ? target.ClientRectangle : host.RectangleToClient(target.RectangleToScreen(target.ClientRectangle));
            overlay.Message.Text = text;
            overlay.Visible = true;
            overlay.BringToFront();
        }

        public static void HideLoading(this Control target)
        {
            if (target == null || target.IsDisposed) return;
            var overlay = Find(target.FindForm() ?? target.Parent ?? target, target);
            if (overlay != null) overlay.Visible = false;
        }

        private static GridLoadingOverlay Find(Control host, Control target)
        {
            foreach (Control c in host.Controls)
                if (c is GridLoadingOverlay o && o.Target == target) return o;
            return null;
        }
    }
}
