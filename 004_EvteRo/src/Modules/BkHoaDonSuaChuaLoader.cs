/*
 * Lists repair invoices (LoaiCT "HDSC") through the shared master procedure, with customer,
 * warehouse, staff, branch and department filters. It opens S04F_HoaDonSuaChua for new, edit or
 * copy, and sends deletes to the wholesale invoice routine.
 */
using PrineVo;
using PrineVo.Reports;
using EvteRo.BanHang;
using EvteRo.Pos_BanHang;
using System;
using System.Dynamic;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Modules
{
    [MenuForm("S04F_BK_HoaDonSuaChua", "S04F_BK_HoaDonSuaChua")]
    public class BkHoaDonSuaChuaLoader : BangKeLoader
    {

        protected override void ReportDef(ReportDef report)
        {
            // The hidden LoaiCT and the preview type both use "HDSC" to narrow the master
            // procedure. Type sends the HoaDonBanSi enum value, and the listed money and quantity
            // columns get subtotals.
            report.WithStoreMaster("sp_GetList_Master").WithPreviewLoaiCT("HDSC").WithSystemParam(true, true, true, true).WithSubTotalCols(new[] { "SoLuong","TienHang" ,"TienThue" ,"TienCK" ,"TongTien","ThanhTien"})
                     .AddLookupKey("TrangThaiCT", "Tình trạng", typeof(EvteRo.Lookup.Handlers.LookupTrangThaiCT))
                     .ComboMaKH("MaKH", "Khách hàng")
                     .ComboNhomKH("NhomKH", "Nhóm khách hàng")
                     .ComboKhoHang("MaKho", "Kho hàng")
                     .ComboNhanVien("NVLP", "NV Lập phiếu")
                     .ComboNhanVien("NVKD", "NV mua")
                      .ComboChiNhanh("MaCN", "Chi nhánh")
                      .ComboBoPhan("MaBP", "Bộ phận")
                      .CheckboxHuy("Huy", "Xem các phiếu đã hủy")
                     .AddHidden("Type", System.Data.SqlDbType.Int, (int)PosBKMasterType.HoaDonBanSi)
                     .AddHidden("LoaiCT", System.Data.SqlDbType.NVarChar, "HDSC");
        }
        protected override Form OnCopyForm(ActionArgs ctx)
        {
            // The second argument is true only for copy, while edit passes false with the same
            // ID1. New passes an empty key.
            return new S04F_HoaDonSuaChua(ctx.ID1,true);
        }
        protected override Form OnEditForm(ActionArgs ctx)
        {
            return new S04F_HoaDonSuaChua(ctx.ID1, false);
        }
        protected override Form OnNewForm(ActionArgs ctx)
        {
            return new S04F_HoaDonSuaChua("", false);
        }
        public override void OnDelete(ActionArgs ctx)
        {
            // The full ID1 and ID2 lists are passed, so one action can delete several selected
            // rows.
            PosBanHangs.DeleteHDSi(ctx.ID1List, ctx.ID2List, null);
        }
    }
}
