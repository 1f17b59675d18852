using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalriRo;

namespace EvteRo.BanHang.BanLeV2
{
    /// <summary>
    /// Product grid of the retail V2 screen (used by S04F_HoaDonBanLeV2): a
    /// search box and a group filter on top, clickable product tiles below, loaded page by page
    /// through LoadPage. Rows carry Code, Name and GiaBanSi as BanLeV2Data.SearchProducts returns
    /// them; groups carry Code and Name.
    /// </summary>
    internal class ProductTilePanel : Panel
    {
        private readonly TextBox txtSearch = new TextBox();
        private readonly ComboBox cboNhom = new ComboBox();
        private readonly FlowLayoutPanel flow = new FlowLayoutPanel();
        private readonly Button btnMore = new Button();
        private readonly Label lblCount = new Label();
        private readonly Timer searchDelay = new Timer { Interval = 300 };
        private int loaded;
        private int total = -1;
        private bool allowAdd = true;

        /// <summary>Rows asked for per page.</summary>
        public int BatchSize { get; set; } = 50;

        /// <summary>
        /// (keyword, group, skip, take, withTotal) → page of products and the total count (-1 when
        /// not counted).
        /// </summary>
        public Func<string, string, int, int, bool, Tuple<DataTable, int>> LoadPage { get; set; }

        /// <summary>Raised with the product row of the clicked tile.</summary>
        public event Action<DataRow> ItemClicked;

        /// <summary>False leaves the tiles visible but ignores clicks (read-only invoice).</summary>
        public bool AllowAdd
        {
            get { return allowAdd; }
            set { allowAdd = value; foreach (Control c in flow.Controls) c.Cursor = value ? Cursors.Hand : Cursors.Default; }
        }

        public ProductTilePanel()
        {
            BackColor = BanLeTheme.Surface;
            Padding = new Padding(8);

            var top = new TableLayoutPanel { Dock = DockStyle.Top, Height = 34, ColumnCount = 3, BackColor = BanLeTheme.Surface };
            top.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60));
            top.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40));
            top.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            txtSearch.Dock = DockStyle.Fill;
            txtSearch.Font = BanLeTheme.Regular;
            cboNhom.Dock = DockStyle.Fill;
            cboNhom.Font = BanLeTheme.Regular;
            cboNhom.DropDownStyle = ComboBoxStyle.DropDownList;
            cboNhom.DisplayMember = "Name";
            cboNhom.ValueMember = "Code";
            lblCount.AutoSize = true;
            lblCount.Anchor = AnchorStyles.Left;
            lblCount.Font = BanLeTheme.Small;
            lblCount.ForeColor = BanLeTheme.TextSecondary;
            top.Controls.Add(txtSearch, 0, 0);
            top.Controls.Add(cboNhom, 1, 0);
            top.Controls.Add(lblCount, 2, 0);

            flow.Dock = DockStyle.Fill;
            flow.AutoScroll = true;
            flow.BackColor = BanLeTheme.Background;

            btnMore.Text = "Xem thêm";
            btnMore.Dock = DockStyle.Bottom;
            btnMore.Height = 30;
            btnMore.FlatStyle = FlatStyle.Flat;
            btnMore.FlatAppearance.BorderColor = BanLeTheme.Border;
            btnMore.Visible = false;
            btnMore.Click += (s, e) => LoadNext(false);

            Controls.Add(flow);
            Controls.Add(btnMore);
            Controls.Add(top);

            txtSearch.TextChanged += (s, e) => { searchDelay.Stop(); searchDelay.Start(); };
            searchDelay.Tick += (s, e) => { searchDelay.Stop(); Reload(); };
            cboNhom.SelectedIndexChanged += (s, e) => Reload();
        }

        /// <summary>Fills the group filter; an "all groups" entry with an empty code comes first.</summary>
        public void SetGroups(DataTable groups)
        {
            var dt = new DataTable();
            dt.Columns.Add("Code");
            dt.Columns.Add("Name");
            dt.Rows.Add(string.Empty, "Tất cả nhóm hàng");
            if (groups != null)
            {
                foreach (DataRow r in groups.Rows)
                    dt.Rows.Add(CoreCols.GetString("Code", r), CoreCols.GetString("Name", r));
            }
            string current = cboNhom.SelectedValue as string;
            cboNhom.DataSource = dt;
            if (!string.IsNullOrEmpty(current)) cboNhom.SelectedValue = current;
        }

        /// <summary>Clears the tiles and loads the first page for the current search and group.</summary>
        public void Reload()
        {
            loaded = 0;
            total = -1;
            flow.SuspendLayout();
            foreach (Control c in flow.Controls) c.Dispose();
            flow.Controls.Clear();
            flow.ResumeLayout();
            LoadNext(true);
        }

        private void LoadNext(bool withTotal)
        {
            if (LoadPage == null) return;
            string nhom = cboNhom.SelectedValue as string ?? string.Empty;
            var page = LoadPage(txtSearch.Text.Trim(), nhom, loaded, Math.Max(1, BatchSize), withTotal);
            if (withTotal) total = page?.Item2 ?? -1;
            DataTable dt = page?.Item1;
            int count = dt?.Rows.Count ?? 0;
            flow.SuspendLayout();
            for (int i = 0; i < count; i++)
                flow.Controls.Add(CreateTile(dt.Rows[i]));
            flow.ResumeLayout();
            loaded += count;
            // With no total, another page is offered whenever this one came back full.
            btnMore.Visible = total >= 0 ? loaded < total : count >= BatchSize;
            lblCount.Text = total >= 0 ? loaded + "/" + total : loaded.ToString();
        }

        private Control CreateTile(DataRow row)
        {
            var tile = new Button
            {
                Width = 150,
                Height = 72,
                Margin = new Padding(4),
                FlatStyle = FlatStyle.Flat,
                BackColor = BanLeTheme.Surface,
                ForeColor = BanLeTheme.Text,
                Font = BanLeTheme.Regular,
                TextAlign = ContentAlignment.MiddleCenter,
                Cursor = allowAdd ? Cursors.Hand : Cursors.Default,
                Tag = row,
                Text = CoreCols.GetString("Name", row) + Environment.NewLine + BanLeTheme.Money(CoreCols.GetDouble("GiaBanSi", row)),
                UseVisualStyleBackColor = false
            };
            tile.FlatAppearance.BorderColor = BanLeTheme.Border;
            tile.FlatAppearance.MouseOverBackColor = BanLeTheme.PrimarySoft;
            tile.Click += (s, e) =>
            {
                if (allowAdd) ItemClicked?.Invoke((DataRow)((Control)s).Tag);
            };
            return tile;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) searchDelay.Dispose();
            base.Dispose(disposing);
        }
    }
}
