/*
 * Sets up the exchange-rate combo from S00S_GetCodeName_TyGia with rate type TyGiaBan and no empty
 * row.
 */
using System;
using System.Data;
using System.Linq;
using C1.Win.C1FlexGrid;
using Sydara.Lookup;
using PrineVo;
using TalriRo;

namespace EvteRo.Lookup
{
    class TyGiaLookup : SydaraLookup
    {
        protected override string MenuFormList
        {
            get { return "lblS009_TyGia"; }
        }
        public override Action<SydaraComboBox> ConfigureCombo => delegate (SydaraComboBox cbo)
        {
            cbo.AllowEdit = PosThietLap.QLDaTienTe;
            cbo.Visible = PosThietLap.QLDaTienTe;
            cbo.aaInsertRowNull = false;
            cbo.AddStore("S00S_GetCodeName_TyGia");
            cbo.AddParams("@LoaiTyGia", System.Data.SqlDbType.NVarChar, "TyGiaBan");
            // When PosThietLap.QLDaTienTe is false, the combo is hidden and not editable and is
            // fixed to ThamSoHeThong.DongTienNguyenTe. Otherwise the first listed rate is
            // preselected.
            if (!PosThietLap.QLDaTienTe)
            {
                cbo.SelectedValue = ThamSoHeThong.DongTienNguyenTe;
            }
            else
            {
                cbo.SelectFirstItem();
            }

        };
    }
}
