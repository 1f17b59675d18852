/*
 * Defines the list opened from menu S04F_BK_HoaDonSuaChua. Its report reads master rows through
 * sp_GetList_Master, with filters for customer, group, warehouse, staff, branch, department,
 * status and a cancelled checkbox, and subtotals over six amount columns. New, edit and copy all
 * open S04F_HoaDonSuaChua, and delete passes the grid's selected keys to PosBanHangs.DeleteHDSi.
 */
using TalriRo;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using System;
using System.Windows.Forms;
using EvteRo.BanHang;

namespace EvteRo.Modules
{
    [MenuForm("S04F_BK_HoaDonSuaChua", "S04F_BK_HoaDonSuaChua")]
    public class BkHoaDonSuaChuaLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // The hidden parameters Type and LoaiCT ("HDSC") go to the procedure without appearing
            // as filters.
            report.WithStoreMaster("sp_GetList_Master")
                .WithSystemParam(true, true, true, true)
                .WithSubTotalCols(new string[] { "SoLuong", "TienHang", "TienThue", "TienCK", "TongTien", "ThanhTien" })
                .AddLookupKey("TrangThaiCT", "Tình trạng", typeof(Lookup.Handlers.LookupTrangThaiCT))
                .ComboMaKH("MaKH", "Khách hàng")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng")
                .ComboKhoHang("MaKho", "Kho hàng")
                .ComboNhanVien("NVLP", "NV Lập phiếu")
                .ComboNhanVien("NVKD", "NV mua")
                .ComboChiNhanh("MaCN", "Chi nhánh")
                .ComboBoPhan("MaBP", "Bộ phận")
                .CheckboxHuy()
                .AddHidden("Type", System.Data.SqlDbType.Int, PosBKMasterType.HoaDonBanSi)
                .AddHidden("LoaiCT", System.Data.SqlDbType.NVarChar, "HDSC");
        }

        /// <summary>
        /// Copy passes the source ID1 with true, edit passes ID1 alone, and new passes nothing.
        /// </summary>
        protected override Form OnCopyForm(ActionArgs ctx) => new S04F_HoaDonSuaChua(ctx.g.ID1, true);

        protected override Form OnEditForm(ActionArgs ctx) => new S04F_HoaDonSuaChua(ctx.g.ID1);

        protected override Form OnNewForm(ActionArgs ctx) => new S04F_HoaDonSuaChua();
        public override void OnDelete(ActionArgs ctx)
        {
            Pos_BanHang.PosBanHangs.DeleteHDSi(ctx.g.ID1List, ctx.g.ID2List);
        }
    }
}
