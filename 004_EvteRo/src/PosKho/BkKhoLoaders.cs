using System.Data;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Reports;
using TalriRo;
using EvteRo.Pos_Kho;

namespace EvteRo.PosKho
{
    // Stock listings of the warehouse module (ModuleKho). The listings themselves are defined
    // once, either by a BangKeAdapter carrying the same menu key (BkPhieuXuatKhoAdapter, ...) or by
    // a BangKeOption registered under the form name (BKKho: S01BK_DeNghiNK, BKS06_TinhDinhLuong,
    // ...). These loaders put them on the module menu and open them through MenuForms.Get, which
    // prefers the adapter of the menu key and falls back to the option of the form name.

    /// <summary>
    /// Menu entry that opens the listing screen of its MenuForm (menu key, form name).
    /// </summary>
    public abstract class BangKeMenuLoader : BaseFormLoader
    {
        public override Form CreateForm() => MenuForms.Get(MenuName, FormName);
    }

    [MenuForm("lblS407_TinhXuatNVL", "BKS06_TinhDinhLuong")]
    public class BkTinhDinhLuongLoader : BangKeMenuLoader
    {
        /// <summary>
        /// The detail lines of the selected calculation (ID1), in the shared S06T_TinhDinhLuong_ITEM
        /// view; the ID is passed as a parameter (a second call replaces it).
        /// </summary>
        public static void ShowDsTinhDinhLuong(ActionArgs ctx)
        {
            DMChung.GetSingle("S06T_TinhDinhLuong_ITEM")?.WithSQL("select * from S06T_TinhDinhLuong_ITEM where ID1=@ID1")
                .AddParam("@ID1", System.Data.SqlDbType.NVarChar, ctx.ID1 ?? "");
            ctx.ShowForm(DMChung.Show("S06T_TinhDinhLuong_ITEM"));
        }
    }

    [MenuForm("lbl01BK_DeNghiNK", "S01BK_DeNghiNK")]
    public class BkDeNghiNkLoader : BangKeMenuLoader { }

    [MenuForm("lbl01BK_DeNghiXK", "S01BK_DeNghiXK")]
    public class BkDeNghiXkLoader : BangKeMenuLoader { }

    /// <summary>
    /// The receipt request list (S09T_HopDong, LoaiCT DNNK), as BKKho registers it under the form
    /// name; "Tạo phiếu nhập kho" makes a stock receipt of the focused request's lines.
    /// </summary>
    [MenuForm("lbl01BK_DeNghiNK", "S01BK_DeNghiNK")]
    public class BkDeNghiNkAdapter : BangKeAdapter
    {
        public override ReportDef ReportDef => new ReportDef()
            .WithStore("sp_GetList_PhieuDeNghi")
            .WithSystemParam(true, true, true, true)
            .WithSubTotalCols("TongSL", "TongTien")
            .ComboDoiTuong("MaKH").ComboNhomKH("NhomKH").ComboKhoHang("MaKho", "Kho nhập").ComboNhanVien("NVLP").ComboNhanVien("NVKD")
            .ComboChiNhanh().ComboBoPhan().CheckboxHuy()
            .AddHidden("Type", SqlDbType.Int, (int)PosBKMasterType.NhapKho)
            .AddHidden("LoaiCT", SqlDbType.NVarChar, VCTypes.PhieuDeNghiNK);
        protected override Form OnNewForm(ActionArgs ctx) => PosForm.Kho_DeNghiNK();
        protected override Form OnEditForm(ActionArgs ctx) => PosForm.Kho_DeNghiNK(ctx.ID1);
        protected override Form OnCopyForm(ActionArgs ctx) => PosForm.Kho_DeNghiNK(ctx.ID1, null, true);
        public override void OnDelete(ActionArgs ctx) => PosKhos.DeleteDNNK(ctx.ID1List, ctx.ID2List);
        public override void WithEvents() => Event("Tạo phiếu nhập kho", ctx =>
            PosKhos.Create_PNK(Db.FetchTable("S01S_GetDataItem_PhieuDeNghi", "@ID1", SqlDbType.NVarChar, ctx.ID1 ?? ""),
                VCTypes.PhieuDeNghiNK, "Tạo từ đề nghị nhập kho " + ctx.ID2));
    }

