/*
 * Shows a detailed receivables report for one customer and one contract over a date range. The
 * second constructor can preset the customer, contract and dates. BuildFilterDefinition and the
 * Load handler then put those presets into the filter combos, and Load also makes picking a
 * contract fill in an empty customer. A valid F6 press calls DoDLVaoLuoi. It reads the opening
 * balance from a SQL scalar function and the movement rows from a stored procedure, then shows the
 * closing balance and binds the grid. Printing reads the balances back from txtDK and tlstxt1, so
 * it relies on an earlier load. Double-clicking a row opens its voucher, and the receipt menu
 * hands the grid to the cash or bank receipt helpers.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using PrineVo;
using Reports = PrineVo.Reports;
using TalriRo;
using static TalriRo.Cols;
using static PrineVo.UIForms;

namespace EvteRo.Pos_BaoCao
{
    public partial class S10F_BC_CongNoPhaiThuChiTietDA : SydaraFormBaoCao
    {
        /// <summary>
        /// These preset values are set only by the four-argument constructor and are used only in
        /// BuildFilterDefinition and Load.
        /// </summary>
        DateTime dTuNgay;
        DateTime dDenNgay;
        string strMaKH;
        string strMaHopDong;
        public S10F_BC_CongNoPhaiThuChiTietDA()
        {
            InitializeComponent();
        }

        public S10F_BC_CongNoPhaiThuChiTietDA(string strMaKH_, string strMaHopDong_, DateTime dTuNgay_, DateTime dDenNgay_)
        {
            InitializeComponent();
            strMaKH = strMaKH_;
            strMaHopDong = strMaHopDong_;
            dTuNgay = dTuNgay_;
            dDenNgay = dDenNgay_;
        }
        /// <summary>
        /// A combo gets its preset only when the matching field is non-empty, so the parameterless
        /// constructor leaves both combos blank.
        /// </summary>
        protected override void BuildFilterDefinition(Reports.ReportDef report)
        {
            report.AddCombo("MaKH", "Khách hàng", cbo => { cbo.LookupKey = typeof(Lookup.Handlers.LookupDoiTuong);if (!string.IsNullOrEmpty(strMaKH)) cbo.Value = strMaKH; }).AddCombo("HopDong", "Hợp đồng", cbo => { cbo.LookupKey =typeof(Lookup.Handlers.LookupHopDong);if (!string.IsNullOrEmpty(strMaHopDong)) cbo.Value = strMaHopDong; });
        }
        private void S10F_BC_CongNoPhaiThuChiTietDA_Load(object sender, EventArgs e)
        {
            g.WithSubTotalCols(new[] { "PSTang", "PSGiam" });
            tlslbl4.Visible = true;
            tlslbl1.Visible = true;
            tlslbl1.Text = "Mã Khách hàng: ";
            tlslbl2.Text = "Tên khách hàng";
            tlslbl2.Visible = true;
            tlslbl3.Visible = true;
            tlslbl3.Text = "Số tiền còn lại phải thu";
            tlstxt1.Visible = true;

            // TỰ ĐỘNG ĐIỀN KHÁCH HÀNG KHI CHỌN HỢP ĐỒNG
            var cboHopDong = GetFilterControl("HopDong") as SearchComboBox;
            var cboMaKH = GetFilterControl("MaKH") as SearchComboBox;
            if (cboHopDong != null && cboMaKH != null)
            {
                // The customer is filled from the chosen contract's MaKH column only while the
                // customer combo is empty, so a customer already chosen is never overwritten.
                cboHopDong.aaItemChanged += (s, ev) =>
                {
                    var row = cboHopDong.SelectedRow;
                    if (row != null)
                    {
                        var maKH = CoreCols.GetString(Cols.MaKH, row);
                        if (cboMaKH.IsEmpty)
                        {
                            cboMaKH.SelectedValue = maKH;
                        }
                    }
                };
            }
            // When a customer preset exists, the contract and both dates are applied too, even if
            // strMaHopDong is empty.
            if (!string.IsNullOrEmpty(strMaKH))
            {
                if (cboMaKH != null) cboMaKH.SelectedValue = strMaKH;
                if (cboHopDong != null) cboHopDong.SelectedValue = strMaHopDong;
                dtpTuNgay.aaValue = dTuNgay;
                dtpDenNgay.aaValue = dDenNgay;
            }
            BtnF6Click();
        }

        protected override void OnBtnF8Click()
        {
            // An empty grid means nothing is exported.
            if (g.IsEmpty) return;
            ValvaTix.XlsxExporter
                .WithFile(Name + ".xlsx")
                .ExportBaoCao(this, dt =>
                {
                    // Thêm tên KH vào sheet info
                    DataUtil.AddColumn(dt, "TenKH", null);
                    // The callback writes to dt.Rows[0], so the exported info table must have at
                    // least one row.
                    DataUtil.AddColumn(dt, "TienDK", typeof(double));
                    CoreCols.SetValue("TenKH", dt.Rows[0], GetFilterText("MaKH"));
                    CoreCols.SetValue("TienDK", dt.Rows[0], LayTienDK());
                });
        }
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }
        protected override void btnF6_Click(object sender, EventArgs e)
        {
            // The report needs both a customer and a contract; if either is missing, it warns and
            // moves focus to the customer combo.
            if(string.IsNullOrEmpty(GetFilterString("MaKH")) || string.IsNullOrEmpty(GetFilterString("HopDong")))
            {
                Views.Msg.Warning("Bạn chưa chọn khách hàng hoặc hợp đồng");
                GetFilterControl("MaKH")?.Focus();
            }
            else
            DoDLVaoLuoi();
        }
        /// <summary>
        /// Dates are passed as NVarChar using the pickers' SqlValue, and lg selects the language of
        /// the result.
        /// </summary>
        DataTable GetList()
        {
            return Db.FetchTable("S10S_BC_CongNoPhaiThuChiTiet_HopDong",
                "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue,
                "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue,
                "@MaKH", SqlDbType.NVarChar, GetFilterString("MaKH"),
                "@MaHopDong", SqlDbType.NVarChar, GetFilterString("HopDong"),
                "@lang", SqlDbType.NVarChar, lg);
        }
        /// <summary>
        /// Gets the balance owed before TuNgay for the chosen customer and contract; if the query
        /// returns no row, the balance is 0.
        /// </summary>
        double LayTienDK()
        {
            string query = "select dbo.S10F_LayCongNoDK_PhaiThu_HopDong(@MaKH, @MaHopDong, @TuNgay)";
            DataTable dt = Db.QueryReturnTable(query,
                "@MaKH", SqlDbType.NVarChar, GetFilterString("MaKH"),
                "@MaHopDong", SqlDbType.NVarChar, GetFilterString("HopDong"),
                "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue);
            if (dt.Rows.Count > 0)
                return dt.Rows[0][0].ToDouble();
            return 0;
        }
        void DoDLVaoLuoi()
        {
            // The opening balance is stored as text, and the closing balance and PrintBC read it
            // back from txtDK.Text.
            txtDK.Text = Convert.ToString(LayTienDK());
            double tPSTang = 0;
            double tPSGiam = 0;
            DataTable dt = GetList();
            if (dt.Rows.Count > 0)
            {
                tPSTang = dt.Sum_Col("PSTang");
                tPSGiam = dt.Sum_Col("PSGiam");
            }
            // The closing balance is opening plus increases minus decreases, for example 1000 +
            // 500 - 300 = 1200.
            double tCK = txtDK.Text.ToDouble() + tPSTang - tPSGiam;
            tlstxt1.Text = tCK.FormatCurrency();
            // Creating a receipt is allowed only when the closing balance is not exactly zero.
            btnTaoPhieuThu.Enabled = !(tCK == 0);
            // Redraw is turned off while binding and formatting so the grid repaints only once.
            g.Redraw = false;
            g.DataSource = dt;
            g.Options.MergeAllCell = true;
            g.SetFormatGrid();
            g.Redraw = true;
            this.tlslbl1.Text = "Mã khách hàng: " + GetFilterString("MaKH");
            this.tlslbl4.Text = "Mã HĐ: " + GetFilterString("HopDong");
            this.tlslbl2.Text = "Tên khách hàng: " + GetFilterText("MaKH");
        }

        /// <summary>
        /// Builds a two-table DataSet: a copy of the grid named dtInfo and the filter table, with
        /// balances and customer and contract details added to its first row.
        /// </summary>
        void PrintBC()
        {
            if (g.IsEmpty)
                return;
            DataSet set = new DataSet();
            DataTable dtgrid = g.Table.Copy();
            dtgrid.TableName = "dtInfo";
            DataTable dtfind = GetDtFind();
            dtfind.AddColumn("TienDK", typeof(double));
            dtfind.AddColumn("TienCK", typeof(double));
            dtfind.AddColumn("MaKH", null);
            dtfind.AddColumn("MaHopDong", null);
            dtfind.AddColumn("TenKH", null);
            DataRow r = dtfind.Rows[0];
            // Both balances are parsed from the text shown on screen, so they match the most
            // recent DoDLVaoLuoi.
            r["TienDK"] = Convert.ToDecimal(txtDK.Text);
            r["TienCK"] = Convert.ToDecimal(tlstxt1.Text);
            r["MaKH"] = GetFilterString("MaKH");
            r["MaHopDong"] = GetFilterString("HopDong");
            r["TenKH"] = GetFilterText("MaKH");
            set.Tables.Add(dtgrid);
            set.Tables.Add(dtfind);
            ShowReport(set);
        }

        /// <summary>
        /// Opens the voucher for the current row, using its LoaiCT and ID1 columns.
        /// </summary>
        private void g_DoubleClick(object sender, EventArgs e)
        {
            if (g.IsEmpty)
                return;
            string strLoaiCT = CoreCols.GetString(Cols.LoaiCT, g);
            string strID1 = CoreCols.GetString(Cols.ID1, g);
            ShowChungTu(strLoaiCT, strID1);
        }
        private void BtnTaoPhieuThu_Click(object sender, EventArgs e)
        {
            UIForms.ShowContextMenu(btnTaoPhieuThu, ctmTaoPhieuThu);
        }

        private void PnlFilter_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Passes the whole grid and the selected customer code to the shared cash-receipt helper,
        /// and tlsTaoPTNganHang_Click below does the same for bank receipts.
        /// </summary>
        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            EvteRo.Pos_ThuChi.PosThuChis.TaoPTTienMat_Click(g, GetFilterString("MaKH"));
        }

        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            EvteRo.Pos_ThuChi.PosThuChis.TaoPTNganHang_Click(g, GetFilterString("MaKH"));
        }
    }
}
