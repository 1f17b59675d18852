/*
 * Configures a finished-goods combo from S00S_GetCodeName_ThanhPham. In a grid, a pick writes Code
 * into the editor and MaHang, Name into TenHang, and MaDVT and MaKho from the columns with the
 * same names.
 */
using System;
using System.Linq;
using System.Text;
using PrineVo;
using Sydara.Lookup;
using PrineVo.Controls; using TalriRo;

namespace EvteRo.Lookup.Handlers
{
    public class MaTPLookup : SydaraLookup

    {
        public bool aaInsertRowNull { get; set; }

        public override bool VisibleAddNew => true;

        public override Action<SydaraComboBox>? ConfigureCombo => (cbo) =>
        {
            // Grid combos overwrite this with true below; master forms keep the instance flag.
            cbo.aaInsertRowNull = aaInsertRowNull;
            cbo.AddStore("S00S_GetCodeName_ThanhPham");
            cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, lg);


            if (cbo.CurrentGrid is not null)
            {
                cbo.aaInsertRowNull = true;
                cbo.OnSelectedItem = (dr) =>
                {

                    var grid = cbo.CurrentGrid;

                    if (dr is null)
                    {
                        // A null pick returns before any column is written.
                        return;
                    }

                    grid.EditorText = CoreCols.GetString("Code", dr);
                    CoreCols.SetValue("MaHang", grid, CoreCols.GetString("Code", dr));
                    CoreCols.SetValue("TenHang", grid, CoreCols.GetString("Name", dr));
                    CoreCols.SetValue("MaDVT", grid, CoreCols.GetString("MaDVT", dr));
                    CoreCols.SetValue("MaKho", grid, CoreCols.GetString("MaKho", dr));
                };
            }
            else
            {
                // form master
                cbo.aaInsertRowNull = aaInsertRowNull;
            }
        };
    }
}
