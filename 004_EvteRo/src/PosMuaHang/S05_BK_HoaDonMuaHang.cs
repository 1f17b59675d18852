/*
 * Builds the two list screens for HDMH purchase invoices, master and detail, and both open
 * `MuaHang_HDMua` with "HDMH". The master adapter adds three actions: open the order linked to an
 * invoice, run the total check, and build a stock-issue document from the selected invoices' item
 * rows.
 */
using System.Data;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Reports;
using Views = PrineVo.Views;

namespace EvteRo.PosMuaHang
{
    #region Debt

    [MenuForm("lblS305_BKHoaDonMua", "S03F_BK_HoaDonMuaHang_HDMH")]
    public class BkHoaDonMuaAdapter : BangKeAdapter
    {
        /// <summary>
        /// Unlike the order lists, the hidden LoaiCT is "HDMH" here, and Type is fixed to
        /// `PosBKMasterType.HoaDonMua`. ChiPhi is subtotalled in place of TienCoc.
        /// </summary>
        public override ReportDef ReportDef => new ReportDef().WithSyncAdapter(typeof(DataSync.SyncHoaDonMua)).WithStore("sp_GetList_Master").WithSystemParam().WithSubTotalCols("TienHang", "ChiPhi", "TongTien").ComboNCC().ComboNhomKH().ComboKhoHang().ComboNhanVien("NVLP", "NV Lập phiếu").ComboNhanVien("NVKD", "NV mua").ComboChiNhanh().ComboBoPhan().CheckboxHuy().AddHidden("Type", SqlDbType.Int, PosBKMasterType.HoaDonMua).AddHidden("LoaiCT", SqlDbType.NVarChar, "HDMH");

        protected override Form OnCopyForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_HDMua(ctx.ID1, true, "HDMH");
        }

        protected override Form OnEditForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_HDMua(ctx.ID1, false, "HDMH");
        }

        protected override Form OnNewForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_HDMua("", false, "HDMH");
        }

        public override void OnDelete(ActionArgs ctx)
        {
            Pos_MuaHang.PosMuaHangs.DeleteHoaDonMua(ctx.g.ID1List, ctx.g.ID2List);
        }

        public override void WithEvents()
        {
            Event("Truy vấn đơn hàng", TruyVanDonHang);
            Event("Kiểm tra tổng tiền chứng từ", (ctx) => Pos_BanHang.PosBanHangs.UpdateTongTien_Info(2, ""));
            Event("Tạo phiếu xuất kho", TaoPhieuXuatKho);
        }

        internal static void TruyVanDonHang(ActionArgs ctx)
        {
            // The order ID is looked up from the invoice's ID1 first, then that order's form opens
            // in edit mode (false).
            ctx.ShowForm(PosForm.MuaHang_DonHang(Pos_MuaHang.PosMuaHangs.GetIDDonHangOfHoaDon(ctx.ID1), false));
        }

        private static void TaoPhieuXuatKho(ActionArgs ctx)
        {
            // A null list becomes empty, and single quotes are doubled so the list stays inside
            // the SQL string literal. For example, "A;B" reaches S00F_XuLyCatChuoi with ';' as the
            // separator argument.
            var id1List = (ctx.g.ID1List ?? "").Replace("'", "''");
            // Columns are aliased to the names `Create_PXK` receives: DonGia becomes GiaVon,
            // TienHang is returned as both ThanhTien and TienHang, and TenHang2 is returned as
            // both TenHang2 and TenHang.
            var sqlHoaDon = "SELECT a.ID1,b.ID2,a.MaHang,a.TenHang2,a.MaBienThe,a.TenHang2 AS TenHang, a.SoLuong,a.SoLuongCW\r\n" +
                            ",a.DoDai,a.DoRong,a.DoDay,a.SoLuongM2,a.CongThuc,a.HSQDCW,a.MaKho,a.MaDVT,a.ID,a.MaDVTCW,b.MaHopDong,b.MaDA,a.DonGia AS GiaVon,a.TienHang as ThanhTien,a.TienHang\r\n" +
                            "FROM dbo.S03T_HoaDonMua_ITEM a WITH (NOLOCK) INNER JOIN dbo.S03T_HoaDonMua_INFO b(NOLOCK) ON a.ID1 = b.ID1\r\nWHERE a.ID1 IN (SELECT * FROM dbo.S00F_XuLyCatChuoi('" + id1List + "',';'))";

            var _DT = Db.QueryReturnTable(sqlHoaDon);

            // No matching item rows means nothing is created and only a message is shown.
            if (_DT.Rows.Count < 1)
            {
                Views.Msg.Info("Chưa chọn dữ liệu, vui lòng kiểm tra lại");
                return;
            }

            // The note passed along is "Tạo từ hóa đơn mua " followed by the selected ID2List.
            Pos_Kho.PosKhos.Create_PXK(_DT, VCTypes.HoaDonMua, "Tạo từ hóa đơn mua " + ctx.g.ID2List);
        }
    }


    [MenuForm("lblS305_BKCTHoaDonMua", "S03F_BK_HoaDonMuaHangCT_HDMH")]
    public class BkHoaDonMuaCtAdapter : BangKeAdapter
    {
        /// <summary>
        /// The detail store gets Type `PosBKDetailType.HoaDonMua` and the same HDMH document code.
        /// </summary>
        public override ReportDef ReportDef =>
             new ReportDef().WithStore("sp_GetList_Detail").WithSystemParam().WithSubTotalCols("TienHang", "ChiPhi", "TongTien").ComboNCC().ComboNhomKH().ComboMaHang().ComboNhomHang().ComboKhoHang().ComboNhanVien().ComboNhanVien("NVLP", "NV Lập phiếu").ComboLotDate().ComboMauSac().ComboSize().ComboChiNhanh().ComboBoPhan().CheckboxHuy()
            .AddHidden("Type", SqlDbType.Int, PosBKDetailType.HoaDonMua).AddHidden("LoaiCT", SqlDbType.NVarChar, "HDMH");

        protected override Form OnCopyForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_HDMua(ctx.ID1, true, "HDMH");
        }

        protected override Form OnEditForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_HDMua(ctx.ID1, false, "HDMH");
        }

        protected override Form OnNewForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_HDMua("", true, "HDMH");
        }

        public override void OnDelete(ActionArgs ctx)
        {
            Pos_MuaHang.PosMuaHangs.DeleteHoaDonMua(ctx.g.ID1List, ctx.g.ID2List);
        }

        public override void WithEvents()
        {
            // The only action here reuses the master adapter's order lookup.
            Event("Truy vấn đơn hàng", BkHoaDonMuaAdapter.TruyVanDonHang);
        }
    }

    #endregion

}
