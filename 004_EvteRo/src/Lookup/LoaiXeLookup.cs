/*
 * Vehicle-type picker from S00S_GetCodeName_LoaiXe with @lang, linked to DmChungLGLoader through
 * PosLookups.TruyVanDMClick. In a grid, a chosen type puts its code in the cell and its name into
 * Field3.
 */
using System;
using System.Data;
using TalriRo;
using PrineVo;
using EvteRo.VanChuyen;
using Sydara.Lookup;

namespace EvteRo.Lookup
{
    class LoaiXeLookup : SydaraLookup
    {
        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return cbo =>
                {
                    cbo.aaInsertRowNull = false;
                    cbo.AddStore("S00S_GetCodeName_LoaiXe");
                    cbo.AddParams("@lang", SqlDbType.NVarChar, lg);
                    PosLookups.TruyVanDMClick(cbo, typeof(DmChungLGLoader));
                    // Stand-alone combos stop here with no selection handler.
                    if (cbo.CurrentGrid == null) return;
                    cbo.OnSelectedItem = dr =>{
                        AdaGrid grd = cbo.CurrentGrid;
                        if(dr == null) return;
                        grd.EditorText = CoreCols.GetString("Code", dr);
                        CoreCols.SetValue("Field3", grd, CoreCols.GetString("Name", dr));
                    };
                };
            }
        }
    }
}