    /// <summary>
    /// The issue request list (LoaiCT DNXK); "Tạo phiếu xuất kho" makes a stock issue of the focused
    /// request's lines.
    /// </summary>
    [MenuForm("lbl01BK_DeNghiXK", "S01BK_DeNghiXK")]
    public class BkDeNghiXkAdapter : BangKeAdapter
    {
        public override ReportDef ReportDef => new ReportDef()
            .WithStore("sp_GetList_PhieuDeNghi")
            .WithSystemParam(true, true, true, true)
            .WithSubTotalCols("TongSL", "TongTien")
            .ComboDoiTuong("MaKH").ComboNhomKH("NhomKH").ComboKhoHang("MaKho", "Kho xuất").ComboNhanVien("NVLP").ComboNhanVien("NVKD")
            .ComboChiNhanh().ComboBoPhan().CheckboxHuy()
            .AddHidden("Type", SqlDbType.Int, (int)PosBKMasterType.NhapKho)
            .AddHidden("LoaiCT", SqlDbType.NVarChar, VCTypes.PhieuDeNghiXK);
        protected override Form OnNewForm(ActionArgs ctx) => PosForm.Kho_DeNghiXK();
        protected override Form OnEditForm(ActionArgs ctx) => PosForm.Kho_DeNghiXK(ctx.ID1);
        protected override Form OnCopyForm(ActionArgs ctx) => PosForm.Kho_DeNghiXK(ctx.ID1, null, true);
        public override void OnDelete(ActionArgs ctx) => PosKhos.DeleteDNNK(ctx.ID1List, ctx.ID2List);
        public override void WithEvents() => Event("Tạo phiếu xuất kho", ctx =>
            PosKhos.Create_PXK(Db.FetchTable("S01S_GetDataItem_PhieuDeNghi", "@ID1", SqlDbType.NVarChar, ctx.ID1 ?? ""),
                VCTypes.PhieuDeNghiXK, "Tạo từ đề nghị XK " + ctx.ID2));
    }

    [MenuForm("lblS404_BKPhieuNhapKho", "S01F_BK_PhieuNhapKho_PNK")]
    public class BkPhieuNhapKhoLoader : BangKeMenuLoader { }

    [MenuForm("lblS404_BKCTPhieuNhapKho", "S01F_BK_PhieuNhapKhoCT_PNK")]
    public class BkPhieuNhapKhoCtLoader : BangKeMenuLoader { }

    [MenuForm("lblS404_BKPhieuNhapTP", "S01F_BK_PhieuNhapKho_NTP")]
    public class BkPhieuNkThanhPhamLoader : BangKeMenuLoader { }

    [MenuForm("lblS404_BKCTPhieuNhapTP", "S01F_BK_PhieuNhapKhoCT_NTP")]
    public class BkPhieuNkThanhPhamCtLoader : BangKeMenuLoader { }

    [MenuForm("lblS405_BKPhieuXuatKho", "S01F_BK_PhieuXuatKho")]
    public class BkPhieuXkLoader : BangKeMenuLoader { }

    [MenuForm("lblS405_BKCTPhieuXuatKho", "S01F_BK_PhieuXuatKhoCT")]
    public class BkPhieuXkCtLoader : BangKeMenuLoader { }

    [MenuForm("lblS406_BKPhieuChuyenKho", "S01F_BK_PhieuChuyenKho")]
    public class BkPhieuCkLoader : BangKeMenuLoader { }

    [MenuForm("lblS406_BKCTPhieuChuyenKho", "S01F_BK_PhieuChuyenKhoCT")]
    public class BkPhieuCkCtLoader : BangKeMenuLoader { }

    [MenuForm("lblS4041_BKPhieuCKhoCMa", "S01F_BKPhieuCKhoCMa_CKCM")]
    public class BkPhieuCkCmLoader : BangKeMenuLoader { }
}
