/*
 * Declares eight BangKeLoader subclasses, each bound to a menu label and form key by its MenuForm
 * attribute, that describe a listing report and the entry forms opened from it. ReportDef builds
 * each report in one fluent chain: a stored procedure name, the system parameters, filter combos,
 * a cancel checkbox, hidden parameters and, for the PQT listings, subtotal columns. The overrides
 * map new, edit and copy to an entry form constructor and delete to a PosGiaCongs method, all fed
 * from ActionArgs. Loaders come in summary and detail pairs that share their forms and delete call
 * and differ in the store or in hidden parameter values.
 */
using PrineVo;
using PrineVo.Reports;
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using System.Text;
using EvteRo.Pos_GiaCong;
using PrineVo.Controls;


namespace EvteRo.PosGiaCong
{
    /// <summary>
    /// Shares its store, filters, forms and delete call with BkLenhGcCtLoader; the two differ in
    /// the hidden Type value and in the extra row events registered here.
    /// </summary>
    [MenuForm("lblS1002_BKLenhGiaCong", "S08F_BKLenhGiaCong")]
    public class BkLenhGcLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Type is fixed at 0 here and at 1 in the detail loader, so one stored procedure name
            // serves both listings.
            report
                .WithStore("S08S_GetList_LenhGiaCong")

