/*
 * Lists issue vouchers line by line through sp_GetList_Detail, with Type set to
 * PosBKDetailType.XuatKho and an empty hidden LoaiCT. Forms and delete match
 * BkPhieuXuatKhoAdapter, and so does the one event.
 */
using PrineVo;
using PrineVo.Reports;
using EvteRo.Pos_Kho;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.PosKho;
[MenuForm("lblS405_BKCTPhieuXuatKho", "S01F_BK_PhieuXuatKhoCT")]
public class BkPhieuXuatKhoCtAdapter : BangKeAdapter {
  /// <summary>
  /// Subtotals are on ThanhTien and SoLuong, not on the TongSL and TongTien that the master list
  /// uses.
  /// </summary>
  public override ReportDef ReportDef => new ReportDef()
    .WithStore("sp_GetList_Detail")
    .WithSystemParam()
    .WithSubTotalCols("ThanhTien", "SoLuong")
    .ComboDoiTuong("MaKH", "KH/NCC/NV")
    .ComboNhomKH("NhomKH", "Nhóm KH/NCC/NV")
    .ComboMaHang()
    .ComboNhomHang()
    .ComboKhoHang("MaKho", "Kho nhập")
    .ComboNhanVien("NVKD", "Nhân viên KD")
    .ComboNhanVien("NVLP", "NV Lập phiếu")
    .ComboLotDate()
    .ComboMauSac()
    .ComboSize()
    .ComboChiNhanh()
    .ComboBoPhan()
    .CheckboxHuy()
    .AddHidden("Type", SqlDbType.Int, PosBKDetailType.XuatKho)
    .AddHidden("LoaiCT", SqlDbType.NVarChar, "")
    ;
  protected override Form OnCopyForm(ActionArgs ctx)
    => PosForm.Kho_XuatKho(ctx.ID1, isCopy: true);
  protected override Form OnEditForm(ActionArgs ctx)
    => PosForm.Kho_XuatKho(ctx.ID1);
  protected override Form OnNewForm(ActionArgs ctx)
    => PosForm.Kho_XuatKho();
  public override void OnDelete(ActionArgs ctx)
    => PosKhos.DeletePXK(ctx.ID1, ctx.ID2);

  /// <summary>
  /// This reuses the master adapter's static TaoPNK, so both lists create receipts the same way.
  /// </summary>
  public override void WithEvents() {
    Event("Tạo phiếu nhập kho", BkPhieuXuatKhoAdapter.TaoPNK);
  }
}
