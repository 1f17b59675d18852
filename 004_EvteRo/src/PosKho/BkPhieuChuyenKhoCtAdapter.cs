/*
 * Lists stock-transfer vouchers line by line through sp_GetList_Detail, with Type set to
 * PosBKDetailType.ChuyenKho. The forms, delete and events match BkPhieuChuyenKhoAdapter, and the
 * events run that class's static handlers.
 */
using PrineVo;
using PrineVo.Reports;
using EvteRo.Pos_Kho;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.PosKho;
[MenuForm("lblS406_BKCTPhieuChuyenKho", "S01F_BK_PhieuChuyenKhoCT")]
public class BkPhieuChuyenKhoCtAdapter : BangKeAdapter {
  /// <summary>
  /// Compared with the master list, this adds item, item group, lot date, color and size filters,
  /// and it does not filter by the staff who drew up the voucher.
  /// </summary>
  public override ReportDef ReportDef => new ReportDef()
    .WithStore("sp_GetList_Detail")
    .WithSystemParam()
    .WithSubTotalCols("TongSL", "TongTien")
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
    .AddHidden("Type", SqlDbType.Int, PosBKDetailType.ChuyenKho)
    .AddHidden("LoaiCT", SqlDbType.NVarChar, "")
    ;
  /// <summary>
  /// As in the master list, copy opens the voucher with the copy flag, as a new one.
  /// </summary>
  protected override Form OnCopyForm(ActionArgs ctx)
    => PosForm.Kho_ChuyenKho(ctx.ID1, true);
  protected override Form OnEditForm(ActionArgs ctx)
    => PosForm.Kho_ChuyenKho(ctx.ID1);
  protected override Form OnNewForm(ActionArgs ctx)
    => PosForm.Kho_ChuyenKho();
  public override void OnDelete(ActionArgs ctx)
    => PosKhos.DeletePCK(ctx.ID1, ctx.ID2);
  /// <summary>
  /// Because these are BkPhieuChuyenKhoAdapter's methods, any change to their query or note applies
  /// to both lists.
  /// </summary>
  public override void WithEvents() {
    Event("Tạo phiếu nhập kho", BkPhieuChuyenKhoAdapter.TaoPNK);
    Event("Tạo phiếu xuất kho", BkPhieuChuyenKhoAdapter.TaoPXK);
    Event("Tạo đề ghị nhập kho", BkPhieuChuyenKhoAdapter.TaoDeNghiNhapKho);
    Event("Tạo đề ghị xuất kho", BkPhieuChuyenKhoAdapter.TaoDeNghiXuatKho);
  }
}
