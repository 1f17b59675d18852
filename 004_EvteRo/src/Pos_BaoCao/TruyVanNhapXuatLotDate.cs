/*
 * Shows stock issue and receipt rows from dbo.S10T_SoHangHoa for one item and lot. The caller sets
 * the public properties before the form loads. Load writes them into the header labels and fills
 * the issue grid. Each tab switch re-runs that tab's query, and double-clicking a row opens its
 * voucher.
 */
using System;
using System.Windows.Forms;
using WelteRex;
using PrineVo;
using PrineVo.Forms;

namespace EvteRo.Pos_BaoCao
{
    public partial class TruyVanNhapXuatLotDate : SydaraForm
    {
        /// <summary>
        /// MaHH and IdLot filter both queries; TenHH, SoLot and HanDung only fill the header
        /// labels.
        /// </summary>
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

        /// <summary>
        /// Doubles each single quote so the value fits inside a quoted SQL literal, e.g. a'b
        /// becomes a''b; null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        private void LoadPXK()
        {
            using (DbExecutor dbe = new DbExecutor())
            {
                // A null IdLot compares as empty, so an empty IdLot property matches those rows.
                // Issue columns are aliased to the same names as the receipt query's, so both
                // grids see SoLuong, GiaVon and ThanhTien.
                string query =
                    @"
                    SELECT  ID1 , ID2 as SoCT, NgayLap, MaKH, MaKho, MaHang, DVT, SLXuat AS SoLuong, GiaVon AS GiaVon, TienVon AS ThanhTien, SoLot, HanDung, IdLot, ID1Ref, ID2Ref, MaCNBP ,LoaiCT
                    FROM dbo.S10T_SoHangHoa
                    WHERE LoaiNX = 'Xuat' AND isnull(IdLot,'') = '" + SqlText(this.IdLot) + @"' AND MaHang = '" + SqlText(this.MaHH) + @"'
                    ";
                // Drawing is paused while the table is bound and formatted, then turned back on.
                gPXK.Redraw = false;
                gPXK.DataSource = dbe.ExecQuery_ReturnTable(query);
                gPXK.SetFormatGrid("S01F_BK_PhieuXuatKhoCT.g", 3);
                gPXK.Redraw = true;
            }
        }
        private void LoadPNK()
        {
            using (DbExecutor dbe = new DbExecutor())
            {
                string query =
                    @"
                    SELECT  ID1 , ID2 as SoCT, NgayLap, MaKH, MaKho, MaHang, DVT, SLNhap AS SoLuong, Gia AS GiaVon, TienNhap AS ThanhTien, SoLot, HanDung, IdLot, ID1Ref, ID2Ref, MaCNBP ,LoaiCT
                    FROM dbo.S10T_SoHangHoa
                    WHERE LoaiNX = 'Nhap' AND isnull(IdLot,'') = '" + SqlText(this.IdLot) + @"' AND MaHang = '" + SqlText(this.MaHH) + @"'
                    ";
                gPNK.Redraw = false;
                gPNK.DataSource = dbe.ExecQuery_ReturnTable(query);
                gPNK.SetFormatGrid("S01F_BK_PhieuNhapKhoCT.g", 3);
                gPNK.Redraw = true;
            }
        }
        private void TruyVanChungTu_Load(object sender, EventArgs e)
        {
            try
            {
                this.lblMaHH.Text = "Mã HH: " + this.MaHH;
                this.lblTenHH.Text = "Tên HH: " + this.TenHH;
                this.lblIdLot.Text = this.IdLot;
                this.lblSoLot.Text = "Số lô: " + this.SoLot;
                this.lblHanDung.Text = "Hạn dùng: " + this.HanDung;
                LoadPXK();
                TCMain.SelectedTab = tabPXK;
            }
            catch (Exception ex)
            {
                // A failure inside LoadPXK can leave Redraw off, so it is switched back on before
                // the error is shown.
                gPXK.Redraw = true;
                PrineVo.Views.Msg.CommonError(ex);
            }

        }

        /// <summary>
        /// Every switch queries the database again; nothing is cached between tabs.
        /// </summary>
        private void TCMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (TCMain.SelectedTab == tabPXK)
            {
                LoadPXK();
                return;
            }
            if (TCMain.SelectedTab == tabPNK)
            {
                LoadPNK();
                return;
            }
        }
        private void gPXK_DoubleClick(object sender, EventArgs e)
        {
            // ID1 and the current row's LoaiCT choose the voucher to open; nothing happens when
            // ViewProvider.Instance is null.
            string id1 = gPXK.ID1;
            string loaiCT = gPXK.GetValueString("LoaiCT", "");
            ViewProvider.Instance?.ShowChungTu(loaiCT, id1);
        }

        private void gPNK_DoubleClick(object sender, EventArgs e)
        {
            string loaiCT = gPNK.GetValueString("LoaiCT", "");
            string id1 = gPNK.ID1;
            ViewProvider.Instance?.ShowChungTu(loaiCT, id1);
        }
    }
}
