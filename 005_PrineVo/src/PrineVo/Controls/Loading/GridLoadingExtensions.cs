// Written for the build: DataGridView.ShowLoading / HideLoading, which BangKePreviewControl calls
// on its detail grids and nothing defined.
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.Controls.Loading
{
    /// <summary>
    /// A "loading" overlay over a grid: a label that covers the grid until HideLoading.
    /// </summary>
    public static class GridLoadingExtensions
    {
        private const string OverlayName = "__gridLoadingOverlay";

        public static void ShowLoading(this DataGridView grid, string text)
        {
            if (grid == null || grid.IsDisposed) return;
            var overlay = grid.Controls[OverlayName] as Label;
            if (overlay == null)
            {
                overlay = new Label
                {
                    Name = OverlayName,
                    Dock = DockStyle.Fill,
                    AutoSize = false,
                    TextAlign = ContentAlignment.MiddleCenter,
                    BackColor = Color.White,
                    ForeColor = Color.DimGray
                };
                grid.Controls.Add(overlay);
            }
            overlay.Text = text;
            overlay.Visible = true;
            overlay.BringToFront();
        }

        public static void HideLoading(this DataGridView grid)
        {
            if (grid == null || grid.IsDisposed) return;
            var overlay = grid.Controls[OverlayName] as Label;
            if (overlay != null) overlay.Visible = false;
        }
    }
}
