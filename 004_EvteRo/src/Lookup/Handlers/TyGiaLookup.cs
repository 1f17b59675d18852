/*
 * Sets up a currency combo over the stored procedure S00S_GetCodeName_TyGia with @LoaiTyGia fixed
 * to TyGiaBan and no empty row.
 */
using TalriRo;
using PrineVo;
using System.Data;

namespace EvteRo.Lookup.Handlers
{
    class TyGiaLookup : PrineVo.SydaraLookup
    {
     

        protected override string MenuFormList
        {
            get {
                return "lblS009_TyGia";
            }
        }

        public override System.Action<PrineVo.SydaraComboBox> ConfigureCombo
        {
            get {
                return new System.Action<PrineVo.SydaraComboBox>((cbo) =>
                {
                    // PosThietLap.QLDaTienTe drives both editability and visibility, so when it is
                    // off the combo is hidden and locked.
                    cbo.AllowEdit = PosThietLap.QLDaTienTe;
                    cbo.Visible = PosThietLap.QLDaTienTe;
                    cbo.aaInsertRowNull = false;
                    cbo.AddStore("S00S_GetCodeName_TyGia");
                    cbo.AddParams("@LoaiTyGia", SqlDbType.NVarChar, "TyGiaBan");


                    // When the setting is off, the value is forced to
                    // ThamSoHeThong.DongTienNguyenTe. When it is on, the first list item is
                    // preselected.
                    if (!PosThietLap.QLDaTienTe)
                    {
                        cbo.SelectedValue = PrineVo.ThamSoHeThong.DongTienNguyenTe;

                    }
                    else
                    {
                        cbo.SelectFirstItem();
                    }
                });
            }
        }
    }
}
