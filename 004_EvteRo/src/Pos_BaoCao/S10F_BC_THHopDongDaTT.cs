/*
 * Shows a contract summary report, registered as a menu form, with subtotals on four value
 * columns. On load it binds the customer, project and contract boxes to their lookups. F6 fills
 * the grid from S10F_BC_THHopDongDaTT using the date range, customer and contract filters. F9 runs
 * the same query again and reports on that fresh table. Double-clicking a row opens the
 * receivables detail form for that row's customer and contract. Choosing a contract fills in the
 * customer only when the customer box is empty.
 */
using TalriRo;
using PrineVo;
using EvteRo.Lookup.Handlers;
using System;

namespace EvteRo.Pos_BaoCao
{
    [MenuForm("lbl3_S10F_BC_THHopDongDaTT")]
    public partial class S10F_BC_THHopDongDaTT : SydaraFormBaoCao
    {
        public S10F_BC_THHopDongDaTT()
        {
            this.InitializeComponent();
            this.tlslbl4.Visible = true;
        }

        private void S10F_BC_THHopDongDaTT_Load(object sender, EventArgs e)
        {
            this.LoadData();
            // Subtotals are set after the lookups are bound, but still before F6 binds any data.
            this.g.WithSubTotalCols("GiaTriHD", "GiaTriQT", "GiaTriDaTT", "GiaTriCL");
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            this.PrintBC();
        }

        protected override void btnF6_Click(object sender, EventArgs e)
        {
            this.DoDLVaoLuoi();
        }

        private void LoadData()
        {
            this.cboMaKH.LookupKey = typeof(LookupDoiTuong);
            this.cboCongTrinh.LookupKey = typeof(LookupDuAn);
            this.cboHopDong.LookupKey = typeof(LookupHopDong);
        }

        private System.Data.DataTable GetList()
        {
            return Db.FetchTable("S10F_BC_THHopDongDaTT", new object[] {
            "@TuNgay", System.Data.SqlDbType.NVarChar, this.dtpTuNgay.SqlValue,
            "@DenNgay", System.Data.SqlDbType.NVarChar, this.dtpDenNgay.SqlValue,
            "@MaKH", System.Data.SqlDbType.NVarChar, this.cboMaKH.SelectedValue,
            "@MaHopDong", System.Data.SqlDbType.NVarChar, this.cboHopDong.SelectedValue,
            "@lang", System.Data.SqlDbType.NVarChar, this.lg
            });
        }

        private void DoDLVaoLuoi()
        {
            this.g.Redraw = false;
            // Each F6 replaces the whole data source, so earlier rows are not kept.
            this.g.DataSource = this.GetList();
            this.g.Options.MergeAllCell = true;
            this.g.SetFormatGrid("", 0);
            this.g.Redraw = true;
        }

        private void PrintBC()
        {
            // Printing queries again instead of reusing the grid, so it works before F6 and
            // follows the current filters.
            System.Data.DataTable dt = this.GetList();
            this.ShowReport(dt);
        }

        private void g_DoubleClick(object sender, EventArgs e)
        {
            string s_MaKH = CoreCols.GetString(Cols.MaKH, this.g);
            // A row without a customer code opens nothing, and this also guards rows with no data.
            if (string.IsNullOrEmpty(s_MaKH))
                return;

            string s_MaHopDong = CoreCols.GetString(Cols.MaHopDong, this.g);

            var f = new S10F_BC_CongNoPhaiThuChiTietDA(s_MaKH, s_MaHopDong, this.dtpTuNgay.Value, this.dtpDenNgay.Value);
            MainUI.Show(f, false);
        }

        private void cboHopDong_aaItemChanged(object sender, EventArgs e)
        {
            System.Data.DataRow dr = this.cboHopDong.SelectedRow;
            if (dr != null)
            {
                string s_MaKH = CoreCols.GetString(Cols.MaKH, dr);
                // The contract's customer is copied only into an empty customer box, so a chosen
                // customer stays.
                if (this.cboMaKH.IsEmpty)
                    this.cboMaKH.SelectedValue = s_MaKH;
            }
        }
    }
}
