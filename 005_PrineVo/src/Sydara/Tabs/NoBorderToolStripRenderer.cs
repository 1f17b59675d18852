using System.Windows.Forms;

namespace Sydara.Tabs
{
    /// <summary>
    /// Tool strip renderer of the tab bar's button strips: the professional look without the
    /// strip's border line and with a transparent strip background, so the strip blends into
    /// the bar behind it.
    /// </summary>
    public class NoBorderToolStripRenderer : ToolStripProfessionalRenderer
    {
        public NoBorderToolStripRenderer()
        {
            RoundedEdges = false;
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            // A drop-down keeps its border; a strip on the bar draws none.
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
            using (var brush = new System.Drawing.SolidBrush(e.BackColor))
                e.Graphics.FillRectangle(brush, e.AffectedBounds);
        }
    }
}
