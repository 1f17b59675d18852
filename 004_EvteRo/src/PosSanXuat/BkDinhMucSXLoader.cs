/*
 * Defines a list screen for DMSX documents backed by S06S_GetList_DinhMucSX. It subtotals SoLuong
 * and SoLuongCW and filters by LoaiCT, product, department, cancelled rows and a Type combo that
 * offers only code 0. New, edit and copy open S06F_DinhMuc, and delete passes the selected ID1 and
 * ID2 lists to DeleteDMSX.
 */
using PrineVo;
using PrineVo.Reports;
using System;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_BanHang;
using EvteRo.BanHang;
using EvteRo.DanhMuc;
using static PrineVo.Views;
using TalriRo;
using PrineVo.Core.DataFuncs;

namespace EvteRo.PosSanXuat
{
    [MenuForm("S06BK_DinhMucSX", "S06F_BK_DinhMucSX")]
    public class BkDinhMucSXLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S06S_GetList_DinhMucSX")
                    .WithSystemParam(true, true, true, true)
                    .WithSubTotalCols("SoLuong", "SoLuongCW")
                    .AddLookupKey("LoaiCT", "Chọn loại xem", typeof(LookupLoaiSX))
                    .ComboMaTP()
                    .ComboBoPhan()
                    .CheckboxHuy()
                    .AddComboInt("Type", "Chọn loại xem", () => DbFuncs.DtCodeName("0", "Mặc định"));
        }

        /// <summary>
        /// The boolean is true for copy and false for edit. New passes an empty ID, so the form
        /// starts blank.
        /// </summary>
        protected override System.Windows.Forms.Form OnCopyForm(ActionArgs ctx) => new S06F_DinhMuc(ctx.ID1, true);
        protected override System.Windows.Forms.Form OnEditForm(ActionArgs ctx) => new S06F_DinhMuc(ctx.ID1, false);
        protected override System.Windows.Forms.Form OnNewForm(ActionArgs ctx) => new S06F_DinhMuc("");
        public override void OnDelete(ActionArgs ctx) => Pos_BanHang.PosBanHangs.DeleteDMSX(ctx.ID1List,ctx.ID2List, null);

        public override void WithEvents()
        {
            // The setup action is registered before the DMSX code is read, and the approval
            // actions after it depend on that code. Only when DuyetCT allows approval does the
            // screen add request, approve and the two cancel actions. Each passes ID1 and a fixed
            // status string to Approver and then reloads the list with F6.
            Event("Khai báo duyệt", KhaiBaoDuyet);
            var code = TalriRo.ModCounter.DMSX.Code;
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
            string LoaiCT = TalriRo.ModCounter.DMSX.Code;
            // Reads the existing setup row for DMSX. It then fills in defaults pointing at
            // S06T_DinhMuc_INFO joined on ID1, level 1, and the current time as yyyy-MM-dd
            // HH:mm:ss before ShowDMSingle opens it.
            var item = EvteRo.DanhMuc.DmKhaiBaoDuyetLoader.GetDefaultItem(@"select * from S00T_KhaiBaoDuyet where  LoaiCT = '" + LoaiCT + "'")
                .WithDfValue(
                "LoaiCT", LoaiCT,
                "tblInfo", "S06T_DinhMuc_INFO",
                "fKey", "ID1",
                "CapDuyet", "1",
                "NgayHT", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                );
            ctx.ShowDMSingle(item);
        }
    }
}
