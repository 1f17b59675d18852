/*
 * Registers menu entries, each through a MenuForm attribute that pairs a label key with a form
 * name. One loader opens a form from a static factory. Two list loaders build the same
 * stored-procedure report with the same filters and differ only in the hidden Type parameter. Both
 * list loaders open the same S08F_PXKTuLGC form for copy, edit and new, and pass the row's IDs to
 * PosGiaCongs.DeletePXK on delete.
 */
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_GiaCong;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace EvteRo.PosGiaCong
{
    internal class AllBaoCaoGiaCongLoaders
    {
    }
    [MenuForm("lblS1001_GCCM", "S01F_PhieuCKhoCMa")]
    public class FormPhieuCKhoGiaCongLoader : BaseFormLoader
    {
        /// <summary>
        /// The form comes from the static GCCM factory rather than from a constructor call.
        /// </summary>
        public override Form CreateForm() => EvteRo.Pos_Kho.S01F_PhieuCKhoCMa.GCCM();
    }




    [MenuForm("lblS1002_BKPXKCongTrinh", "S08F_BKPhieuXuatGC")]
    public class BkPXKCongTrinhLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Both list loaders query S08S_GetList_NXCFLGC with identical visible filters; the
            // hidden parameters are fixed and never shown to the user.
            report.WithStore("S08S_GetList_NXCFLGC")
                  .WithSystemParam()
                  .ComboMaKH()
                  .ComboNhomKH()
                  .ComboKhoHang()
                  .ComboNhanVien("NVLP", "NV Lập phiếu")
                  .ComboDuAn()
                  .ComboHopDong()
                  .ComboBoPhan()
                  .ComboChiNhanh()
                  .CheckboxHuy()
                  .AddHidden("Type", SqlDbType.Int, 0)
                  .AddHidden("LoaiCT", SqlDbType.NVarChar, "XGC");
        }

        /// <summary>
        /// Copy passes true as the second argument, edit passes only the ID, and new passes an
        /// empty string in place of an ID.
        /// </summary>
        protected override Form OnCopyForm(ActionArgs ctx) => new S08F_PXKTuLGC(ctx.ID1, true);

        protected override Form OnEditForm(ActionArgs ctx) => new S08F_PXKTuLGC(ctx.ID1);

        protected override Form OnNewForm(ActionArgs ctx) => new S08F_PXKTuLGC("");

        public override void OnDelete(ActionArgs ctx)
        {
            // Delete needs both ID1 and ID2, unlike the form actions, which use only ID1.
            PosGiaCongs.DeletePXK(ctx.ID1, ctx.ID2);
        }
    }

    [MenuForm("lblS1003_BKCTPXKCongTrinh", "S08F_BKCTPhieuXuatGC")]
    public class BkPXKCongTrinhCtLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S08S_GetList_NXCFLGC")
                  .WithSystemParam()
                  .ComboMaKH()
                  .ComboNhomKH()
                  .ComboKhoHang()
                  .ComboNhanVien("NVLP", "NV Lập phiếu")
                  .ComboDuAn()
                  .ComboHopDong()
                  .ComboBoPhan()
                  .ComboChiNhanh()
                  .CheckboxHuy()
                  .AddHidden("Type", SqlDbType.Int, 1)
                  .AddHidden("LoaiCT", SqlDbType.NVarChar, "XGC");
        }

        protected override Form OnCopyForm(ActionArgs ctx) => new S08F_PXKTuLGC(ctx.ID1, true);

        protected override Form OnEditForm(ActionArgs ctx) => new S08F_PXKTuLGC(ctx.ID1);

        protected override Form OnNewForm(ActionArgs ctx) => new S08F_PXKTuLGC("");

        public override void OnDelete(ActionArgs ctx)
        {
            PosGiaCongs.DeletePXK(ctx.ID1, ctx.ID2);
        }
    }


}
