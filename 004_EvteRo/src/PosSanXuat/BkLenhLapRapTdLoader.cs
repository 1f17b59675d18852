/*
 * Defines a list screen for LRTD documents backed by S06S_GetList_LenhLapRapTD. It subtotals
 * SoLuong and lets the user pick LoaiCT from SysList.GetLapRapTD_LoaiCT, plus product, department,
 * cancelled rows and a Type combo that offers only code 0. New, edit and copy open
 * S06F_LenhLapRapTD, and WithEvents adds approval setup plus approval actions when approval is
 * enabled.
 */
using PrineVo;
using System;
using EvteRo.BanHang;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_BanHang;
using PrineVo.Reports;
using PrineVo.Core.DataFuncs;
using EvteRo.DanhMuc;
using static PrineVo.Views;
using TalriRo;

namespace EvteRo.PosSanXuat
{
    [MenuForm("S06BK_LenhLapRapTD", "S06BK_LenhLapRapTD")]
    public class BkLenhLapRapTdLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S06S_GetList_LenhLapRapTD")
                    .WithSystemParam(true, true, true, true)
                    .WithSubTotalCols("SoLuong")
                    .AddCombo("LoaiCT","Chọn loại xem",()=> SysList.GetLapRapTD_LoaiCT())
                    .ComboMaTP()
                    .ComboBoPhan()
                    .CheckboxHuy()
                    .AddComboInt("Type", "Chọn loại xem", () => DbFuncs.DtCodeName("0", "Mặc định"));
        }

        /// <summary>
        /// Edit and copy both reload the selected ID1, and the flag is true only for copy. New
        /// opens an empty document.
        /// </summary>
        protected override System.Windows.Forms.Form OnCopyForm(ActionArgs ctx) => new S06F_LenhLapRapTD(ctx.ID1, true);
        protected override System.Windows.Forms.Form OnEditForm(ActionArgs ctx) => new S06F_LenhLapRapTD(ctx.ID1, false);
        protected override System.Windows.Forms.Form OnNewForm(ActionArgs ctx) => new S06F_LenhLapRapTD("");

        /// <summary>
        /// Deletes through DeleteLPTD, using both the ID1 and ID2 key lists.
        /// </summary>
        public override void OnDelete(ActionArgs ctx) => Pos_BanHang.PosBanHangs.DeleteLPTD(ctx.ID1List, ctx.ID2List, null);
        public override void WithEvents()
        {
            Event("Khai báo duyệt", KhaiBaoDuyet);
            var code = ModCounter.LRTD.Code;
            // The four approval actions appear only if DuyetCT allows approval for the LRTD code.
            // Release receives "3" or "1" and Approval receives "97" or "99". After Approver
            // finishes, the callback clicks F6 to refresh the list.
            if (ThamSoHeThong.DuyetCT(code))
            {
                Event("Đề nghị duyệt ", ctx => {
                    Approver.Release(ctx.ID1, code, "3", () => ctx.btnF6_Click());
                });

                Event("Xét duyệt ", ctx => {
                    Approver.Approval(ctx.ID1, code, "97", () => ctx.btnF6_Click());
                });

                Event("Hủy đề nghị duyệt ", ctx => {
                    Approver.Release(ctx.ID1, code, "1", () => ctx.btnF6_Click());
                });

                Event("Hủy xét duyệt ", ctx => {
                    Approver.Approval(ctx.ID1, code, "99", () => ctx.btnF6_Click());
                });
            }
        }

        private void KhaiBaoDuyet(ActionArgs ctx)
        {
            var LoaiCT = ModCounter.LRTD.Code;
            // Fetches the current setup row for LRTD, defaulting the info table to
            // S06T_QuyTrinhSX_INFO keyed by ID1. CapDuyet defaults to 1 and NgayHT to the current
            // time as yyyy-MM-dd HH:mm:ss.
            var item = EvteRo.DanhMuc.DmKhaiBaoDuyetLoader.GetDefaultItem(@"select * from S00T_KhaiBaoDuyet where  LoaiCT = '" + LoaiCT + "'")
                .WithDfValue(
                "LoaiCT", LoaiCT,
                "tblInfo", "S06T_QuyTrinhSX_INFO",
                "fKey", "ID1",
                "CapDuyet", "1",
                "NgayHT", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                );
            ctx.ShowDMSingle(item);
        }

    }
}
