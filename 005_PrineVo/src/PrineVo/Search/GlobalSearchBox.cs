using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PrineVo.Forms;

namespace PrineVo.Search
{
    /// <summary>
    /// The title bar's search box (Ctrl+K): the text goes to <see cref="GlobalSearchController"/>,
    /// whose result batches fill a drop-down list; Enter or a click opens the chosen result through
    /// the view provider (a document by LoaiCT/ID1, otherwise the entity by its key).
    /// </summary>
    public class GlobalSearchBox : UserControl
    {
        private readonly TextBox txtSearch = new TextBox { BorderStyle = BorderStyle.FixedSingle, Dock = DockStyle.Fill };
        private readonly ListBox lstResults = new ListBox { BorderStyle = BorderStyle.None, IntegralHeight = false, Height = 160 };
        private readonly ToolStripDropDown dropDown = new ToolStripDropDown { AutoClose = true, Padding = Padding.Empty };
        private readonly GlobalSearchController controller = new GlobalSearchController();
        private readonly List<GlobalSearchResult> results = new List<GlobalSearchResult>();

        public GlobalSearchBox()
        {
            Controls.Add(txtSearch);
            dropDown.Items.Add(new ToolStripControlHost(lstResults) { AutoSize = false, Padding = Padding.Empty, Margin = Padding.Empty });
            lstResults.Format += (s, e) =>
            {
                var r = (GlobalSearchResult)e.ListItem;
                e.Value = string.IsNullOrEmpty(r.SecondaryText) ? r.PrimaryText : r.PrimaryText + " - " + r.SecondaryText;
            };
            txtSearch.TextChanged += (s, e) => controller.UpdateQuery(txtSearch.Text);
            txtSearch.KeyDown += TxtSearch_KeyDown;
            lstResults.MouseClick += (s, e) => OpenSelected();
            controller.BatchReceived += (s, e) => OnUi(() => ShowBatch(e));
            controller.QueryCleared += (s, e) => OnUi(() => { results.Clear(); dropDown.Close(); });
        }

        /// <summary>
        /// The box does not auto-size: its preferred size is its size. Mono's ToolStrip lays a
        /// control host out by this even with AutoSize off, and the text box filling it gave 0 wide,
        /// so the toolbar's buttons were laid under the search box.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize) => Size;

        /// <summary>Puts the caret in the box with its text selected.</summary>
        public void FocusSearch()
        {
            txtSearch.Focus();
            txtSearch.SelectAll();
        }

        private void TxtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down && results.Count > 0)
            {
                ShowDropDown();
                lstResults.SelectedIndex = Math.Min(lstResults.SelectedIndex + 1, results.Count - 1);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Up && lstResults.SelectedIndex > 0)
            {
                lstResults.SelectedIndex--;
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Enter)
            {
                OpenSelected();
                e.Handled = e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                dropDown.Close();
                txtSearch.Clear();
            }
        }

        private void ShowBatch(GlobalSearchBatchEventArgs e)
        {
            if (!string.Equals(e.Query, controller.CurrentQuery, StringComparison.Ordinal))
                return;
            if (e.IsFirstBatch)
                results.Clear();
            results.AddRange(e.Results);
            lstResults.DataSource = null;
            lstResults.DataSource = new List<GlobalSearchResult>(results);
            if (results.Count > 0)
                ShowDropDown();
        }

        private void ShowDropDown()
        {
            lstResults.Width = Math.Max(Width, 320);
            dropDown.Items[0].Size = lstResults.Size;
            if (!dropDown.Visible)
                dropDown.Show(this, new Point(0, Height));
            txtSearch.Focus();
        }

        private void OpenSelected()
        {
            if (results.Count == 0)
                return;
            var r = (lstResults.SelectedItem as GlobalSearchResult) ?? results[0];
            dropDown.Close();
            var provider = ViewProvider.Instance;
            if (provider == null)
                return;
            if (!string.IsNullOrEmpty(r.LoaiCT) && !string.IsNullOrEmpty(r.ID1) && provider.ShowChungTu(r.LoaiCT, r.ID1))
                return;
            provider.ShowGlobalEntity(r.EntityKey, r.PrimaryKey);
        }

        private void OnUi(Action action)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                controller.Dispose();
                dropDown.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
