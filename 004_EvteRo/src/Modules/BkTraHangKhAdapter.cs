/*
 * Lists customer return documents at document level through the master store, with a
 * SyncPhieuTraKH sync adapter attached. The hidden Type fixes the store to customer returns. New,
 * edit and copy open the return form, and delete removes the selected returns.
 */
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using EvteRo.DataSync;
using EvteRo.Pos_BanHang;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Modules
{
    [MenuForm("lblS209_BKPhieuTraHang", "S04F_BK_PhieuTraHangKH")]
    public class BkTraHangKhAdapter : BangKeAdapter
    {
        public BkTraHangKhAdapter()
        {

        }
        /// <summary>
        /// Subtotals cover only TienHang and TongTien. LoaiCT is sent empty, so Type alone selects
        /// the document kind.
        /// </summary>
        public override ReportDef ReportDef => new ReportDef()
        .WithSyncAdapter(typeof(SyncPhieuTraKH))
        .WithStore("sp_GetList_Master")
        .WithSystemParam(true, true, true, true)
        .WithSubTotalCols(new[] { "TienHang", "TongTien" })
        .ComboMaKH("MaKH", "Khách hàng", "")
        .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
        .ComboKhoHang("MaKho", "Kho hàng", "")
        .ComboNhanVien("NVLP", "NV Lập phiếu", "")
        .ComboNhanVien("NVKD", "NV mua", "")
        .ComboChiNhanh("MaCN", "Chi nhánh", "")
        .ComboBoPhan("MaBP", "Bộ phận", "")
        .CheckboxHuy("Huy", "Xem các phiếu đã hủy")
        .AddHidden("Type", SqlDbType.Int, PosBKMasterType.TraHangKH)
        .AddHidden("LoaiCT", SqlDbType.NVarChar, "");
        protected override Form OnCopyForm(ActionArgs ctx) => PosForm.BanHang_TraHangKH(ctx.ID1, true);
        protected override Form OnEditForm(ActionArgs ctx) => PosForm.BanHang_TraHangKH(ctx.ID1, false);
        protected override Form OnNewForm(ActionArgs ctx) => PosForm.BanHang_TraHangKH("", false);
        /// <summary>
        /// Receives the ID1 and ID2 lists of all selected rows, so several returns go in one call.
        /// </summary>
        public override void OnDelete(ActionArgs ctx) => PosBanHangs.DeleteTraHangKH(ctx.g.ID1List, ctx.g.ID2List, null);

    }
}
