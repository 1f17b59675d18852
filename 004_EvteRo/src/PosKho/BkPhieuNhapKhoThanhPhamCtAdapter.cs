/*
 * Lists receipt vouchers of kind "NTP" line by line through sp_GetList_Detail. Each of the three
 * form handlers passes the same "NTP" to PosForm.Kho_NhapKho. The single event reuses TruyVanXNVL
 * from BkPhieuNhapKhoThanhPhamAdapter.
 */
using PrineVo;
using PrineVo.Reports;
using EvteRo.Pos_Kho;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.PosKho;
// S404_BK_PhieuNhapKhoCT_NTP
[MenuForm("lblS404_BKCTPhieuNhapTP", "S01F_BK_PhieuNhapKhoCT_NTP")]
public class BkPhieuNhapKhoThanhPhamCtAdapter : BangKeAdapter {
  /// <summary>
  /// The hidden LoaiCT "NTP" must match the loaiCT that the form handlers pass. Otherwise the list
  /// and the form would work on different kinds of voucher.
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
    .AddHidden("Type", SqlDbType.Int, PosBKDetailType.NhapKho)
    .AddHidden("LoaiCT", SqlDbType.NVarChar, "NTP")
    ;
  protected override Form OnCopyForm(ActionArgs ctx)
    => PosForm.Kho_NhapKho(ctx.ID1, loaiCT: "NTP", isCopy: true);
  protected override Form OnEditForm(ActionArgs ctx)
    => PosForm.Kho_NhapKho(ctx.ID1, loaiCT: "NTP", isCopy: false);
  /// <summary>
  /// New passes only loaiCT and no ID.
  /// </summary>
  protected override Form OnNewForm(ActionArgs ctx)
    => PosForm.Kho_NhapKho(loaiCT: "NTP");
  /// <summary>
  /// Unlike the other adapters, delete passes ctx.g.ID1List and ctx.g.ID2List rather than single
  /// IDs.
  /// </summary>
  public override void OnDelete(ActionArgs ctx)
    => PosKhos.DeletePNK(ctx.g.ID1List, ctx.g.ID2List);

  public override void WithEvents() {
    Event("Truy vấn phiếu xuất NVL", BkPhieuNhapKhoThanhPhamAdapter.TruyVanXNVL);
  }
}
