/*
 * Lists issue vouchers at master level through sp_GetList_Master with Type set to
 * PosBKMasterType.XuatKho. Here the user picks LoaiCT from a combo instead of it being hidden.
 * Forms open PosForm.Kho_XuatKho, and delete sends both IDs to PosKhos.DeletePXK. One event
 * creates a receipt voucher from the issue voucher's item rows.
 */
using PrineVo;
using PrineVo.Reports;
using EvteRo.Pos_Kho;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.PosKho;
// S405_BK_PhieuXuatKho
[MenuForm("lblS405_BKPhieuXuatKho", "S01F_BK_PhieuXuatKho")]
public class BkPhieuXuatKhoAdapter : BangKeAdapter {
  /// <summary>
  /// ChiNhanh and BoPhan get the explicit parameter names MaCN and MaBP. The LoaiCT list is built
  /// by a lambda from three code/name pairs: an empty code for "Tất cả", then VCTypes.PhieuXuatKho
  /// and VCTypes.PhieuXuatNVL.
  /// </summary>
  public override ReportDef ReportDef => new ReportDef()
    .WithStore("sp_GetList_Master")
    .WithSystemParam()
    .WithSubTotalCols("TongSL", "TongTien")
    .ComboDoiTuong("MaKH", "KH/NCC/NV")
    .ComboNhomKH("NhomKH", "Nhóm KH/NCC/NV")
    .ComboKhoHang("MaKho", "Kho xuất")
    .ComboNhanVien("NVLP", "NV Lập phiếu")
    .ComboNhanVien("NVKD", "NV Kinh doanh")
    .ComboChiNhanh("MaCN")
    .ComboBoPhan("MaBP")
    .CheckboxHuy()
    .AddHidden("Type", SqlDbType.Int, PosBKMasterType.XuatKho)
    .AddComboText("LoaiCT", "Loại chứng từ",
        () => DbFuncs.DtCodeName("", "Tất cả",
          VCTypes.PhieuXuatKho, "Phiếu xuất kho",
          VCTypes.PhieuXuatNVL, "Phiếu xuất NVL"))
    ;
  protected override Form OnCopyForm(ActionArgs ctx)
    => PosForm.Kho_XuatKho(ctx.ID1, isCopy: true);
  protected override Form OnEditForm(ActionArgs ctx)
    => PosForm.Kho_XuatKho(ctx.ID1);
  protected override Form OnNewForm(ActionArgs ctx)
    => PosForm.Kho_XuatKho();
  public override void OnDelete(ActionArgs ctx)
    => PosKhos.DeletePXK(ctx.ID1, ctx.ID2);

  public override void WithEvents() {
    Event("Tạo phiếu nhập kho", TaoPNK);
  }
  /// <summary>
  /// This quotes ID1 the same way as the transfer handlers, doubling each single quote. It reads
  /// from S01S_GetDataItem_PhieuXuatKho and tags the new voucher with VCTypes.PhieuXuatKho as its
  /// source.
  /// </summary>
  internal static void TaoPNK(ActionArgs ctx) {
    var dt = Db.FetchTable($"S01S_GetDataItem_PhieuXuatKho @ID1 = '{(ctx.g.ID1 + "").Replace("'", "''")}'");
    PosKhos.Create_PNK(dt, VCTypes.PhieuXuatKho, "Tạo từ phiếu xuất kho " + ctx.g.ID2);
  }
}
