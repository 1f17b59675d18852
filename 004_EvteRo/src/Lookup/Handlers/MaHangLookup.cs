/*
 * Configures an item combo on the S00S_GetList_MaBienThe store. In a grid, picking a row only sets
 * the editor text to the row's MaBienThe and leaves the other columns alone.
 */
using System;
using System.Linq;
using System.Text;
using PrineVo;
using Sydara.Lookup;
using PrineVo.Controls; using TalriRo;

namespace EvteRo.Lookup.Handlers
{
    public class MaHangLookup : SydaraLookup

    {
        public bool aaInsertRowNull { get; set; }
        public override bool VisibleAddNew => true;
        public override Action<SydaraComboBox>? ConfigureCombo => (cbo) =>
        {
            // Grid combos overwrite this with true below; master forms keep the instance flag.
            cbo.aaInsertRowNull = aaInsertRowNull;
            cbo.AddStore("S00S_GetList_MaBienThe");
            cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, lg);


            if (cbo.CurrentGrid is not null)
            {
                cbo.aaInsertRowNull = true;
                cbo.OnSelectedItem = (dr) =>
                {

                    var grid = cbo.CurrentGrid;

                    if (dr is null)
                    {
                        // A null pick leaves the editor text unchanged.
                        return;
                    }

                    grid.EditorText = CoreCols.GetString("MaBienThe", dr);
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
