/*
 * A stock-by-lot report form. On load it registers subtotal columns and sets up the warehouse,
 * item and lot lookups, with the default warehouse preselected. F6 fills the grid from GetList,
 * and F8 and F9 pass the same GetList result to an xlsx template, which is then saved or printed.
 * The view-detail button and a grid double-click open the lot import/export query for the current
 * grid row, and they take the form's date range with them.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using PrineVo;
using TalriRo;
using static PrineVo.Views;
using MetroFramework.Controls;

namespace EvteRo.Pos_BaoCao
{
    public partial class S10F_BC_TonKho_HD : SydaraFormBaoCao
    {
        public S10F_BC_TonKho_HD()
        {
            InitializeComponent();
        }
        private void S10F_BC_TonKho_Load(object sender, EventArgs e)
        {
            // The subtotal columns are registered before any data is bound, so they apply when F6
            // first sets the DataSource.
            g.WithSubTotalCols(new string[] { "SLDK", "TienDK", "SoLuongCW", "TongThanhTien", "ChiPhiVC", "ChiPhi" });
            LoadData();
            BtnMoRongVisible = PosThietLap.QuanLyBanLe;
        }
        protected override void btnF8_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// F8 exports without printing. The btnF8_Click override is empty, so OnBtnF8Click is the
        /// path that reaches DoExport.
        /// </summary>
        protected override void OnBtnF8Click()
        {
            DoExport();
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            DoExport(true);
        }
        void DoExport(bool print = false)
        {
            var xlsx = new ValvaTix.XlsxExporter("S10F_BC_TonKho_HD.xlsx");
            if (xlsx == null) { btnXuatDataGrid_Click(null, null); return; }
            xlsx.Export(new ValvaTix.ExportRequest
            {
                dTuNgay = dtpTuNgay.Value,
                dDenNgay = dtpDenNgay.Value,
                HasNgayThangNam = true
            });

            // GetList runs the procedure again instead of reading the grid, so the export follows
            // the current filters even if F6 was never pressed.
            DataTable dt = GetList();
            xlsx.ExportItems(dt, true);
            if (print) xlsx.Print();
            else xlsx.Save();
        }

        protected override void btnF6_Click(object sender, EventArgs e)
        {
            // Redraw is off while the grid is rebound and formatted, so it repaints only once at
            // the end.
            g.Redraw = false;
            g.DataSource = GetList();
            g.SetFormatGrid("");
            g.Redraw = true;
        }
        void LoadData()
        {
            cboMaKho.LookupKey = typeof(EvteRo.Lookup.Handlers.KhoLookup);
            cboMaKho.SelectedValue = PosThietLap.GC_KHONL;

            cboMaHang.LookupKey = typeof(EvteRo.Lookup.Handlers.HangHoaLookup);

            cboLotDate.LookupKey = typeof(EvteRo.Lookup.Handlers.LotDateLookup);
        }
        DataTable GetList()
        {
            // Only the end date goes to the procedure; the start date is used only by the export
            // header and the detail form.
            return Db.ProcReturnTable("S10S_BaoCaoTonKho_HD",
              "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue,
              "@MaKho", SqlDbType.NVarChar, cboMaKho.SelectedValue,
              "@MaHang", SqlDbType.NVarChar, cboMaHang.SelectedValue,
              "@IDLot", SqlDbType.NVarChar, cboLotDate.SelectedValue,
              "@lang", SqlDbType.NVarChar, lg
            );
        }
        #region PhuThu
        protected override void btnMoRong_Click(object sender, EventArgs e)
        {
        }
        #endregion
        private void btnViewDetail_Click(object sender, EventArgs e)
        {
            TruyVanNhapXuatLotDate f = new TruyVanNhapXuatLotDate();
            f.MaHH = CoreCols.GetString("MaHang", g);
            f.TenHH = CoreCols.GetString("TenHang", g);
            f.SoLot = CoreCols.GetString("SoLot", g);
            f.IdLot = CoreCols.GetString("IdLot", g);
            f.HanDung = CoreCols.GetString("NgayHetHan", g);
            f.TuNgay = dtpTuNgay.aaValue;
            f.DenNgay = dtpDenNgay.aaValue;
            f.Owner = this;
            f.Show();
        }

        private void g_DoubleClick(object sender, EventArgs e)
        {
            // A double-click opens the same detail form as the button, for the grid's current row.
            btnViewDetail_Click(sender, e);
        }
    }
}
