/*
 * Defines a list screen for DNSX documents backed by S06S_GetList_DeNghiSX, filtered by LoaiSX,
 * MaHang, department, cancelled rows and a Type combo that offers only code 0. New, edit and copy
 * all open S06F_DeNghiSX, and delete passes the selected ID1 and ID2 lists to DeleteDNSX.
 * WithEvents adds the approval actions.
 */
using PrineVo;
using System;
using EvteRo.DanhMuc;
using EvteRo.Lookup.Handlers;
using EvteRo.BanHang;
using PrineVo.Reports;
using TalriRo;

namespace EvteRo.PosSanXuat
{
    [MenuForm("S06BK_DeNghiSX", "S06BK_DeNghiSX")]
    public class BkDeNghiSxLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S06S_GetList_DeNghiSX")
                    .WithSystemParam(true, true, true, true)
                    .AddLookupKey("LoaiSX", "Chọn loại xem", typeof(LookupLoaiSX))
                    .ComboMaTP("MaHang")
                    .ComboBoPhan()
                    .CheckboxHuy()
                    .AddComboInt("Type", "Chọn loại xem", () => PrineVo.DbFuncs.DtCodeName("0", "Mặc định"));
        }
        /// <summary>
        /// Copy and edit both load the selected ID1, with true for copy and false for edit. New
        /// passes an empty ID.
        /// </summary>
        protected override System.Windows.Forms.Form OnCopyForm(ActionArgs ctx) => new S06F_DeNghiSX(ctx.ID1, true);
        protected override System.Windows.Forms.Form OnEditForm(ActionArgs ctx) => new S06F_DeNghiSX(ctx.ID1, false);
        protected override System.Windows.Forms.Form OnNewForm(ActionArgs ctx) => new S06F_DeNghiSX("");
        public override void OnDelete(ActionArgs ctx) => Pos_BanHang.PosBanHangs.DeleteDNSX(ctx.ID1List, ctx.ID2List, null);

        public override void WithEvents()
        {
            var code = ModCounter.DNSX.Code;
            Event("Khai báo duyệt", KhaiBaoDuyet);
            // The approval-setup action is always added, but the four approval actions are added
            // only when approval is on for the DNSX code. Each one sends the row's ID1, that code
            // and a fixed status string, and its callback clicks F6 to reload the list.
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
            var LoaiCT = ModCounter.DNSX.Code;
            // Loads the existing setup row for this document type. It then fills in defaults: info
            // table S06T_DeNghiSX_INFO joined on ID1, level 1, and the current time formatted as
            // yyyy-MM-dd HH:mm:ss.
            var item = DmKhaiBaoDuyetLoader.GetDefaultItem(@"select * from S00T_KhaiBaoDuyet where  LoaiCT = '" + LoaiCT + "'")
                .WithDfValue(
                "LoaiCT", LoaiCT,
                "tblInfo", "S06T_DeNghiSX_INFO",
                "fKey", "ID1",
                "CapDuyet", "1",
                "NgayHT", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                );
            ctx.ShowDMSingle(item);
        }
    }
}
