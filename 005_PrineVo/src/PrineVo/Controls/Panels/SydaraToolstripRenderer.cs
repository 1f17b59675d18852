using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PrineVo.Controls.Panels
{
    /// <summary>
    /// Renderer of the main module tool strip: no strip border, a plain strip background, and
    /// hovered/pressed/checked buttons drawn as a rounded light shade of the theme colour.
    /// </summary>
    public class SydaraToolstripRenderer : ToolStripProfessionalRenderer
    {
        public SydaraToolstripRenderer() : base(new FlatMenuColorTable(true))
        {
            RoundedEdges = false;
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip is ToolStripDropDown)
                base.OnRenderToolStripBorder(e);
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip is ToolStripDropDown)
            {
                base.OnRenderToolStripBackground(e);
                return;
            }
            using (var brush = new SolidBrush(e.BackColor))
                e.Graphics.FillRectangle(brush, e.AffectedBounds);
        }

        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            if (!PaintItemBackground(e)) base.OnRenderButtonBackground(e);
        }

        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
            if (!PaintItemBackground(e)) base.OnRenderDropDownButtonBackground(e);
        }

        /// <summary>
        /// Paints a top-level item: rounded accent shade when hovered, pressed or checked, the
        /// item's own back colour otherwise. Items of drop-down menus are left to the base.
        /// </summary>
        private static bool PaintItemBackground(ToolStripItemRenderEventArgs e)
        {
            if (e.ToolStrip is ToolStripDropDown)
                return false;
            var item = e.Item;
            bool isChecked = item is ToolStripButton button && button.Checked;
            var bounds = new Rectangle(1, 1, item.Width - 3, item.Height - 3);
            Color primary = SydaraTheme.Primary;
            Color fill;
            if (item.Pressed) fill = SydaraTheme.Tint(primary, 0.24);
            else if (item.Selected) fill = SydaraTheme.Tint(primary, 0.12);
            else if (isChecked) fill = SydaraTheme.Tint(primary, 0.18);
            else fill = item.BackColor;
            if (fill.A == 0)
                return true;
            var oldMode = e.Graphics.SmoothingMode;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (var path = SydaraTheme.RoundedRect(bounds, 6))
            using (var brush = new SolidBrush(fill))
                e.Graphics.FillPath(brush, path);
            e.Graphics.SmoothingMode = oldMode;
            return true;
        }
    }
}
