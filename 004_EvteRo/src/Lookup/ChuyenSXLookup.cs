/*
 * Fills a combo from S06T_ChuyenSX rows whose huy is 0 or null, with MaChuyen as Code and
 * TenChuyen_V as Name. Inside a grid an empty row is always allowed, and a selection writes Code
 * to the cell editor and Name to the TenChuyen column. Outside a grid, the aaInsertRowNull
 * property decides.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using C1.Win.C1FlexGrid;
using Sydara.Lookup;
using TalriRo;
using PrineVo;
using Sydara.Lookup;

namespace EvteRo.Lookup
{
    public class ChuyenSXLookup : SydaraLookup
    {
        public bool aaInsertRowNull { get; set; }
        public override Action<SydaraComboBox> ConfigureCombo => cbo => {
            cbo.aaInsertRowNull = this.aaInsertRowNull;
            cbo.DataSource = GetCodeName_ChuyenSX();

            if (cbo.CurrentGrid != null)
            {
                // A grid host overrides the value copied from the property just above.
                cbo.aaInsertRowNull = true;
                cbo.OnSelectedItem = (dr) =>
                {
                    var grid = cbo.CurrentGrid;
                    // A null row leaves the cell as it is.
                    if (dr == null) return;
                    grid.EditorText = CoreCols.GetString("Code", dr);
                    CoreCols.SetValue("TenChuyen", grid, CoreCols.GetString("Name", dr) );
                }; 
            }
            else
            {
                cbo.aaInsertRowNull = this.aaInsertRowNull;
            }
        };

        DataTable GetCodeName_ChuyenSX()
        {
            return PrineVo.Db.QueryReturnTable("SELECT Code = MaChuyen, Name = TenChuyen_V FROM S06T_ChuyenSX WHERE isnull(huy,0) = 0");
        }
    }

}
