/*
 * Shows the import and export ledger rows for one item lot in two tabs. The caller must set MaHH,
 * IdLot and the label properties before the form loads, because Load and both queries read them.
 * Load fills the labels, loads the export grid and selects its tab. Each tab switch re-queries
 * dbo.S10T_SoHangHoa for the selected tab, filtered by LoaiNX, lot and item. Double-clicking
 * either grid opens the row's document by LoaiCT and ID1.
 */
using System;
using WelteRex;
using PrineVo;

namespace EvteRo.Pos_BaoCao
{
    public partial class TruyVanNhapXuatLotDate : SydaraForm
    {
        public DateTime TuNgay { get; set; }
        public DateTime DenNgay { get; set; }
        public string HanDung { get; set; }
        public string MaHH { get; set; }
        public string TenHH { get; set; }
        public string IdLot { get; set; }
        public string SoLot { get; set; }
        public TruyVanNhapXuatLotDate()
        {
            InitializeComponent();
        }

        private void LoadPXK()
        {
            using (var db = new DbExecutor())
            {
                // Values are spliced into the SQL with single quotes doubled, so O'K becomes O''K.
                // A null IdLot yields null through ?., which concatenates as an empty string, so
                // it matches rows whose IdLot is NULL or empty.
                var sql = @"
                    SELECT  ID1 , ID2 as SoCT, NgayLap, MaKH, MaKho, MaHang, DVT, SLXuat AS SoLuong, GiaVon AS GiaVon, TienVon AS ThanhTien, SoLot, HanDung, IdLot, ID1Ref, ID2Ref, MaCNBP ,LoaiCT
                    FROM dbo.S10T_SoHangHoa
                    WHERE LoaiNX = 'Xuat' AND isnull(IdLot,'') = '" + IdLot?.Replace("'", "''") + @"' AND MaHang = '" + MaHH?.Replace("'", "''") + @"'
                    ";
                gPXK.Redraw = false;
                gPXK.DataSource = db.ExecQuery_ReturnTable(sql);
                gPXK.SetFormatGrid("S01F_BK_PhieuXuatKhoCT.g", 3);
                gPXK.Redraw = true;
            }
        }

        private void LoadPNK()
        {
            using (var db = new DbExecutor())
            {
                // Import quantity, price and amount are aliased to the same names as in the export
                // query, so both grids expose identical column names.
                var sql = @"
                    SELECT  ID1 , ID2 as SoCT, NgayLap, MaKH, MaKho, MaHang, DVT, SLNhap AS SoLuong, Gia AS GiaVon, TienNhap AS ThanhTien, SoLot, HanDung, IdLot, ID1Ref, ID2Ref, MaCNBP ,LoaiCT
                    FROM dbo.S10T_SoHangHoa
                    WHERE LoaiNX = 'Nhap' AND isnull(IdLot,'') = '" + IdLot?.Replace("'", "''") + @"' AND MaHang = '" + MaHH?.Replace("'", "''") + @"'
                    ";

                gPNK.Redraw = false;
                gPNK.DataSource = db.ExecQuery_ReturnTable(sql);
                gPNK.SetFormatGrid("S01F_BK_PhieuNhapKhoCT.g", 3);
                gPNK.Redraw = true;
            }
        }

        private void TruyVanChungTu_Load(object sender, EventArgs e)
        {
            try
            {
                lblMaHH.Text = "Mã HH: " + MaHH;
                lblTenHH.Text = "Tên HH: " + TenHH;
                lblIdLot.Text = IdLot;
                lblSoLot.Text = "Số lô: " + SoLot;
                lblHanDung.Text = "Hạn dùng: " + HanDung;

                LoadPXK();
                // The designer leaves tabPNK selected (index 1), so this switch changes the index
                // and raises SelectedIndexChanged.
                TCMain.SelectedTab = tabPXK;
            }
            catch (Exception ex)
            {
                // If LoadPXK threw after turning drawing off, this turns it back on so the grid
                // does not stay frozen.
                gPXK.Redraw = true;
                PrineVo.Views.Msg.CommonError(ex);
            }
        }

        private void TCMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each switch runs a fresh query; results are not cached between tabs.
            if (TCMain.SelectedTab == tabPXK)
            {
                LoadPXK();
            }
            else if (TCMain.SelectedTab == tabPNK)
            {
                LoadPNK();
            }
        }

        private void gPXK_DoubleClick(object sender, EventArgs e)
        {
            var strID1 = gPXK.ID1;
            var strLoaiCT = gPXK.GetValueString("LoaiCT");
            // LoaiCT and ID1 come from the current row; when ViewProvider.Instance is null, ?.
            // skips the call.
            PrineVo.Forms.ViewProvider.Instance?.ShowChungTu(strLoaiCT, strID1);
        }

        private void gPNK_DoubleClick(object sender, EventArgs e)
        {
            var strLoaiCT = gPNK.GetValueString("LoaiCT");
            var strID1 = gPNK.ID1;
            PrineVo.Forms.ViewProvider.Instance?.ShowChungTu(strLoaiCT, strID1);
        }
    }
}
