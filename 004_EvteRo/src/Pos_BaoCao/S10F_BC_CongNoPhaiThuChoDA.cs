/*
 * Shows contract receivables in a grid. On load it sets subtotals on the opening, increase,
 * decrease and closing balance columns and binds the filter boxes to their lookups. F6 fills the
 * grid from S10S_BC_CongNoPhaiThu_HopDong using the date range, customer and contract. F8 exports
 * the grid to an xlsx file named after the form, and F9 shows it as a report. Double-clicking a
 * row opens the detail form for that row's customer and contract over the same dates.
 */
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using EvteRo.Lookup.Handlers;
using System;

namespace EvteRo.Pos_BaoCao
{
    public partial class S10F_BC_CongNoPhaiThuChoDA : SydaraFormBaoCao
    {
        public S10F_BC_CongNoPhaiThuChoDA()
        {
            this.InitializeComponent();
            this.tlslbl4.Visible = true;
        }

        private void S10F_BC_CongNoPhaiThuChoDA_Load(object sender, EventArgs e)
        {
            this.g.WithSubTotalCols("DuDK", "PSTang", "PSGiam", "DuCK");
            this.LoadData();
        }

        protected override void OnBtnF8Click()
        {
            // An empty grid is not exported, so no blank workbook is written.
            if (this.g.IsEmpty)
                return;

            ValvaTix.XlsxExporter.WithFile(this.Name + ".xlsx").ExportBaoCao(this);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            this.PrintBC();
        }

        protected override void btnF6_Click(object sender, EventArgs e)
        {
            // Redraw stays off while the data source, merge option and format change, and is
            // turned back on only at the end.
            this.g.Redraw = false;
            this.g.DataSource = this.GetList();

            this.g.Options.MergeAllCell = true;

            this.g.SetFormatGrid();
            this.g.Redraw = true;
        }

        private void LoadData()
        {
            this.cboMaKH.LookupKey = typeof(LookupDoiTuong);
            this.cboCongTrinh.LookupKey = typeof(LookupDuAn);
            this.cboHopDong.LookupKey = typeof(LookupHopDong);
            // The view-type box takes its rows from the CongNoPhaiThuChoDA code list and starts on
            // the "0" entry.
            this.cboType.WithFetchTable(() => DanhMucs.GetCodeName_ListName("CongNoPhaiThuChoDA"));
            this.cboType.SelectedValue = "0";
        }

        private System.Data.DataTable GetList()
        {
            // Parameters go as flat name, SQL type and value triples, five in all, with both dates
            // sent as NVarChar.
            return Db.FetchTable("S10S_BC_CongNoPhaiThu_HopDong", new object[] {
                "@TuNgay", System.Data.SqlDbType.NVarChar, this.dtpTuNgay.SqlValue,
                "@DenNgay", System.Data.SqlDbType.NVarChar, this.dtpDenNgay.SqlValue,
                "@MaKH", System.Data.SqlDbType.NVarChar, this.cboMaKH.SelectedValue,
                "@MaHopDong", System.Data.SqlDbType.NVarChar, this.cboHopDong.SelectedValue,
                "@lang", System.Data.SqlDbType.NVarChar, this.lg
            });
        }

        private void PrintBC()
        {
            if (this.g.IsEmpty)
                return;

            frmReport.ShowReport(this, this.GetDtFind(), this.g.Table, this.Name);
        }

        private void g_DoubleClick(object sender, EventArgs e)
        {
            if (this.g.IsEmpty)
                return;

            string s_MaKH = CoreCols.GetString(Cols.MaKH, g);
            string s_MaHopDong = CoreCols.GetString(Cols.MaHopDong, g);

            // A row with no customer code opens nothing; an empty contract code is passed on as it
            // is.
            if (string.IsNullOrEmpty(s_MaKH))
                return;

            var f = new S10F_BC_CongNoPhaiThuChiTietDA(s_MaKH, s_MaHopDong, this.dtpTuNgay.Value, this.dtpDenNgay.Value);
            MainUI.Show(f, false);
        }

        private void cboHopDong_aaItemChanged(object sender, EventArgs e)
        {
            System.Data.DataRow dr = this.cboHopDong.SelectedRow;
            if (dr != null)
            {
                string s_MaKH = CoreCols.GetString(Cols.MaKH, dr);
                // A customer the user already chose is never replaced by the contract's customer.
                if (this.cboMaKH.IsEmpty)
                    this.cboMaKH.SelectedValue = s_MaKH;
            }
        }
    }
}