                .WithSystemParam()
                .ComboMaKH()
                .ComboNhomKH()
                .ComboKhoHang()
                .ComboNhanVien(Cols.NVLP)
                .ComboDuAn()
                .ComboBoPhan()
                .ComboChiNhanh()
                .CheckboxHuy()
                .AddHidden("Type", SqlDbType.Int, 0);
        }
        /// <summary>
        /// Copy and edit both pass the selected ID1 and differ only in the bool, which is true for
        /// copy; new passes an empty string instead of a selected ID.
        /// </summary>
        protected override Form OnCopyForm(ActionArgs ctx) => new S08F_LenhGiaCong(ctx.ID1, true);
        protected override Form OnEditForm(ActionArgs ctx) => new S08F_LenhGiaCong(ctx.ID1, false);
        protected override Form OnNewForm(ActionArgs ctx) => new S08F_LenhGiaCong("", false);
        /// <summary>
        /// Delete passes both keys of the selected row, ID1 and ID2, while the forms take only ID1.
        /// </summary>
        public override void OnDelete(ActionArgs ctx) => PosGiaCongs.DeleteLenhGiaCong(ctx.ID1, ctx.ID2);
        /// <summary>
        /// Adds named row actions beyond new, edit, copy and delete; each handler reads the current
        /// selection from its ActionArgs.
        /// </summary>
        public override void WithEvents()
        {
            Event("Tạo PNK công trình", ctx =>
            {
                var frm = new S08F_PNKCongTrinh();
                // OnLoadLGC is set before ShowForm so the callback is attached before the form is
                // shown; FromLGC receives the ID1 and ID2 lists of the selection plus the current
                // row's ID1.
                frm.OnLoadLGC = f => f.FromLGC(ctx.ID1List, ctx.ID2List, ctx.ID1);
                ctx.ShowForm(frm);
            });
            Event("Tạo phiếu xuất kho", ctx =>
            {
                var frm = new S08F_PXKTuLGC();
                // Same pattern as the event above, so both target forms are seeded from the same
                // selection data.
                frm.OnLoadLGC = f => f.FromLGC(ctx.ID1List, ctx.ID2List, ctx.ID1);
                ctx.ShowForm(frm);
            });

            Event("Truy vấn chứng từ", ctx =>
            {
                // MaDA is read from the selected row and passed with both IDs; the dialog is shown
                // modeless with the listing form as Owner, so it stays above that form and is
                // closed along with it.
                var dlg = new S08F_ChungTuLGC(ctx.ID1, ctx.ID2, CoreCols.GetString(Cols.MaDA, ctx.SelectedRow));
                dlg.Owner = ctx.FormBKe;
                dlg.Show();
            });
        }
    }
    /// <summary>
    /// Same store, filters, forms and delete call as BkLenhGcLoader, but Type is 1 and no row
    /// events are added.
    /// </summary>
    [MenuForm("lblS1003_BKLenhGiaCongCT", "S08F_BKLenhGiaCongCT")]
    public class BkLenhGcCtLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S08S_GetList_LenhGiaCong")

                .WithSystemParam()
                .ComboMaKH()
                .ComboNhomKH()
                .ComboKhoHang()
                .ComboNhanVien(Cols.NVLP)
                .ComboDuAn()
                .ComboBoPhan()
                .ComboChiNhanh()
                .CheckboxHuy()
                .AddHidden("Type", SqlDbType.Int, 1);
        }
        protected override Form OnCopyForm(ActionArgs ctx) => new S08F_LenhGiaCong(ctx.ID1, true);
        protected override Form OnEditForm(ActionArgs ctx) => new S08F_LenhGiaCong(ctx.ID1, false);
        protected override Form OnNewForm(ActionArgs ctx) => new S08F_LenhGiaCong("", false);
        public override void OnDelete(ActionArgs ctx) => PosGiaCongs.DeleteLenhGiaCong(ctx.ID1, ctx.ID2);
    }
    /// <summary>
    /// Summary listing for LoaiCT PQT; BkPqtLeLoader uses the same store and filters with LoaiCT
    /// PQTL and its own entry form.
    /// </summary>
    [MenuForm("lblS1002_BKPhieuQuyetToan", "S08F_BKPhieuQuyetToan")]
    public class BkPqtLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Unlike the LenhGiaCong listings there is no project combo; a second employee combo
            // is added for Cols.NVKD, and TienHang, TienThue, TienCK and TongTien get subtotals.
            report
                .WithStore("S08S_GetList_PQT")

                .WithSystemParam()
                .ComboMaKH()
                .ComboNhomKH()
                .ComboKhoHang()
                .ComboNhanVien(Cols.NVLP)
                .ComboNhanVien(Cols.NVKD)
                .ComboBoPhan()
                .ComboChiNhanh()
                .CheckboxHuy()
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "PQT")
                .WithSubTotalCols(Cols.TienHang, Cols.TienThue, Cols.TienCK, Cols.TongTien);
        }
        protected override Form OnCopyForm(ActionArgs ctx) => new S08F_PhieuQuyetToan(ctx.ID1, true);
        protected override Form OnEditForm(ActionArgs ctx) => new S08F_PhieuQuyetToan(ctx.ID1, false);
        protected override Form OnNewForm(ActionArgs ctx) => new S08F_PhieuQuyetToan("", false);
        public override void OnDelete(ActionArgs ctx) => PosGiaCongs.DeletePQT(ctx.ID1, ctx.ID2);
        public override void WithEvents()
        {
            // RefS08F_PhieuQuyetToan.Show is passed as a method group taking the ActionArgs
            // directly; BkPqtLeLoader registers the same handler under the same name.
            Event("Truy vấn chứng từ", RefS08F_PhieuQuyetToan.Show);
        }
    }
    /// <summary>
    /// Detail counterpart of BkPqtLoader: it reads S08S_GetList_PQT_CT and adds item group and item
    /// code combos, keeping LoaiCT PQT and the same subtotal columns.
    /// </summary>
    [MenuForm("lblS1003_BKPhieuQuyetToanCT", "S08F_BKPhieuQuyetToanCT")]
    public class BkPqtCtLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S08S_GetList_PQT_CT")

                .WithSystemParam()
                .ComboMaKH()
                .ComboNhomKH()
                .ComboKhoHang()
                .ComboNhanVien(Cols.NVLP)
                .ComboNhanVien(Cols.NVKD)
                .ComboBoPhan()
                .ComboChiNhanh()
                .ComboNhomHang()
                .ComboMaHang()
                .CheckboxHuy()
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "PQT")
                .WithSubTotalCols(Cols.TienHang, Cols.TienThue, Cols.TienCK, Cols.TongTien);
        }
        protected override Form OnCopyForm(ActionArgs ctx) => new S08F_PhieuQuyetToan(ctx.ID1, true);
        protected override Form OnEditForm(ActionArgs ctx) => new S08F_PhieuQuyetToan(ctx.ID1, false);
        protected override Form OnNewForm(ActionArgs ctx) => new S08F_PhieuQuyetToan("", false);
        public override void OnDelete(ActionArgs ctx) => PosGiaCongs.DeletePQT(ctx.ID1, ctx.ID2);
    }
    /// <summary>
    /// Identical to BkPqtLoader except that LoaiCT is PQTL and the forms are S08F_PhieuQuyetToanLe;
    /// deletion still goes through DeletePQT.
    /// </summary>
    [MenuForm("lblS1002_BKPhieuQuyetToanLe", "S08F_BKPhieuQuyetToanLe")]
    public class BkPqtLeLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S08S_GetList_PQT")

                .WithSystemParam()
                .ComboMaKH()
                .ComboNhomKH()
                .ComboKhoHang()
                .ComboNhanVien(Cols.NVLP)
                .ComboNhanVien(Cols.NVKD)
                .ComboBoPhan()
                .ComboChiNhanh()
                .CheckboxHuy()
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "PQTL")
                .WithSubTotalCols(Cols.TienHang, Cols.TienThue, Cols.TienCK, Cols.TongTien);
        }
        protected override Form OnCopyForm(ActionArgs ctx) => new S08F_PhieuQuyetToanLe(ctx.ID1, true);
        protected override Form OnEditForm(ActionArgs ctx) => new S08F_PhieuQuyetToanLe(ctx.ID1, false);
        protected override Form OnNewForm(ActionArgs ctx) => new S08F_PhieuQuyetToanLe("", false);
        public override void OnDelete(ActionArgs ctx) => PosGiaCongs.DeletePQT(ctx.ID1, ctx.ID2);
        public override void WithEvents()
        {
            Event("Truy vấn chứng từ", RefS08F_PhieuQuyetToan.Show);
        }
    }
    /// <summary>
    /// Detail counterpart of BkPqtLeLoader, reading S08S_GetList_PQT_CT with LoaiCT PQTL and the
    /// extra item combos.
    /// </summary>
    [MenuForm("lblS1003_BKPhieuQuyetToanLeCT", "S08F_BKPhieuQuyetToanLeCT")]
    public class BkPqtLeCtLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S08S_GetList_PQT_CT")

                .WithSystemParam()
                .ComboMaKH()
                .ComboNhomKH()
                .ComboKhoHang()
                .ComboNhanVien(Cols.NVLP)
                .ComboNhanVien(Cols.NVKD)
                .ComboBoPhan()
                .ComboChiNhanh()
                .ComboNhomHang()
                .ComboMaHang()
                .CheckboxHuy()
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "PQTL")
                .WithSubTotalCols(Cols.TienHang, Cols.TienThue, Cols.TienCK, Cols.TongTien);
        }
        protected override Form OnCopyForm(ActionArgs ctx) => new S08F_PhieuQuyetToanLe(ctx.ID1, true);
        protected override Form OnEditForm(ActionArgs ctx) => new S08F_PhieuQuyetToanLe(ctx.ID1, false);
        protected override Form OnNewForm(ActionArgs ctx) => new S08F_PhieuQuyetToanLe("", false);
        public override void OnDelete(ActionArgs ctx) => PosGiaCongs.DeletePQT(ctx.ID1, ctx.ID2);
    }
    /// <summary>
    /// Reads S08S_GetList_NXCFLGC with Type 0 and LoaiCT NGC, and adds a contract combo next to the
    /// project combo.
    /// </summary>
    [MenuForm("lblS1002_BKPNKCongTrinh", "S08F_BKPNKCongTrinh")]
    public class BkPnkCongTrinhLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S08S_GetList_NXCFLGC")

                .WithSystemParam()
                .ComboMaKH()
                .ComboNhomKH()
                .ComboKhoHang()
                .ComboNhanVien(Cols.NVLP)
                .ComboDuAn()
                .ComboHopDong()
                .ComboBoPhan()
                .ComboChiNhanh()
                .CheckboxHuy()
                .AddHidden("Type", SqlDbType.Int, 0)
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "NGC");
        }
        /// <summary>
        /// S08F_PNKCongTrinh is also created without arguments by an event in BkLenhGcLoader, which
        /// seeds it through OnLoadLGC instead of an ID.
        /// </summary>
        protected override Form OnCopyForm(ActionArgs ctx) => new S08F_PNKCongTrinh(ctx.ID1, true);
        protected override Form OnEditForm(ActionArgs ctx) => new S08F_PNKCongTrinh(ctx.ID1, false);
        protected override Form OnNewForm(ActionArgs ctx) => new S08F_PNKCongTrinh("", false);
        /// <summary>
        /// Like the other loaders, delete passes both ID1 and ID2, here to DeletePNK.
        /// </summary>
        public override void OnDelete(ActionArgs ctx) => PosGiaCongs.DeletePNK(ctx.ID1, ctx.ID2);
    }
    /// <summary>
    /// Detail counterpart of BkPnkCongTrinhLoader; it differs only in passing Type 1 with the same
    /// LoaiCT NGC.
    /// </summary>
    [MenuForm("lblS1003_BKCTPNKCongTrinh", "S08F_BKPNKCongTrinhCT")]
    public class BkPnkCongTrinhCtLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S08S_GetList_NXCFLGC")

                .WithSystemParam()
                .ComboMaKH()
                .ComboNhomKH()
                .ComboKhoHang()
                .ComboNhanVien(Cols.NVLP)
                .ComboDuAn()
                .ComboHopDong()
                .ComboBoPhan()
                .ComboChiNhanh()
                .CheckboxHuy()
                .AddHidden("Type", SqlDbType.Int, 1)
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "NGC");
        }
        protected override Form OnCopyForm(ActionArgs ctx) => new S08F_PNKCongTrinh(ctx.ID1, true);
        protected override Form OnEditForm(ActionArgs ctx) => new S08F_PNKCongTrinh(ctx.ID1, false);
        protected override Form OnNewForm(ActionArgs ctx) => new S08F_PNKCongTrinh("", false);
        public override void OnDelete(ActionArgs ctx) => PosGiaCongs.DeletePNK(ctx.ID1, ctx.ID2);
    }
}
