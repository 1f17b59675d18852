/*
 * Lists stock-ledger movements of one lot of one item from dbo.S10T_SoHangHoa, with issues and
 * receipts on separate tabs. The caller sets the public properties before the form loads. Load
 * writes them into the labels and loads the issue grid, and each tab change reloads the grid of
 * the selected tab. Double-clicking a row opens its document through ViewProvider.
 */
using WelteRex;
using PrineVo.Forms;
using System;
using System.Windows.Forms;

namespace EvteRo.Pos_BaoCao
{
    public partial class TruyVanNhapXuatLotDate : PrineVo.SydaraForm
    {
        public DateTime TuNgay { get; set; }
        public DateTime DenNgay { get; set; }
        /// <summary>
        /// MaHH and IdLot select the rows; SoLot, HanDung and TenHH are only displayed.
        /// </summary>
        public String HanDung { get; set; }
        public String MaHH { get; set; }
        public String TenHH { get; set; }
        public String IdLot { get; set; }
        public String SoLot { get; set; }
        public TruyVanNhapXuatLotDate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null becomes an empty string and each apostrophe is doubled so the value stays inside
        /// its quoted literal, e.g. "a'b" becomes "a''b".
        /// </summary>
        private static string SqlText(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        private void LoadPXK()
        {
            using (var db = new DbExecutor())
            {
                // Issue rows take quantity from SLXuat and amounts from GiaVon/TienVon; with an
                // empty IdLot the filter matches rows whose IdLot is null or empty.
                var sql = @"
                    SELECT  ID1 , ID2 as SoCT, NgayLap, MaKH, MaKho, MaHang, DVT, SLXuat AS SoLuong, GiaVon AS GiaVon, TienVon AS ThanhTien, SoLot, HanDung, IdLot, ID1Ref, ID2Ref, MaCNBP ,LoaiCT
                    FROM dbo.S10T_SoHangHoa
                    WHERE LoaiNX = 'Xuat' AND isnull(IdLot,'') = '" + SqlText(IdLot) + "' AND MaHang = '" + SqlText(MaHH) + @"'
                    ";
                gPXK.Redraw = false;
                gPXK.DataSource = db.ExecQuery_ReturnTable(sql);
                gPXK.SetFormatGrid("S01F_BK_PhieuXuatKhoCT.g");
                gPXK.Redraw = true;
            }
        }

        private void LoadPNK()
        {
            using (var db = new DbExecutor())
            {
                // Receipt rows map SLNhap, Gia and TienNhap to the same SoLuong, GiaVon and
                // ThanhTien aliases that LoadPXK uses.
                var sql = @"
                    SELECT  ID1 , ID2 as SoCT, NgayLap, MaKH, MaKho, MaHang, DVT, SLNhap AS SoLuong, Gia AS GiaVon, TienNhap AS ThanhTien, SoLot, HanDung, IdLot, ID1Ref, ID2Ref, MaCNBP ,LoaiCT
                    FROM dbo.S10T_SoHangHoa
                    WHERE LoaiNX = 'Nhap' AND isnull(IdLot,'') = '" + SqlText(IdLot) + @"' AND MaHang = '" + SqlText(MaHH) + @"'
                    ";
                gPNK.Redraw = false;
                gPNK.DataSource = db.ExecQuery_ReturnTable(sql);
                gPNK.SetFormatGrid("S01F_BK_PhieuNhapKhoCT.g");
                gPNK.Redraw = true;
            }
        }
        /// <summary>
        /// Any exception here is logged and shown to the user, and the form stays open with
        /// whatever labels and grids were already filled.
        /// </summary>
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
                TCMain.SelectedTab = tabPXK;
            }
            catch (Exception ex)
            {
                // If LoadPXK threw after turning Redraw off, this turns painting back on before
                // the error is shown.
                gPXK.Redraw = true;
                PrineVo.Views.Msg.CommonError(ex);
            }
        }

        private void TCMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each switch queries again, so a tab shows the ledger rows as they are at that
            // moment.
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
            // LoaiCT falls back to an empty string and the row's ID1 is the document number; with
            // no ViewProvider instance nothing opens.
            String mLoaiCT = gPXK.GetValueString("LoaiCT", "");
            String mSoCT = gPXK.ID1;
            var provider = ViewProvider.Instance;
            provider?.ShowChungTu(mLoaiCT, mSoCT);
        }

        private void gPNK_DoubleClick(object sender, EventArgs e)
        {
            var origin = gPNK.GetValueString("LoaiCT", "");
            var sct = gPNK.ID1;
            var provider = ViewProvider.Instance;
            provider?.ShowChungTu(origin, sct);
        }
    }
}
