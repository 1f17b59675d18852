/*
 * Shows one customer's detail ledger for a date range: the grid is filled from the
 * "S10S_BC_CongNoPhaiThuChiTiet" fetch, and beside it sit an opening amount (txtDK) and a
 * remaining amount (tlstxt1). The constructors only store a customer code and dates. Load copies
 * the dates into the pickers and runs the F6 query only when a code was supplied. F6 refuses to
 * run without a MaKH filter, and otherwise calls DoDLVaoLuoi, which is the only method that fills
 * the grid, the two amounts and the receipt button state. Print reads its amounts back from those
 * controls, so it reflects the last load. Export re-queries the opening amount.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using EvteRo.Pos_ThuChi;
using static PrineVo.Views;
using MetroFramework;
using ValvaTix;
using PrineVo.Reports;
using EvteRo.Lookup.Handlers;

namespace EvteRo.Pos_BaoCao
{
    public partial class S10F_BC_CongNoPhaiThuChiTiet : SydaraFormBaoCao
    {
        /// <summary>
        /// Held only until Load copies them into the pickers. With the parameterless constructor
        /// they keep their defaults and strMaKH stays null, so Load does not query.
        /// </summary>
        DateTime dTuNgay, dDenNgay;
        string strMaKH;
        public S10F_BC_CongNoPhaiThuChiTiet()
            : base()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The dates are read from the other form's pickers here, so later changes there do not
        /// reach this form.
        /// </summary>
        public S10F_BC_CongNoPhaiThuChiTiet(string strMaKH_, SydaraFormBaoCao f)
        {
            InitializeComponent();
            strMaKH = strMaKH_;
            dTuNgay = f.dtpTuNgay.Value;
            dDenNgay = f.dtpDenNgay.Value;
        }
        /// <summary>
        /// Same as above with the date range given directly.
        /// </summary>
        public S10F_BC_CongNoPhaiThuChiTiet(string strMaKH_, DateTime tuNgay, DateTime denNgay)
        {
            InitializeComponent();
            strMaKH = strMaKH_;
            dTuNgay = tuNgay;
            dDenNgay = denNgay;
        }

        protected override void BuildFilterDefinition(PrineVo.Reports.ReportDef report)
        {
            report.AddCombo("MaKH", "Khách hàng", cbo =>
            {
                cbo.LookupKey = typeof(LookupKhachHang);
                // Preselects the customer only when a code was passed in; otherwise the combo
                // starts unset and F6 will warn.
                if (!string.IsNullOrEmpty(strMaKH))
                    cbo.Value = strMaKH;
            });
        }

        private void S10F_BC_CongNoPhaiThuChiTiet_Load(object sender, EventArgs e)
        {
            tlslbl4.Visible = true;

            tlslbl1.Visible = true;
            tlslbl1.Text = "Mã Khách hàng: ";
            tlslbl2.Text = "Tên khách hàng";
            tlslbl2.Visible = true;
            tlslbl3.Visible = true;
            tlslbl3.Text = "Số tiền còn lại phải thu";
            tlstxt1.Visible = true;

            g.WithSubTotalCols("PSTang", "PSGiam");

            // Auto-runs the report only for forms opened with a customer code.
            if (!string.IsNullOrEmpty(strMaKH))
            {
                dtpTuNgay.Value = dTuNgay;
                dtpDenNgay.Value = dDenNgay;
                this.BtnF6Click();
            }
        }
        protected override void OnBtnF8Click()
        {
            if (g.IsEmpty) return;


            XlsxExporter.WithFile("S10F_BC_CongNoPhaiThuChiTiet.xlsx")
                .ExportBaoCao(this, dt =>
                {
                    DataUtil.AddColumn(dt, "TenKH", null);
                    DataUtil.AddColumn(dt, "TienDK", typeof(double));

                    // Only the first exported row gets the customer text and opening amount. The
                    // amount is re-queried from the current start date rather than read from
                    // txtDK.
                    CoreCols.SetValue("TenKH", dt.Rows[0], GetFilterText("MaKH"));
                    CoreCols.SetValue("TienDK", dt.Rows[0], LayTienDK());

                    // Customer details for the selected code are added to the exported table.
                    var dtInfo = DanhMucs.GetDataInfo_KhachHang(GetFilterString("MaKH"));
                    DataUtil.AppendTable(dt, dtInfo);
                });
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }
        protected override void btnF6_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(GetFilterString("MaKH")))
                Msg.Warning("Bạn chưa chọn khách hàng");
            else
                this.DoDLVaoLuoi();
        }
        private DataTable GetList()
        {
            return Db.FetchTable("S10S_BC_CongNoPhaiThuChiTiet",
                            "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue,
                            "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue,
                            "@MaKH", SqlDbType.NVarChar, GetFilterString("MaKH"),
                            "@lang", SqlDbType.NVarChar, lg);
        }
        private double LayTienDK()
        {
            // Depends only on the start date and the selected code; the 0 and "" arguments are
            // fixed.
            return PosCongNo.GetValueNoDK_PhaiThu(dtpTuNgay.SqlValue, GetFilterString("MaKH"), 0, "");
        }
        private void DoDLVaoLuoi()
        {
            double dbTienDK = LayTienDK();
            txtDK.Text = StringUtils.FormatCurrency(dbTienDK);
            double dbTienNo = 0, dbTienDaTra = 0;
            DataTable dt = GetList();

            // With no rows both sums stay 0, so the remaining amount equals the opening amount.
            if (dt.Rows.Count > 0)
            {
                dbTienNo = DataUtil.Sum_Col(dt, "PSTang");
                dbTienDaTra = DataUtil.Sum_Col(dt, "PSGiam");
            }

            // Example: opening 1,000,000, PSTang total 500,000, PSGiam total 300,000 gives
            // 1,200,000.
            double dbTienConLai = dbTienDK + dbTienNo - dbTienDaTra;
            tlstxt1.Text = StringUtils.FormatCurrency(dbTienConLai);
            // The receipt button is disabled only when the result is exactly 0, e.g. opening 200,
            // PSTang 0, PSGiam 200.
            btnTaoPhieuThu.Enabled = dbTienConLai != 0;

            // Repainting is suspended while the data source and formatting change, then
            // re-enabled.
            g.Redraw = false;
            g.DataSource = dt;
            g.Options.MergeAllCell = true;
            g.SetFormatGrid();
            g.Redraw = true;

            // Replaces the captions set in Load with the selected code and its display text.
            tlslbl1.Text = "Mã khách hàng: " + GetFilterString("MaKH");
            tlslbl2.Text = "Tên khách hàng: " + GetFilterText("MaKH");
        }
        private void PrintBC()
        {
            if (g.IsEmpty) return;

            DataSet ds = new DataSet();
            DataTable dt = g.Table.Copy();
            dt.TableName = "dtInfo";

            DataTable dtFind = GetDtFind();
            DataUtil.AddColumn(dtFind, "TienDK", typeof(double));
            DataUtil.AddColumn(dtFind, "TienCK", typeof(double));

            DataRow dr = dtFind.Rows[0];
            // The amounts are parsed back from the displayed text, so the printout uses the values
            // shown after the last load.
            dr["TienDK"] = Convert.ToDecimal(txtDK.Text);
            dr["TienCK"] = Convert.ToDecimal(tlstxt1.Text);

            // Customer details are appended to the filter table that goes to the report beside the
            // grid copy.
            var dtInfo = DanhMucs.GetDataInfo_KhachHang(GetFilterString("MaKH"));
            DataUtil.AppendTable(dtFind, dtInfo);


            ds.Tables.Add(dt);
            ds.Tables.Add(dtFind);

            frmReport.ShowReport(this, ds, "S10F_BC_CongNoPhaiThuChiTiet");
        }
        private void g_DoubleClick(object sender, EventArgs e)
        {
        }

        private void btnF2_Click(object sender, EventArgs e)
        {

        }

        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            // Receives the grid and the currently selected code; the same applies to the bank
            // variant below.
            PosThuChis.TaoPTTienMat_Click(g, GetFilterString("MaKH"));
        }

        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            PosThuChis.TaoPTNganHang_Click(g, GetFilterString("MaKH"));
        }

        private void BtnMenuBottom_Click(object sender, EventArgs e)
        {
            // Opens the two-item receipt menu at the button instead of acting directly.
            UIForms.ShowContextMenu(btnTaoPhieuThu, ctmTaoPhieuThu);
        }
    }
}
