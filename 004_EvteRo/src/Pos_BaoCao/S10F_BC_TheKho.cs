/*
 * Shows a stock card for one product and warehouse over a date range, listing the movements and
 * deriving opening and closing quantities, plus catch-weight figures when that setting is on. The
 * F6 handler runs DoDLVaoLuoi, and Load also calls BtnF6Click when the second constructor supplied
 * a product. DoDLVaoLuoi first fetches the opening balance into tondk and tondkcw and the display
 * fields. It then fetches the movement list, passing tondk as a parameter, and sums its in and out
 * columns into the closing stock. F8 exports and F9 prints; both read their totals from the
 * display fields, so they show the figures from the last F6 run.
 */
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_BaoCao;
using C1.Win.C1FlexGrid;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Pos_BaoCao
{
    public partial class S10F_BC_TheKho : SydaraFormBaoCao
    {
        private DateTime dTuNgay;
        private DateTime dDenNgay;
        private string strMaHang;
        private string strMaKho;
        private double tondk = 0;
        private double tondkcw = 0;
        public S10F_BC_TheKho()
        {
            InitializeComponent();
            VisibleBtn();
        }

        private void S10F_BC_TheKho_Load(object sender, EventArgs e)
        {
            cboMaKho.LookupKey = typeof(LookupKho);
            cboMaHang.LookupKey = typeof(LookupHangHoa);
            LoadData();
            tlslbl1.Visible = true;
            tlslbl2.Visible = true;
            tlslbl3.Visible = true;
            tlslbl4.Visible = true;
            if (!String.IsNullOrEmpty(strMaHang))
            {
                cboMaHang.SelectedValue = strMaHang;
                cboMaKho.SelectedValue = strMaKho;
                dtpTuNgay.Value = dTuNgay;
                dtpDenNgay.Value = dDenNgay;
                BtnF6Click();
            }
        }

        /// <summary>
        /// Preloads product, warehouse and dates; Load applies them once the lookup keys are set
        /// and then calls BtnF6Click, so the report opens already filled.
        /// </summary>
        public S10F_BC_TheKho(string strMaHang_, DateTime dTuNgay_, DateTime dDenNgay_, string maKho)
        {
            InitializeComponent();
            VisibleBtn();
            strMaHang = strMaHang_;
            strMaKho = maKho;
            dTuNgay = dTuNgay_;
            dDenNgay = dDenNgay_;
            // Appends to the designer title, giving for example "Thẻ khoHàng hóa: H01, Kho: K1"
            // for product H01 and warehouse K1.
            Text += "Hàng hóa: " + strMaHang_ + ", Kho: " + maKho;
            cboMaKho.SelectedValue = maKho;
        }

        private void VisibleBtn()
        {
            tlslbl1.Visible = true;
            tlslbl2.Visible = true;
            tlslbl3.Visible = true;
            tlslbl4.Visible = true;
            tlstxt1.Visible = true;
            // Catch-weight totals are shown only when PosThietLap.IsQLCatchWeight is set; the
            // values are still computed and exported either way.
            txtDauKyCW.Visible = PosThietLap.IsQLCatchWeight;
            txtTonCW.Visible = PosThietLap.IsQLCatchWeight;
        }

        protected override void OnBtnF8Click()
        {
            ValvaTix.XlsxExporter.WithFile(@"S10F_BC_TheKho.xlsx").ExportBaoCao(this, dt => {
                DataUtil.AddColumn(dt, "TenHang", null);
                DataUtil.AddColumn(dt, "TenKho", null);
                DataUtil.AddColumn(dt, "TonDK", typeof(double));
                DataUtil.AddColumn(dt, "TonCK", typeof(double));
                DataUtil.AddColumn(dt, "TonDKCW", typeof(double));
                DataUtil.AddColumn(dt, "TonCKCW", typeof(double));
                // The summary values go only into the first row of the exported table, so that
                // table must have at least one row.
                CoreCols.SetValue("TenHang", dt.Rows[0], cboMaHang.aaValueName);
                CoreCols.SetValue("TenKho", dt.Rows[0], cboMaKho.aaValueName);
                CoreCols.SetValue("TonDK", dt.Rows[0], txtDK.NumValue);
                CoreCols.SetValue("TonDKCW", dt.Rows[0], txtDauKyCW.NumValue);
                CoreCols.SetValue("TonCK", dt.Rows[0], txtSLTon.NumValue);
                CoreCols.SetValue("TonCKCW", dt.Rows[0], txtTonCW.NumValue);

            });
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            DataSet dts = new DataSet();
            DataTable dt = GetList().Copy();
            dt.TableName = "dtInfo";

            // The return value is not used; the header data comes from the controls below.
            PosBaoCao.GetInfoKhoHang(strMaKho);

            DataTable dtf = GetDtFind();

            DataUtil.AddColumn(dtf, "MaKho");
            DataUtil.AddColumn(dtf, "TenKho");
            DataUtil.AddColumn(dtf, "MaHang");
            DataUtil.AddColumn(dtf, "TenHang");
            DataUtil.AddColumn(dtf, "TonDK", typeof(double));
            DataUtil.AddColumn(dtf, "TonCK", typeof(double));
            DataUtil.AddColumn(dtf, "TonDKCW", typeof(double));
            DataUtil.AddColumn(dtf, "TonCKCW", typeof(double));
            // dtf is a one-row header table; the report receives it next to the movement rows in
            // dtInfo.
            DataRow row = dtf.Rows[0];
            row["MaKho"] = cboMaKho.SelectedValue;
            // Takes whatever DoDLVaoLuoi last wrote to tlslbl1, which is the warehouse's selected
            // value.
            row["TenKho"] = tlslbl1.Text;
            row["MaHang"] = cboMaHang.SelectedValue;
            row["TenHang"] = tlslbl2.Text;
            
            row["TonDK"] = txtDK.NumValue;
            row["TonCK"] = txtSLTon.NumValue;
            row["TonDKCW"] = txtDauKyCW.NumValue;
            row["TonCKCW"] = txtTonCW.NumValue;

            double slNhap = 0;
            double slXuat = 0;
            if (dt.Rows.Count > 0)
            {
                slNhap = DataUtil.Sum_Col(dt, "SLNhap", "");
                slXuat = DataUtil.Sum_Col(dt, "SLXuat", "");
            }
            // This overwrites the TonCK set above. It is recomputed from receipts and issues
            // summed over dt.
            row["TonCK"] = txtDK.NumValue.ToDouble() + slNhap - slXuat;

            dts.Tables.Add(dt);
            dts.Tables.Add(dtf);

            frmReport.ShowReport(this, dts, "S10F_BC_TheKho");
        }

        protected override void btnF6_Click(object sender, EventArgs e)
        {
            // Only the product is required; the warehouse may be left empty and is passed to the
            // queries as it stands.
            if (cboMaHang.IsEmpty)
            {
                Msg.Warning("Chưa chọn hàng hoá.");
            }
            else
                DoDLVaoLuoi();
        }

        private void LoadData()
        { }

        private DataTable GetList()
        {
            return Db.FetchTable("S10S_BC_TheKho",
                                 "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue,
                                 "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue,
                                 "@MaHang", SqlDbType.NVarChar, cboMaHang.SelectedValue,
                                 "@MaKho", SqlDbType.NVarChar, cboMaKho.SelectedValue,
                                 "@SLDK", SqlDbType.Float, tondk,
                                 "@lang", SqlDbType.NVarChar, lg);

        }

        public DataTable GetDtb_TonKhoDauKy()
        {
            // Passes the report's start date as @DenNgay, so the opening balance is the stock up
            // to the start of the range; @Type is fixed at 0.
            return Db.FetchTable("S10S_LayTonKhoDauKy2",
                                 "@DenNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue,
                                 "@MaHang", SqlDbType.NVarChar, cboMaHang.SelectedValue,
                                 "@MaKho", SqlDbType.NVarChar, cboMaKho.SelectedValue,
                                 "@Type", SqlDbType.NVarChar, 0);
        }

        private void DoDLVaoLuoi()
        {
            // Reset first so that, when the balance query returns no row, the opening balance is 0
            // instead of the previous run's value.
            tondk = 0;
            tondkcw = 0;

            DataTable dtd = GetDtb_TonKhoDauKy();
            if (dtd.Rows.Count > 0)
            {
                tondk = dtd.Rows[0]["SLTon"].ToDouble();
                tondkcw = dtd.Rows[0]["SoLuongCW"].ToDouble();
            }
            txtDK.NumValue = tondk;
            txtDauKyCW.NumValue = tondkcw;
            // Redraw is turned off while the grid is rebound and formatted, then turned back on.
            g.Redraw = false;
            var dt = GetList();
            g.DataSource = dt;
            g.SetFormatGrid("");
            g.Redraw = true;
            tlslbl3.Text = "Tồn cuối: ";
            tlslbl2.Text = cboMaHang.SelectedName;
            // The warehouse label gets the selected code rather than a name; F9 later reads it as
            // TenKho.
            tlslbl1.Text = cboMaKho.SelectedValue;
            double slNhap = 0;
            double slXuat = 0;
            double slCW = 0;
            if (dt.Rows.Count > 0)
            {
                slNhap = DataUtil.Sum_Col(dt, "SLNhap", "");
                slXuat = DataUtil.Sum_Col(dt, "SLXuat", "");
                slCW = DataUtil.Sum_Col(dt, "SoLuongCW", "");

            }
            // Closing stock is the opening balance plus summed receipts minus summed issues, for
            // example 100 + 40 - 25 = 115. An empty list leaves it equal to the opening balance.
            var tonCK = txtDK.NumValue + slNhap - slXuat;
            // Catch-weight closing is the opening catch-weight plus the plain column total of
            // SoLuongCW, with no in/out split.
            var tonCW = slCW + tondkcw;
            tlstxt1.Text = tonCK.FormatCurrency(ThamSoHeThong.FormatNumSoLuong);
            txtSLTon.NumValue = tonCK;
            txtTonCW.NumValue = tonCW;

        }

        private void g_DoubleClick(object sender, EventArgs e)
        {
        }
    }
}
