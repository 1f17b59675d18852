/*
 * Builds the listing of purchase price lists by inheriting the wholesale price-list loader and
 * overriding its report definition and form actions. The report runs the S00S_GetList_BangGia
 * stored procedure with the price-list type fixed to purchase, and the new, copy and edit actions
 * each open the same purchase price-list editor.
 */
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using EvteRo.Modules;
using System;
using System.Windows.Forms;

namespace EvteRo.PosMuaHang
{
    public class BkDsGiaMuaLoader : BkDsGiaSiLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // TuNgay defaults to ten years before now. MaBG and LoaiBG are hidden, so the user
            // never changes them.
            report.WithStore("S00S_GetList_BangGia")
            .WithSystemParam(true, true, true, false)
            .WithDefaultValue("TuNgay", DateTime.Now.AddYears(-10))
            .AddHidden("MaBG", System.Data.SqlDbType.NVarChar, "")
            .AddHidden("LoaiBG", System.Data.SqlDbType.Int, (int)LoaiBangGia.Mua)
            .AddComboInt("SuDung", "Hiệu lực", () => DbFuncs.DtCodeName("1", "Còn hiệu lực", "0", "Hết hiệu lực"), System.Data.SqlDbType.Int)
            .AddComboInt("Huy", "Xem bảng giá", () => DbFuncs.DtCodeName("0", "Đang sử dụng", "1", "Đã xóa"), System.Data.SqlDbType.Int)
            ;
        }

        /// <summary>
        /// Copy passes an empty code, the same as new. Only edit passes the selected row's ID1.
        /// </summary>
        protected override Form OnCopyForm(ActionArgs ctx) => PosChungTuProvider.EditBGMua("");

        protected override Form OnEditForm(ActionArgs ctx) => PosChungTuProvider.EditBGMua(ctx.ID1);

        protected override Form OnNewForm(ActionArgs ctx) => PosChungTuProvider.EditBGMua("");
    }

}
