/*
 * Configures a unit combo whose S00S_GetCodeName_DVTTheoMaHang store takes @MaHang from the
 * cboMaHang combo on the same form, then selects the first unit.
 */
using System;
using System.Linq;
using PrineVo;
using Sydara.Lookup;
using PrineVo.Controls;

namespace EvteRo.Lookup.Handlers
{
    internal class DVTMaHangLookupInfo : SydaraLookup

    {
        protected override string MenuFormList => "lblS010_DVT";

        public override Action<SydaraComboBox>? ConfigureCombo => (cbo) =>
        {
            cbo.AddStore("S00S_GetCodeName_DVTTheoMaHang");
            cbo.AddParams("@MaHang", System.Data.SqlDbType.NVarChar, base.FindCombo(cbo.FindForm(), "cboMaHang"));

            cbo.WithHeaderWidth("Mã ĐVT|Tên ĐVT", "150|150");
            cbo.SelectFirstItem();
        };

    }
}
