/*
 * Shows a detail ledger for one party over a date range, with an optional MaDa filter. It follows
 * the same flow as the receivable form: stored code and dates are applied on Load; F6 requires a
 * MaKH filter and then calls DoDLVaoLuoi; that method fills the grid, the opening amount in txtDK
 * and the remaining amount in tlstxt1. Which lookup backs the MaKH combo depends on
 * ThamSoHeThong.IsQLVanChuyen. Printing builds a two-table DataSet from the grid and the filter
 * table. Double-clicking a grid row opens the related document.
 */
using System;
using System.Data;
using System.Text;
using TalriRo;
using EvteRo.Lookup.Handlers;
using PrineVo;
using static PrineVo.Views;
using ValvaTix;
using PrineVo.Reports;

namespace EvteRo.Pos_BaoCao
{
    public partial class S10F_BC_CongNoPhaiTraChiTiet : SydaraFormBaoCao
    {
        /// <summary>
        /// Kept until Load applies them. A null strMaKH from the parameterless constructor means no
        /// automatic query.
        /// </summary>
        DateTime dTuNgay, dDenNgay;
        string strMaKH;
        public S10F_BC_CongNoPhaiTraChiTiet()
            : base()
        {
            InitializeComponent();
        }
        public S10F_BC_CongNoPhaiTraChiTiet(string strMaKH_, SydaraFormBaoCao f)
        {
            InitializeComponent();
            strMaKH = strMaKH_;
            dTuNgay = f.dtpTuNgay.Value;
            dDenNgay = f.dtpDenNgay.Value;
        }
        /// <summary>
        /// Same as above with the date range given directly.
        /// </summary>
        public S10F_BC_CongNoPhaiTraChiTiet(string strMaKH_, DateTime tuNgay, DateTime denNgay)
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
                // The same MaKH key points to LookupDoiTuong or LookupNhaCungCap depending on the
                // system flag, and the preselected code must belong to that lookup.
                cbo.LookupKey = ThamSoHeThong.IsQLVanChuyen ? typeof(LookupDoiTuong) : typeof(LookupNhaCungCap);
                if (!string.IsNullOrEmpty(strMaKH))
                    cbo.Value = strMaKH;
            }).AddCombo("MaDa", "Dự án", cbo =>
            {
                cbo.LookupKey = typeof(LookupDuAn);
                // Lets the project filter be left empty. Its value is passed to the fetch as it
                // stands.
                cbo.InsertRowNull = true;
            });
        }

        private void S10F_BC_CongNoPhaiTraChiTiet_Load(object sender, EventArgs e)
        {
            tlslbl4.Visible = true;

            tlslbl1.Visible = true;
            tlslbl1.Text = "Mã Khách hàng: ";
            tlslbl2.Text = "Tên khách hàng";
            tlslbl2.Visible = true;
            tlslbl3.Visible = true;
            tlslbl3.Text = "Số tiền còn lại phải trả";
            tlstxt1.Visible = true;

            g.WithSubTotalCols("PSTang", "PSGiam");

            if (!string.IsNullOrEmpty(strMaKH))
            {
                // The pickers are set through aaValue here.
                dtpTuNgay.aaValue = dTuNgay;
                dtpDenNgay.aaValue = dDenNgay;
                this.BtnF6Click();
            }
        }
        protected override void OnBtnF8Click()
        {
            if (g.IsEmpty) return;

            // The file name comes from the form Name, which the designer sets to
            // "S10F_BC_CongNoPhaiTraChiTiet", giving "S10F_BC_CongNoPhaiTraChiTiet.xlsx".
            XlsxExporter.WithFile(Name + ".xlsx")
             .ExportBaoCao(this, dt =>
             {
                 DataUtil.AddColumn(dt, "TenKH", null);
                 DataUtil.AddColumn(dt, "TienDK", typeof(double));


                 CoreCols.SetValue("TenKH", dt.Rows[0], GetFilterText("MaKH"));
                 // Only the first exported row carries the name and a freshly queried opening
                 // amount.
                 CoreCols.SetValue("TienDK", dt.Rows[0], LayTienDK());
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
            return Db.FetchTable("S10S_BC_CongNoPhaiTraChiTiet",
                            "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue,
                            "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue,
                            "@MaKH", SqlDbType.NVarChar, GetFilterString("MaKH"),
                            "@MaDa", SqlDbType.NVarChar, GetFilterString("MaDa"),
                            "@lang", SqlDbType.NVarChar, lg);
        }
        private double LayTienDK()
        {
            // Only the start date and MaKH are passed, so the opening amount ignores the MaDa
            // filter while the ledger rows honour it.
            return PosCongNo.GetValueNoDK_PhaiTra(dtpTuNgay.SqlValue, GetFilterString("MaKH"), 0, "");
        }
        private void DoDLVaoLuoi()
        {
            double dbTienDK = LayTienDK();
            txtDK.Text = StringUtils.FormatCurrency(dbTienDK);
            double dbTienNo = 0, dbTienDaTra = 0;
            DataTable dt = GetList();

            // If there are no rows, the sums stay 0 and the remaining amount equals the opening
            // amount.
            if (dt.Rows.Count > 0)
            {
                dbTienNo = DataUtil.Sum_Col(dt, "PSTang");
                dbTienDaTra = DataUtil.Sum_Col(dt, "PSGiam");
            }

            // Example: opening 800, PSTang total 300, PSGiam total 1,000 gives -100. A negative
            // value is shown as computed.
            double dbTienConLai = dbTienDK + dbTienNo - dbTienDaTra;
            tlstxt1.Text = StringUtils.FormatCurrency(dbTienConLai);

            g.Redraw = false;
            g.DataSource = dt;
            g.Options.MergeAllCell = true;
            g.SetFormatGrid();
            g.Redraw = true;

            // Overwrites the prefixed captions from Load with the bare code and display text.
            tlslbl1.Text = GetFilterString("MaKH");
            tlslbl2.Text = GetFilterText("MaKH");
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
            // Code and name are written straight into the filter table, which the receivable form
            // does not do.
            DataUtil.AddColumn(dtFind, "MaKH", null);
            DataUtil.AddColumn(dtFind, "TenKH", null);

            DataRow dr = dtFind.Rows[0];
            // Opening uses the control's numeric value. Closing is parsed from the displayed
            // remaining text.
            dr["TienDK"] = txtDK.NumValue;
            dr["TienCK"] = tlstxt1.Text.ToDouble();
            dr["MaKH"] = GetFilterString("MaKH");
            dr["TenKH"] = GetFilterText("MaKH");

            ds.Tables.Add(dt);
            ds.Tables.Add(dtFind);

            ShowReport(ds);
        }
        private void g_DoubleClick(object sender, EventArgs e)
        {
            if (g.IsEmpty)
                return;
            // Reads g.ID1 and the LoaiCT value from the grid and hands both to ShowChungTu.
            // Nothing happens on an empty grid.
            string strNhomHang = g.ID1;
            string loaiCT = CoreCols.GetString("LoaiCT", g);

            ShowChungTu(loaiCT, strNhomHang);
        }

    }
}
