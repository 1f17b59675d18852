/*
 * Lists stock-transfer vouchers at master level by calling sp_GetList_Master with user-chosen
 * filters and two hidden parameters. New, edit and copy open PosForm.Kho_ChuyenKho, and delete
 * passes both IDs to PosKhos.DeletePCK. Four registered events build follow-on vouchers. Each
 * event fetches the voucher's item rows through S01S_GetDataItem_PhieuChuyenKho and hands them to
 * a different PosKhos creator.
 */
using PrineVo;
using PrineVo.Core;
using PrineVo.Reports;
using EvteRo.Pos_Kho;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.PosKho;
// S406_BK_PhieuChuyenKho
[MenuForm("lblS406_BKPhieuChuyenKho", "S01F_BK_PhieuChuyenKho")]
public class BkPhieuChuyenKhoAdapter : BangKeAdapter {
  /// <summary>
  /// The property is expression-bodied, so every read builds a new ReportDef. Type is fixed to
  /// PosBKMasterType.ChuyenKho and LoaiCT to an empty string, and neither is shown to the user.
  /// </summary>
  public override ReportDef ReportDef => new ReportDef()
    .WithStore("sp_GetList_Master")
    .WithSystemParam()
    .WithSubTotalCols("TongSL", "TongTien")
    .ComboDoiTuong("MaKH", "KH/NCC/NV")
    .ComboNhomKH("NhomKH", "Nhóm KH/NCC/NV")
    .ComboNhanVien("NVLP", "NV Lập phiếu")
    .ComboKhoHang("MaKho", "Kho nhập")
    .ComboNhanVien("NVKD", "Nhân viên KD")
    .ComboChiNhanh()
    .ComboBoPhan()
    .CheckboxHuy()
    .AddHidden("Type", SqlDbType.Int, PosBKMasterType.ChuyenKho)
    .AddHidden("LoaiCT", SqlDbType.NVarChar, "")
    ;
  /// <summary>
  /// Copy opens the same form as edit with the copy flag, so the voucher opens as a new one.
  /// </summary>
  protected override Form OnCopyForm(ActionArgs ctx)
    => PosForm.Kho_ChuyenKho(ctx.ID1, true);
  protected override Form OnEditForm(ActionArgs ctx)
    => PosForm.Kho_ChuyenKho(ctx.ID1);
  protected override Form OnNewForm(ActionArgs ctx)
    => PosForm.Kho_ChuyenKho();
  /// <summary>
  /// Delete needs both ctx.ID1 and ctx.ID2. Edit and copy use only ID1.
  /// </summary>
  public override void OnDelete(ActionArgs ctx)
    => PosKhos.DeletePCK(ctx.ID1, ctx.ID2);
  /// <summary>
  /// The handlers are internal static, so BkPhieuChuyenKhoCtAdapter registers these same four
  /// methods.
  /// </summary>
  public override void WithEvents() {
    Event("Tạo phiếu nhập kho", TaoPNK);
    Event("Tạo phiếu xuất kho", TaoPXK);
    Event("Tạo đề ghị nhập kho", TaoDeNghiNhapKho);
    Event("Tạo đề ghị xuất kho", TaoDeNghiXuatKho);
    return;
  }

  /// <summary>
  /// ctx.g.ID1 + "" turns null into an empty string, and each single quote is doubled before the
  /// value goes inside the quoted literal. For example, ab'c is sent as 'ab''c'. ID2 is used only
  /// in the note text.
  /// </summary>
  internal static void TaoPNK(ActionArgs ctx) {
    var dt = Db.FetchTable($"S01S_GetDataItem_PhieuChuyenKho @ID1 = '{(ctx.g.ID1 + "").Replace("'", "''")}'");
    PosKhos.Create_PNK(dt, VCTypes.PhieuChuyenKho, "Tạo từ phiếu chuyển kho " + ctx.g.ID2);
  }
  internal static void TaoPXK(ActionArgs ctx) {
    var dt = Db.FetchTable($"S01S_GetDataItem_PhieuChuyenKho @ID1 = '{(ctx.g.ID1 + "").Replace("'", "''")}'");
    PosKhos.Create_PXK(dt, VCTypes.PhieuChuyenKho, "Tạo từ phiếu chuyển kho " + ctx.g.ID2);
  }
  /// <summary>
  /// All four handlers run the same query and note. Only the PosKhos creator they call differs.
  /// </summary>
  internal static void TaoDeNghiNhapKho(ActionArgs ctx) {
    var dt = Db.FetchTable($"S01S_GetDataItem_PhieuChuyenKho @ID1 = '{(ctx.g.ID1 + "").Replace("'", "''")}'");
    PosKhos.Create_DNNK(dt, VCTypes.PhieuChuyenKho, "Tạo từ phiếu chuyển kho " + ctx.g.ID2);
  }
  internal static void TaoDeNghiXuatKho(ActionArgs ctx) {
    var dt = Db.FetchTable($"S01S_GetDataItem_PhieuChuyenKho @ID1 = '{(ctx.g.ID1 + "").Replace("'", "''")}'");
    PosKhos.Create_DNXK(dt, VCTypes.PhieuChuyenKho, "Tạo từ phiếu chuyển kho " + ctx.g.ID2);
  }
}
