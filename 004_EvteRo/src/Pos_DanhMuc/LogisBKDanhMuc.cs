/*
 * Load registers two catalog screens. The first is a DMChung for S00T_LoaiXe whose Loai combo
 * comes from the "cboTypeLoaiXe" system list. The second is menu form S00F_BK_DauXe, which lists
 * S00S_GetList_DauXe filtered by SuDung. New and edit open S00F_DMDauXe non-modally, and delete
 * calls Logistics.DeleteDauXe.
 */
using TalriRo;
using PrineVo;
using PrineVo.Core;
using PrineVo.Reports;
using static PrineVo.Views;
using System;
using System.Windows.Forms;
namespace EvteRo.Pos_DanhMuc;
// LogisBKDanhMuc
public class LogisBKDanhMuc {
  public static void Load() {
    LoadDMChung();
    LoadHangHoa();
  }

  static void LoadDMChung() {
    DMChung.Of("S00T_LoaiXe", "Loại xe")
      .WithCombo("Loai", cbo => cbo.DataSource = PrineVo.Core.DataFuncs.SysList.GetList("cboTypeLoaiXe"))
      ;
  }

  static void LoadHangHoa() {
    // One handler serves both new and edit, passing ctx.ID1 to the form's constructor. isDialog:
    // false means the call returns without waiting for the form to close.
    void NewEdit(ActionArgs ctx) {
      var f = new EvteRo.Pos_VanChuyen.S00F_DMDauXe(ctx.ID1);
      MainUI.Show(f, isDialog: false);
    }

    // Deletion flags the vehicle of ID1 (MaXe) as cancelled; an exception is shown to the user and not rethrown.
    void Delete(ActionArgs ctx) {
      EvteRo.Pos_VanChuyen.Logistics.DeleteDauXe(ctx.ID1);
    }

    // For the SuDung filter, "1" means in use and "0" means deleted.
    MenuForms.Of("S00F_BK_DauXe")
      .Report(new ReportDef()
        .WithStore("S00S_GetList_DauXe")
        .WithSystemParam(true, true, true, false)
        .AddComboInt("SuDung", "Xem đầu xe",
          () => DbFuncs.DtCodeName("1", "Đang sử dụng", "0", "Đã xóa"))
        )
      .OnNewEdit(NewEdit)
      .OnDelete(Delete)
      .GridOptions(g => {
        // MaXe is the grid's ID column, and both NewEdit and Delete read it from ctx.ID1.
        g.Options.ColID = "MaXe";
      });
  }
}
