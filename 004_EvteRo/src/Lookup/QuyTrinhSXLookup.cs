/*
 * Binds a combo to the stored procedure S06S_GetCodeName_QuyTrinhSX, filtered by @MaTP. The
 * parameter is first tied to the form's cboMaTP combo and is then refreshed from its SelectedValue
 * each time editing begins. Inside a grid, an empty row is always allowed, and a selection writes
 * Code to the editor and TenQuyTrinh to the grid column of the same name.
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
    public class QuyTrinhSXLookup : SydaraLookup
    {
        public bool aaInsertRowNull { get; set; }
        public override Action<PrineVo.SydaraComboBox> OnStartEdit => (cbo) =>
        {
            AdaGrid grd = cbo.CurrentGrid;
            var frm = cbo.FindForm();
            var cbotp = FindCombo(frm, "cboMaTP");
            // Re-reads cboMaTP at each edit, so the list follows its current value.
            cbo.UpdateParam("@MaTP", cbotp.SelectedValue);
        };
        public override Action<SydaraComboBox> ConfigureCombo => cbo =>
        {
            cbo.aaInsertRowNull = this.aaInsertRowNull;

            cbo.AddStore("S06S_GetCodeName_QuyTrinhSX");
            var cboMaTP = FindCombo(cbo.FindForm(), "cboMaTP");
            cbo.AddParams("@MaTP", SqlDbType.NVarChar, cboMaTP);

            if (cbo.CurrentGrid != null)
            {
                cbo.aaInsertRowNull = true;
                cbo.OnSelectedItem = (dr) =>
                {
                    var grid = cbo.CurrentGrid;
                    // A null row leaves the cell unchanged.
                    if (dr == null) return;
                    grid.EditorText = CoreCols.GetString("Code", dr);
                    CoreCols.SetValue("TenQuyTrinh", grid, CoreCols.GetString("TenQuyTrinh", dr));
                }; 
            }
            else
            {
                cbo.aaInsertRowNull = this.aaInsertRowNull;
            }
        };
    }

}
