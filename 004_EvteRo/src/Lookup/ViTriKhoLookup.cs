/*
 * Lists warehouse locations from S00T_DMViTriKho, narrowed to one warehouse through @MaKho. The
 * parameter starts empty, and OnStartEdit replaces it with the current grid row's MaKho before
 * each edit. A pick writes the location code into the editor and the ViTriKho column.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using C1.Win.C1FlexGrid;
using Sydara.Lookup;
using PrineVo;
using TalriRo;

namespace EvteRo.Lookup
{
    class ViTriKhoLookup : SydaraLookup
    {
        public override Action<SydaraComboBox> OnStartEdit => delegate (SydaraComboBox cbo)
        {
            cbo.UpdateParam("@MaKho", CoreCols.GetString("MaKho", cbo.CurrentGrid));
        };
        protected override string MenuFormList
        {
            get { return "lblS009_DMViTriKho"; }
        }
        public override Action<SydaraComboBox> ConfigureCombo => delegate (SydaraComboBox cbo)
        {
            // The OR branch makes an empty @MaKho return every location: 'K01' returns only K01's
            // rows, while '' returns all of them.
            cbo.AddSQL("SELECT Code = MaViTri,Name=TenViTri_V,MaDay,MaTang,MaKe FROM dbo.S00T_DMViTriKho WHERE MaKho = @MaKho OR @MaKho = ''");
            cbo.AddParams("@MaKho",System.Data.SqlDbType.NVarChar,"");

            if (cbo.CurrentGrid == null)
            {

            }
            else
                cbo.OnSelectedItem = new Action<System.Data.DataRow>(delegate (System.Data.DataRow dr)
                {
                    var grid = cbo.CurrentGrid;
                    if (dr == null)
                    {
                        // Clearing the pick empties only the editor text; the ViTriKho column
                        // keeps its previous value.
                        grid.EditorText = "";
                    }
                    else
                    {
                        grid.EditorText = CoreCols.GetString("Code", dr);
                        CoreCols.SetValue(Cols.ViTriKho, grid, CoreCols.GetString("Code", dr));
                    }
                });
        };
    }
}
