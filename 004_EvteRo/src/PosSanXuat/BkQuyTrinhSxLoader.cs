/*
 * Defines a list screen for QTSX documents backed by S06S_GetList_QuyTrinhSX. The user picks
 * LoaiCT from SysList.GetQTSX_Loai, plus product, department, cancelled rows and a Type combo that
 * offers only code 0. New, edit and copy open S06F_QuyTrinhSX, and WithEvents adds approval setup
 * and, when enabled, four approval actions.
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
    [MenuForm("S06BK_QuyTrinhSX", "S06BK_QuyTrinhSX")]
    public class BkQuyTrinhSxLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S06S_GetList_QuyTrinhSX")
                    .WithSystemParam(true, true, true, true)
                    .AddCombo("LoaiCT","Chọn loại xem",()=> SysList.GetQTSX_Loai())
                    .ComboMaTP()
                    .ComboBoPhan()
                    .CheckboxHuy()
                    .AddComboInt("Type", "Chọn loại xem", () => DbFuncs.DtCodeName("0", "Mặc định"));
        }
        /// <summary>
        /// The second argument is true only for copy, false for edit. New passes an empty ID.
        /// </summary>
        protected override System.Windows.Forms.Form OnCopyForm(ActionArgs ctx) => new S06F_QuyTrinhSX(ctx.ID1, true);
        protected override System.Windows.Forms.Form OnEditForm(ActionArgs ctx) => new S06F_QuyTrinhSX(ctx.ID1, false);
        protected override System.Windows.Forms.Form OnNewForm(ActionArgs ctx) => new S06F_QuyTrinhSX("");
        /// <summary>
        /// Deletes through DeleteQTSX, using the selected ID1 and ID2 lists.
        /// </summary>
        public override void OnDelete(ActionArgs ctx) => Pos_BanHang.PosBanHangs.DeleteQTSX(ctx.ID1List, ctx.ID2List, null);

        public override void WithEvents()
        {
            var code = ModCounter.QTSX.Code;
            Event("Khai báo duyệt", KhaiBaoDuyet);
            // Without approval enabled for the QTSX code, only the setup action exists. Otherwise
            // each added action hands ID1, the code and a fixed status string to Approver, then
            // refreshes through F6.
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
            var LoaiCT = ModCounter.QTSX.Code;
            // The verbatim query spans several lines, and the extra whitespace does not change the
            // SQL. Defaults point the setup at S06T_QuyTrinhSX_INFO via ID1, level 1, with NgayHT
            // set to the current time.
            var item = EvteRo.DanhMuc.DmKhaiBaoDuyetLoader.GetDefaultItem(@"
                       select * from S00T_KhaiBaoDuyet where  LoaiCT = '" + LoaiCT + @"'
                ").WithDfValue(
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
