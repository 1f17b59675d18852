/*
 * Registers the repair invoice list screen through the MenuForm attribute, built on BangKeAdapter.
 * ReportDef loads rows from sp_GetList_Master, filtered by the hidden Type HoaDonBanSi and LoaiCT
 * "HDSC", with subtotals on six amount columns. New, edit and copy all open
 * PosForm.BanHang_HDSuaChua, with the selected ID1 for edit and copy. Delete passes every selected
 * ID1 and ID2 to PosBanHangs.DeleteHDSi.
 */
using TalriRo;
using TalriRo.Dynamics;
using PrineVo;
using EvteRo.Pos_BanHang;
using System.Windows.Forms;

namespace EvteRo.Modules
{

    [MenuForm("S04F_BK_HoaDonSuaChua", "S04F_BK_HoaDonSuaChua")]
    public class BkHoaDonSuaChuaAdapter : BangKeAdapter
    {
        public BkHoaDonSuaChuaAdapter() : base()
        {
        }

        /// <summary>
        /// A new ReportDef is built on every read of this property.
        /// </summary>
        public override PrineVo.Reports.ReportDef ReportDef => new PrineVo.Reports.ReportDef()
            .WithStore("sp_GetList_Master")
            .WithSystemParam(true, true, true, true)
            .WithSubTotalCols(new string[] { "SoLuong", "TienHang", "TienThue", "TienCK", "TongTien", "ThanhTien" })
            .AddLookup("TrangThaiCT", "Tình trạng", "TrangThaiCTLookup")
            .ComboMaKH("MaKH", "Khách hàng")
            .ComboNhomKH("NhomKH", "Nhóm khách hàng")
            .ComboKhoHang("MaKho", "Kho hàng")
            .ComboNhanVien("NVLP", "NV Lập phiếu")
            .ComboNhanVien("NVKD", "NV mua")
            .ComboChiNhanh("MaCN", "Chi nhánh")
            .ComboBoPhan("MaBP", "Bộ phận")
            .CheckboxHuy("Huy", "Xem các phiếu đã hủy")
            .AddHidden("Type", System.Data.SqlDbType.Int, PosBKMasterType.HoaDonBanSi)
            .AddHidden("LoaiCT", System.Data.SqlDbType.NVarChar, "HDSC");

        // Event Handle
        protected override Form OnCopyForm(ActionArgs ctx)
        {

            // isCopy: true opens the selected invoice as the source for a new one.
            return PosForm.BanHang_HDSuaChua(ctx.g.ID1, isCopy: true);
        }

        protected override Form OnEditForm(ActionArgs ctx)
        {
            return PosForm.BanHang_HDSuaChua(ctx.g.ID1);
        }

        protected override Form OnNewForm(ActionArgs ctx)
        {
            return PosForm.BanHang_HDSuaChua();
        }

        public override void OnDelete(ActionArgs ctx)
        {
            PosBanHangs.DeleteHDSi(ctx.g.ID1List, ctx.g.ID2List);
        }
    }
}
