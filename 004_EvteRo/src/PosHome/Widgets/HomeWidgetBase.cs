// HomeWidgetBase and UcUniversalWidget, which the home dashboard
// (PrineVo.Home.UcHomeDashboard) creates for each registered widget. They live
// in the namespace the dashboard reads (PrineVo.Home.Widgets). UcUniversalWidget renders any
// WidgetDefinition: a title bar, the filter tabs, a grid (Kind Grid) or a list of items (other
// kinds), a status line while loading / empty / failed, and the "view all" link.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PrineVo.Home.Models;
using PrineVo.Home.Services;

namespace PrineVo.Home.Widgets
{
    /// <summary>A home widget control: the dashboard re-themes and refreshes each one.</summary>
    public abstract class HomeWidgetBase : UserControl
    {
        /// <summary>Re-applies the current theme colours.</summary>
        public abstract void ApplyTheme();

        /// <summary>Reloads the widget's data; the token is cancelled when a newer refresh starts.</summary>
        public abstract Task RefreshDataAsync(CancellationToken token);
    }

    /// <summary>
    /// Renders one WidgetDefinition. tabIndex is shared by the tab buttons, ApplyTheme, the
    /// view-all link and RefreshDataAsync, so one tab click moves the highlight, the menu opened
    /// and the parameter loaded together.
    /// </summary>
    public class UcUniversalWidget : HomeWidgetBase
    {
        private readonly WidgetDefinition def;
        private readonly Label lblTitle;
        private readonly FlowLayoutPanel pnlTabs;
        private readonly DataGridView grid;
        private readonly FlowLayoutPanel pnlItems;
        private readonly Label lblStatus;
        private readonly LinkLabel lnkViewAll;
        private readonly List<WidgetTabConfig> tabs;
        private int tabIndex;
        /// <summary>
        /// Used only for refreshes started by tab clicks; each click cancels the previous source,
        /// and Dispose cancels the live one.
        /// </summary>
        private CancellationTokenSource tabCts;

        public UcUniversalWidget(WidgetDefinition def)
        {
            this.def = def ?? throw new ArgumentNullException(nameof(def));
            // Tabs are filtered once by CanView; tabIndex and the tab buttons index this filtered
            // list, not def.Tabs.
            tabs = (def.Tabs ?? new List<WidgetTabConfig>()).Where(t => t.CanView == null || t.CanView()).ToList();
            BackColor = Color.White;
            Padding = new Padding(10);

            lblTitle = new Label { Dock = DockStyle.Top, Height = 28, Text = def.Title, Font = new Font("Segoe UI Semibold", 11F, FontStyle.Bold), TextAlign = ContentAlignment.MiddleLeft };
            // With no visible tabs, the strip takes no height and is hidden.
            pnlTabs = new FlowLayoutPanel { Dock = DockStyle.Top, Height = tabs.Count > 0 ? 30 : 0, WrapContents = false, Visible = tabs.Count > 0 };
            grid = new DataGridView
            {
                Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                AutoGenerateColumns = false, RowHeadersVisible = false, BorderStyle = BorderStyle.None, BackgroundColor = Color.White,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, Visible = def.Kind == WidgetKind.Grid
            };
            // Exactly one of grid and pnlItems is visible, chosen by Kind.
            pnlItems = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true, Visible = def.Kind != WidgetKind.Grid };
            lblStatus = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, ForeColor = Color.FromArgb(100, 116, 139), Visible = false };
            lnkViewAll = new LinkLabel { Dock = DockStyle.Bottom, Height = 24, TextAlign = ContentAlignment.MiddleRight, Text = string.IsNullOrEmpty(def.ViewAllText) ? "Xem đầy đủ" : def.ViewAllText };
            // The link shows only when the definition itself has a menu, even if a tab carries its
            // own.
            lnkViewAll.Visible = def.ShowViewAll && !string.IsNullOrEmpty(def.ViewAllMenu);
            lnkViewAll.LinkClicked += (s, e) =>
            {
                // The current tab's ViewAllMenu wins; def.ViewAllMenu is the fallback, including
                // when there are no tabs.
                var menu = tabIndex < tabs.Count && !string.IsNullOrEmpty(tabs[tabIndex].ViewAllMenu) ? tabs[tabIndex].ViewAllMenu : def.ViewAllMenu;
                if (!string.IsNullOrEmpty(menu)) HomeDashboardService.OpenMenu(menu, this);
            };

