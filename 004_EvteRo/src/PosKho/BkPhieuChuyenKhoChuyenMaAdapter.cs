/*
 * Lists CKCM vouchers from S01S_GetList_PhieuCKhoCMa, filtered by staff, receiving warehouse,
 * issuing warehouse, item group and item. New, edit and copy all build S01F_PhieuCKhoCMa with the
 * CKCM type.
 */
using PrineVo;
using PrineVo.Reports;
using EvteRo.Pos_Kho;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.PosKho;

// S4041_BKPhieuCKhoCMa_CKCM
[MenuForm("lblS4041_BKPhieuCKhoCMa", "S01F_BKPhieuCKhoCMa_CKCM")]
public class BkPhieuChuyenKhoChuyenMaAdapter : BangKeAdapter {
  /// <summary>
  /// WithSystemParam receives three true flags and a final false here. Type is hidden as 0, and
  /// LoaiCT is hidden as CKCM.
  /// </summary>
  public override ReportDef ReportDef => new ReportDef()
    .WithStore("S01S_GetList_PhieuCKhoCMa")
    .WithSystemParam(true, true, true, false)
    .ComboNhanVien("MaNV")
    .ComboKhoHang("KhoNhap", "Kho nhập")
    .ComboKhoHang("KhoXuat", "Kho xuất")
    .ComboNhomHang()
    .ComboMaHang()
    .AddHidden("Type", SqlDbType.Int, 0)
    .AddHidden("LoaiCT", SqlDbType.NVarChar, S01F_PhieuCKhoCMaType.CKCM);

  /// <summary>
  /// Copy passes no ID1 and copy: false, so it builds the same form as OnNewForm.
  /// </summary>
  protected override Form OnCopyForm(ActionArgs ctx)
    => S01F_PhieuCKhoCMa.Build(S01F_PhieuCKhoCMaType.CKCM, copy: false);

  /// <summary>
  /// Only edit passes ctx.ID1 to the builder.
  /// </summary>
  protected override Form OnEditForm(ActionArgs ctx)
    => S01F_PhieuCKhoCMa.Build(S01F_PhieuCKhoCMaType.CKCM, ctx.ID1, copy: false);

  protected override Form OnNewForm(ActionArgs ctx)
    => S01F_PhieuCKhoCMa.Build(S01F_PhieuCKhoCMaType.CKCM, copy: false);
}
