/*
 * Runs a stock-by-lot report. Load configures the grid's subtotal columns and the three filter
 * lookups, and the refresh handler fills grid g from the stored procedure S10S_BCTK_Theolotdate.
 * Two buttons each run a maintenance procedure for the chosen end date and then refresh the grid.
 * Export writes the grid to an xlsx file, and a double-click opens movement details for the
 * selected row's lot.
 */
using WelteRex;
using System;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ValvaTix;
using PrineVo;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;



namespace EvteRo.Pos_BaoCao
{
    public partial class S10F_BC_TonKho_lotDate : SydaraFormBaoCao
    {
        public S10F_BC_TonKho_lotDate()
        {
            InitializeComponent();
        }
        private void S10F_BC_TonKho_Load(object sender, EventArgs e)
        {
            g.WithSubTotalCols("SLDK", "TienDK");

            // LoadData only binds the filter lookups, so the grid stays empty until the refresh
            // handler runs.
            LoadData();
            this.BtnMoRongVisible = PosThietLap.QuanLyBanLe;
        }

        protected override void OnBtnF8Click()
        {
            if (g.IsEmpty) return;

            var x = new XlsxExporter("S10F_BC_TonKho_lotDate.xlsx");
            if (x == null) { btnXuatDataGrid_Click(null, null); return; }
            x.Export(new ExportRequest()
            {
                dTuNgay = dtpTuNgay.Value,
                dDenNgay = dtpDenNgay.Value,
                HasNgayThangNam = true,
            });
            // DataTable.Copy duplicates schema and rows, so the exporter receives a detached table
            // rather than the grid's bound one.
            DataTable tbl = g.Table.Copy();
            x.ExportItems(tbl);
            x.Save(XlsxPageSize.A4, true);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            // F9 does the same as the F8 button.
            btnF8_Click(null, null);
        }
        protected override void btnF6_Click(object sender, EventArgs e)
        {
            // Redraw is off while the data source is rebound and formatted, so the grid repaints
            // once at the end.
            g.Redraw = false;
            g.DataSource = GetList();
            g.SetFormatGrid();
            g.Redraw = true;
        }
        private void LoadData()
        {
            cboMaKho.LookupKey = typeof(LookupKho);
            cboMaKho.aaInsertRowNull = true;
            cboMaHang.LookupKey = typeof(LookupHangHoa);
            cboLotDate.LookupKey = typeof(LotDateLookup);
        }
        private DataTable GetList()
        {
            // Only the end date is sent; the start date affects just the export header and the
            // detail window.
            return Db.FetchTable("S10S_BCTK_Theolotdate",
                "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue,
                "@MaKho", SqlDbType.NVarChar, cboMaKho.SelectedValue,
                "@MaHang", SqlDbType.NVarChar, cboMaHang.SelectedValue,
                "@IDLot", SqlDbType.NVarChar, cboLotDate.SelectedValue,
                "@lang", SqlDbType.NVarChar, lg);
        }
        protected override void btnMoRong_Click(object sender, EventArgs e)
        {
            // The recalculation covers the end date only, and the grid is reloaded so its results
            // show.
            Db.ExecTranError(db => db.ExecProc_NonQuery("S10S_TinhLotDate_HDL", "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue, "@lang", SqlDbType.NVarChar, lg), ex => LogError(ex));
            btnF6_Click(sender, e);
            Msg.Info("Đã xử lý thành công! vui lòng kiểm tra lại");
        }

        private void btnViewDetail_Click(object sender, EventArgs e)
        {
            if (g.IsEmpty) return;

            var f = new TruyVanNhapXuatLotDate();

            // Each value comes from the grid's current row, so the window shows the lot under the
            // cursor.
            f.MaHH = g.GetValueString("MaHang");
            f.TenHH = g.GetValueString("TenHang");
            f.SoLot = g.GetValueString("SoLot");
            f.IdLot = g.GetValueString("IdLot");
            f.HanDung = g.GetValueString("NgayHetHan");
            f.TuNgay = dtpTuNgay.aaValue;
            f.DenNgay = dtpDenNgay.aaValue;
            f.Owner = this;
            // Show opens the window modeless, with this form as owner.
            f.Show();
        }

        private void g_DoubleClick(object sender, EventArgs e)
        {
            btnViewDetail_Click(sender, e);
        }

        private void btnCheckGiaXuat_Click(object sender, EventArgs e)
        {
            // This follows the same pattern as the recalculation button, running S10S_KTGiaXuatLot
            // for the end date.
            Db.ExecTranError(db => db.ExecProc_NonQuery("S10S_KTGiaXuatLot", "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue, "@lang", SqlDbType.NVarChar, lg), ex => LogError(ex));
            btnF6_Click(sender, e);
            Msg.Info("Đã xử lý thành công! vui lòng kiểm tra lại");
        }
    }
}