            // Docked controls lay out from the last one added: the title and tab strip take the
            // top and the link takes the bottom. The three Fill controls share what is left, and
            // their visibility plus ShowStatus decide which one shows.
            Controls.Add(lblStatus);
            Controls.Add(grid);
            Controls.Add(pnlItems);
            Controls.Add(lnkViewAll);
            Controls.Add(pnlTabs);
            Controls.Add(lblTitle);

            for (int i = 0; i < tabs.Count; i++)
            {
                // The copy gives each click handler its own index, since the loop variable i is
                // shared by all iterations.
                int idx = i;
                var b = new Button { Text = tabs[i].Text, AutoSize = true, FlatStyle = FlatStyle.Flat, Margin = new Padding(0, 0, 6, 0) };
                b.FlatAppearance.BorderSize = 0;
                b.Click += async (s, e) =>
                {
                    tabIndex = idx;
                    ApplyTheme();
                    // Cancelling the previous click's token makes that load drop its result when
                    // it returns, so a slow earlier tab cannot overwrite the newer one.
                    tabCts?.Cancel();
                    tabCts = new CancellationTokenSource();
                    await RefreshDataAsync(tabCts.Token);
                };
                pnlTabs.Controls.Add(b);
            }
            // Columns are built only once, here, so later changes to def.Columns or their CanView
            // results have no effect.
            BuildColumns();
            grid.CellDoubleClick += (s, e) =>
            {
                if (e.RowIndex < 0 || def.OnRowOpen == null) return;
                // Only rows bound to a DataRowView, meaning a DataTable source, open; the header
                // row (index -1) is ignored.
                if (grid.Rows[e.RowIndex].DataBoundItem is DataRowView drv) def.OnRowOpen(drv.Row, this);
            };
            ApplyTheme();
        }

        private void BuildColumns()
        {
            grid.Columns.Clear();
            foreach (var c in def.Columns ?? new List<WidgetColumnConfig>())
            {
                // Because AutoGenerateColumns is off, data columns without a visible, permitted
                // config never show.
                if (!c.Visible || (c.CanView != null && !c.CanView())) continue;
                var col = new DataGridViewTextBoxColumn
                {
                    Name = c.Name, DataPropertyName = c.DataPropertyName, HeaderText = c.HeaderText, Width = c.Width,
                    AutoSizeMode = c.AutoSizeFill ? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.None
                };
                // Fill columns never shrink below their configured Width. The grid rejects a
                // minimum below 2, so Width 0 becomes 2.
                if (c.AutoSizeFill) col.MinimumWidth = Math.Max(2, c.Width);
                col.DefaultCellStyle.Alignment = c.Alignment;
                if (c.TextColor.HasValue) col.DefaultCellStyle.ForeColor = c.TextColor.Value;
                // "{0:N0}" style formats are reduced to the inner format ("N0") the grid understands.
                if (!string.IsNullOrEmpty(c.Format))
                    col.DefaultCellStyle.Format = c.Format.StartsWith("{0:") && c.Format.EndsWith("}") ? c.Format.Substring(3, c.Format.Length - 4) : c.Format;
                grid.Columns.Add(col);
            }
        }

        public override void ApplyTheme()
        {
            var primary = HomeTheme.PrimaryColor;
            lblTitle.ForeColor = Color.FromArgb(30, 41, 59);
            lnkViewAll.LinkColor = primary;
            grid.ColumnHeadersDefaultCellStyle.BackColor = HomeTheme.SoftBadgeBg;
            grid.DefaultCellStyle.SelectionBackColor = HomeTheme.LightHoverBg;
            grid.DefaultCellStyle.SelectionForeColor = Color.Black;
            // Button i belongs to tabs[i] because buttons were added in tab order. The selected
            // button gets a tint of the primary colour and primary-coloured text.
            for (int i = 0; i < pnlTabs.Controls.Count; i++)
            {
                var b = pnlTabs.Controls[i];
                b.BackColor = i == tabIndex ? HomeTheme.BlendWithWhite(primary, 0.15) : Color.White;
                b.ForeColor = i == tabIndex ? primary : Color.FromArgb(71, 85, 105);
            }
        }

        private void ShowStatus(string text)
        {
            lblStatus.Text = text ?? "";
            // Null or empty text hides the status. Otherwise the label is brought in front of the
            // Fill grid or list it shares space with.
            lblStatus.Visible = !string.IsNullOrEmpty(text);
            if (lblStatus.Visible) lblStatus.BringToFront();
        }

        public override async Task RefreshDataAsync(CancellationToken token)
        {
            if (IsDisposed) return;
            // When IsAvailable returns false, the load is skipped and only the message shows.
            if (def.IsAvailable != null && !def.IsAvailable())
            {
                ShowStatus("Không có quyền xem");
                return;
            }
            ShowStatus("Đang tải...");
            // With no tabs, tabIndex 0 is not below tabs.Count 0, so the parameter is null.
            var param = tabIndex < tabs.Count ? tabs[tabIndex].ParameterValue : null;
            var query = new WidgetQuery(tabIndex, param, token);
            try
            {
                if (def.Kind == WidgetKind.Grid)
                {
                    DataTable dt = def.LoadTableAsync == null ? null : await def.LoadTableAsync(query);
                    // After the await, the result is dropped if this load was cancelled or the
                    // control disposed, which leaves the newer load's data and status in place.
                    if (token.IsCancellationRequested || IsDisposed) return;
                    grid.DataSource = dt;
                    // No table or zero rows shows EmptyText, or the default text when EmptyText is
                    // null.
                    ShowStatus(dt == null || dt.Rows.Count == 0 ? (def.EmptyText ?? "Không có dữ liệu") : null);
                }
                else
                {
                    IList<WidgetListItem> items = def.LoadItemsAsync == null ? null : await def.LoadItemsAsync(query);
                    if (token.IsCancellationRequested || IsDisposed) return;
                    FillItems(items);
                    ShowStatus(items == null || items.Count == 0 ? (def.EmptyText ?? "Không có dữ liệu") : null);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // A cancelled load ends silently in the catch above; any other failure shows its
                // message unless the control is already disposed.
                if (!IsDisposed) ShowStatus("Lỗi tải dữ liệu: " + ex.Message);
            }
        }

        private void FillItems(IList<WidgetListItem> items)
        {
            pnlItems.SuspendLayout();
            try
            {
                // Old rows are disposed, not just removed. The list is copied first because
                // disposing a child takes it out of the collection being walked.
                foreach (Control c in pnlItems.Controls.Cast<Control>().ToList()) c.Dispose();
                pnlItems.Controls.Clear();
                foreach (var it in items ?? new List<WidgetListItem>())
                {
                    // Row width follows the panel's width at fill time: a client width of 300
                    // gives 276, and any width under 124 gives 100.
                    var row = new Panel { Width = Math.Max(100, pnlItems.ClientSize.Width - 24), Height = 44, Margin = new Padding(0, 0, 0, 4), BackColor = Color.White };
                    // An error item's bar is red whatever its AccentColor.
                    var bar = new Panel { Dock = DockStyle.Left, Width = 4, BackColor = it.HasError ? Color.FromArgb(220, 38, 38) : it.AccentColor };
                    // RightSubColor, when set, colours both lines of the right label.
                    var right = new Label
                    {
                        Dock = DockStyle.Right, Width = 140, TextAlign = ContentAlignment.MiddleRight,
                        Text = (it.RightText ?? "") + (string.IsNullOrEmpty(it.RightSubText) ? "" : Environment.NewLine + it.RightSubText),
                        ForeColor = it.RightSubColor != Color.Empty ? it.RightSubColor : Color.FromArgb(30, 41, 59)
                    };
                    // Title A, Badge B and Subtitle C show as "A  [B]" with "C" on a second line.
                    // TitleBold uses a bold copy of the control's font.
                    var title = new Label
                    {
                        Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, Padding = new Padding(8, 0, 0, 0),
                        Text = (it.Title ?? "") + (string.IsNullOrEmpty(it.Badge) ? "" : "  [" + it.Badge + "]")
                               + (string.IsNullOrEmpty(it.Subtitle) ? "" : Environment.NewLine + it.Subtitle),
                        Font = it.TitleBold ? new Font(Font, FontStyle.Bold) : Font
                    };
                    // title fills, so it is added first and lays out after right and bar have
                    // docked to the edges.
                    row.Controls.Add(title);
                    row.Controls.Add(right);
                    row.Controls.Add(bar);
                    if (it.Click != null)
                    {
                        var click = it.Click;
                        // Clicks on the row, the title or the right text all pass the row panel to
                        // the item's handler; the colour bar does not react.
                        foreach (Control c in new Control[] { row, title, right }) { c.Cursor = Cursors.Hand; c.Click += (s, e) => click(row); }
                    }
                    pnlItems.Controls.Add(row);
                }
            }
            finally { pnlItems.ResumeLayout(); }
        }

        protected override void Dispose(bool disposing)
        {
            // Cancelling the tab token on disposal makes an awaited tab load return without
            // touching the disposed controls.
            if (disposing) tabCts?.Cancel();
            base.Dispose(disposing);
        }
    }
}
