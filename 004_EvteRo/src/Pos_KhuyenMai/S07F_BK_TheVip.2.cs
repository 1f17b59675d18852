/*
 * Lists VIP cards from filter values and shows details for the selected card. F6 runs the same
 * procedure twice: Type 1 into dtFindItem for details, and Type 0 into the main grid g. Selecting
 * a row in g filters dtFindItem by MaThe into the detail grid g1, so F6 must run before details
 * can show. F2 or a double-click opens the selected card, F3 opens an empty card form, F5 marks
 * the card unused and reruns F6, and F8 exports to Excel.
 */
using TalriRo;
using EvteRo.Lookup.Handlers;
using WelteRex;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using System;
using System.ComponentModel;
using ValvaTix;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.Pos_KhuyenMai
{
    [MenuForm("lblS606_DSTheVip")]
    public class S07F_BK_TheVip : SydaraFormBangKe
    {
        /// <summary>
        /// Detail rows for all cards from the last query; LoadSelectedItem filters it per card.
        /// </summary>
        DataTable dtFindItem;
        private Panel panChiTiet;
        private Label lblThongTinTheVipHeader;
        private AdaGrid g1;
        private IContainer components = null;

        public S07F_BK_TheVip()
        {
            InitializeComponent();
        }

        // ── Filter definition ────────────────────────────────────────────────

        protected override void BuildFilterDefinition(ReportDef report)
            => report
                .AddCombo("LoaiThe",  "Loại thẻ",    cbo => cbo.LookupKey = typeof(LookupLoaiTheVip))
                .AddTextbox("TenKH",      "Tên KH",      SqlDbType.NVarChar,        "")
                .AddTextbox("DienThoai",  "Điện thoại",  SqlDbType.NVarChar,        "")
                .AddCheckbox("SuDung",    "Sử dụng",     1,                         SqlDbType.Int);

        private void S07F_BK_TheVip_Load(object sender, EventArgs e) { }

        // ── Navigation ───────────────────────────────────────────────────────

        private void ShowDetail(string mathe = "")
        {
            // An empty code opens the card form with no card selected, as F3 does.
            var f = new S07F_TheVip(mathe);
            MainUI.Show(f, false);
        }

        protected override void btnF2_Click(object sender, EventArgs e)
        {
            string mathe = CoreCols.GetString("MaThe", g);
            // Without a selected card code, F2 does nothing.
            if (string.IsNullOrEmpty(mathe)) return;
            ShowDetail(mathe);
        }

        protected override void btnF3_Click(object sender, EventArgs e) => ShowDetail();

        // ── Query (F6) ───────────────────────────────────────────────────────

        protected override void btnF6_Click(object sender, EventArgs e)
        {
            // The detail table is loaded before the main grid gets its data, so it is ready when
            // selecting a row calls LoadSelectedItem.
            dtFindItem = GetList(1);
            // Redraw stays off while the data is bound and formatted, so the grid paints once.
            g.Redraw   = false;
            g.DataSource = GetList(0);
            FormatGrid();
            g.Redraw     = true;
            g.Focus();
        }

        private DataTable GetList(int Type = 0)
        {
            // The checkbox value is read as a bool and sent as Bit 1 or 0; both dates come from
            // the form's date pickers.
            bool suDungVal = GetFilterValue<bool>("SuDung", false);
            return Db.FetchTable("S07S_GetList_TheVip_InfoItem",
                "@TuNgay",    SqlDbType.NVarChar, dtpTuNgay.SqlValue,
                "@DenNgay",   SqlDbType.NVarChar, dtpDenNgay.SqlValue,
                "@LoaiThe",   SqlDbType.NVarChar, GetFilterString("LoaiThe"),
                "@TenKH",     SqlDbType.NVarChar, GetFilterString("TenKH"),
                "@DienThoai", SqlDbType.NVarChar, GetFilterString("DienThoai"),
                "@SuDung",    SqlDbType.Bit,      suDungVal ? 1 : 0,
                "@Type",      SqlDbType.Int,      Type
            );
        }

        private void FormatGrid()
        {
            g.SetFormatGrid("", 0);
        }

        // ── Grid events ──────────────────────────────────────────────────────

        private void g_DoubleClick(object sender, EventArgs e) => btnF2_Click(sender, e);

        protected override void btnMoRong_Click(object sender, EventArgs e)
            => panChiTiet.Visible = !panChiTiet.Visible;

        private void g_Click(object sender, EventArgs e)    => LoadSelectedItem();

        private void g_RowColChange(object sender, EventArgs e) => LoadSelectedItem();

        private void LoadSelectedItem()
        {
            var dt = g.Table;
            if (dt == null || dt.Rows.Count <= 0) return;

            g1.Redraw = false;

            string mathe = g.GetValueString("MaThe", "");
            // Replaces the view's filter on each selection; ToTable copies the filtered rows, so
            // g1 gets its own table.
            dtFindItem.DefaultView.RowFilter = "MaThe = '" + mathe + "'";
            g1.DataSource = dtFindItem.DefaultView.ToTable();

            g1.SetFormatGrid("", 0);

            g1.Redraw = true;
        }

        // ── Export ───────────────────────────────────────────────────────────

        protected override void btnF8_Click(object sender, EventArgs e)
        {
            XlsxExporter.WithFile("S07F_DSTheVip.xlsx")
                .ExportBangKe(this);
        }

        // ── Delete ───────────────────────────────────────────────────────────

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            string ma = CoreCols.GetString("MaThe", g);
            // Only an explicit Yes continues.
            if (Msg.ConfirmDelete(ma) != DialogResult.Yes) return;
            try
            {
                // Sets SuDung to 0 instead of removing the row. If it throws, the error is shown
                // and the list is not refreshed.
                Db.ExecTranError(db =>
                    db.ExecNonQuery(
                        "update S07T_TheVip set SuDung = 0 where MaThe=@MaThe",
                        "@MaThe", SqlDbType.NVarChar, ma));
                Msg.DeleteOk();
                // Reruns the query so the list shows the change under the current filters.
                btnF6_Click(sender, e);
            }
            catch (Exception ex) { Msg.DeleteError(ex); }
        }

        // ── Misc actions ─────────────────────────────────────────────────────

        protected override void btnF9_Click(object sender, EventArgs e) { }

        private void g1_DoubleClick(object sender, EventArgs e)
        {
            // Opens the retail invoice form for the detail row's ID1.
            var f = PosForm.BanHang_HDBanLe(g1.ID1, false);
            MainUI.Show(f, true);
        }

        // ── Designer ─────────────────────────────────────────────────────────

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires RowColChange, Click and DoubleClick on g to load details or open the card, and
        /// places a read-only g1 with its header in panChiTiet on the right.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(S07F_BK_TheVip));
            panChiTiet = new Panel();
            g1 = new AdaGrid();
            lblThongTinTheVipHeader = new Label();
            ((ISupportInitialize)g).BeginInit();
            panChiTiet.SuspendLayout();
            ((ISupportInitialize)g1).BeginInit();
            SuspendLayout();
            // 
            // g
            // 
            g.Rows.Count = 2;
            g.Rows.DefaultSize = 20;
            g.Size = new Size(560, 371);
            g.RowColChange += g_RowColChange;
            g.Click += g_Click;
            g.DoubleClick += g_DoubleClick;
            // 
            // pnlFilter
            // 
            pnlFilter.ShowBorderBottom = true;
            pnlFilter.ShowBorderLeft = true;
            pnlFilter.ShowBorderRight = true;
            pnlFilter.ShowBorderTop = true;
            // 
            // panChiTiet
            // 
            panChiTiet.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            panChiTiet.BackColor = Color.Transparent;
            panChiTiet.Controls.Add(g1);
            panChiTiet.Controls.Add(lblThongTinTheVipHeader);
            panChiTiet.Location = new Point(565, 87);
            panChiTiet.Name = "panChiTiet";
            panChiTiet.Padding = new Padding(5);
            panChiTiet.Size = new Size(648, 369);
            panChiTiet.TabIndex = 3;
            // 
            // g1
            // 
            g1.aaColNotNull = "";
            g1.AllowEditing = false;
            g1.AllowFiltering = true;
            g1.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            g1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            g1.AutoClipboard = true;
            g1.BackColor = Color.White;
            g1.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            g1.ColumnInfo = "10,1,0,0,0,115,Columns:";
            g1.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            g1.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            g1.EditorText = "";
            g1.ExtendLastCol = true;
            g1.Font = new Font("Arial", 10F);
            g1.ForeColor = Color.Black;
            g1.HideGroupedColumns = true;
            g1.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            g1.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            g1.Location = new Point(0, 28);
            g1.Name = "g1";
            g1.NewRowWatermark = "";
            g1.Rows.DefaultSize = 20;
            g1.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible | C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn;
            g1.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            g1.ShowCellLabels = true;
            g1.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            g1.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Always;
            g1.Size = new Size(648, 340);
            g1.StyleInfo = resources.GetString("g1.StyleInfo");
            g1.TabIndex = 3;
            g1.DoubleClick += g1_DoubleClick;
            // 
            // lblThongTinTheVipHeader
            // 
            lblThongTinTheVipHeader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblThongTinTheVipHeader.BackColor = Color.Transparent;
            lblThongTinTheVipHeader.Font = new Font("Arial", 9.75F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, 163);
            lblThongTinTheVipHeader.Location = new Point(3, 5);
            lblThongTinTheVipHeader.Name = "lblThongTinTheVipHeader";
            lblThongTinTheVipHeader.Size = new Size(471, 24);
            lblThongTinTheVipHeader.TabIndex = 2;
            lblThongTinTheVipHeader.Text = "Thông tin chi tiết về thẻ Vip";
            lblThongTinTheVipHeader.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // S07F_BK_TheVip
            // 
            ClientSize = new Size(1216, 486);
            Controls.Add(panChiTiet);
            Name = "S07F_BK_TheVip";
            Text = "S07F_BK_TheVip";
            Load += S07F_BK_TheVip_Load;
            Controls.SetChildIndex(g, 0);
            Controls.SetChildIndex(panChiTiet, 0);
            Controls.SetChildIndex(pnlFilter, 0);
            ((ISupportInitialize)g).EndInit();
            panChiTiet.ResumeLayout(false);
            ((ISupportInitialize)g1).EndInit();
            ResumeLayout(false);
        }
    }
}
