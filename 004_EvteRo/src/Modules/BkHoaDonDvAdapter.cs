/*
 * Lists service invoices at document level through the shared master store. Hidden Type and LoaiCT
 * parameters narrow the store to this kind of document, and a status lookup filters by
 * TrangThaiCT. Form actions open the service invoice form, and deletion reuses the wholesale
 * invoice delete.
 */
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using EvteRo.Pos_BanHang;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Modules
{
    [MenuForm("S04F_BK_HoaDonDichVu", "S04F_BK_HoaDonDichVu")]
    public class BkHoaDonDvAdapter : BangKeAdapter
    {
        public BkHoaDonDvAdapter()
        {

        }
        /// <summary>
        /// Type is fixed to the wholesale-invoice master type, with LoaiCT "HDDV" as the
        /// distinguishing value. Users cannot change either value.
        /// </summary>
        public override ReportDef ReportDef => new ReportDef().WithStore("sp_GetList_Master")
        .WithSystemParam(true, true, true, true)
        .WithSubTotalCols(new[] { "SoLuong", "TienHang", "TienThue", "TienCK", "TongTien", "ThanhTien" })
        .AddLookup("TrangThaiCT", "Tình trạng", "TrangThaiCTLookup", null, SqlDbType.NVarChar)
        .ComboMaKH("MaKH", "Khách hàng", "")
        .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
        .ComboKhoHang("MaKho", "Kho hàng", "")
        .ComboNhanVien("NVLP", "NV Lập phiếu", "")
        .ComboNhanVien("NVKD", "NV mua", "")
        .ComboChiNhanh("MaCN", "Chi nhánh", "")
        .ComboBoPhan("MaBP", "Bộ phận", "")
        .CheckboxHuy("Huy", "Xem các phiếu đã hủy")
        .AddHidden("Type", SqlDbType.Int, PosBKMasterType.HoaDonBanSi)
        .AddHidden("LoaiCT", SqlDbType.NVarChar, "HDDV");
        protected override Form OnCopyForm(ActionArgs ctx) => PosForm.BanHang_HDDichVu(ctx.ID1, true);
        protected override Form OnEditForm(ActionArgs ctx) => PosForm.BanHang_HDDichVu(ctx.ID1, false);
        protected override Form OnNewForm(ActionArgs ctx) => PosForm.BanHang_HDDichVu("", false);
        /// <summary>
        /// Receives the ID1 and ID2 lists of all selected rows.
        /// </summary>
        public override void OnDelete(ActionArgs ctx) => PosBanHangs.DeleteHDSi(ctx.g.ID1List, ctx.g.ID2List, null);

    }
}
