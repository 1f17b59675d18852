/*
 * Lists S04T_DonDatHangBan_INFO rows for one MaKH that are not marked Huy, newest NgayLap first,
 * with ID1 as Code and ID2 as Name. ConfigureCombo binds @MaKH to the form's cboMaKH combo, and
 * OnStartEdit refreshes it from that combo's SelectedValue each time editing begins.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Sydara.Lookup;
using C1.Win.C1FlexGrid;
using Sydara.Lookup;
using TalriRo;

namespace EvteRo.Lookup
{
    public class DonHangKHLookup : PrineVo.SydaraLookup
    {
        public bool aaInsertRowNull { get; set; }
        public override Action<PrineVo.SydaraComboBox> OnStartEdit => (cbo) =>
        {
            var grd = cbo.CurrentGrid;
            var frm = cbo.FindForm();
            var cboMaKH = FindCombo(frm, "cboMaKH");
            // Re-reading cboMaKH here makes the list match its current value at each edit, not
            // only its value at setup.
            cbo.UpdateParam("@MaKH", cboMaKH.SelectedValue);
        };

        public override Action<PrineVo.SydaraComboBox> ConfigureCombo => cbo =>
        {
            cbo.aaInsertRowNull = this.aaInsertRowNull;
            // NOLOCK reads the table without waiting on locks.
            cbo.AddSQL("SELECT ID1 as Code,ID2 as [Name],NgayLap FROM dbo.S04T_DonDatHangBan_INFO WITH (NOLOCK) WHERE MaKH = @MaKH AND ISNULL(Huy,0) = 0 order by NgayLap DESC ");
            var cboMaKH = FindCombo(cbo.FindForm(), "cboMaKH");
            cbo.AddParams("@MaKH",SqlDbType.NVarChar,cboMaKH);

            if (cbo.CurrentGrid != null)
            {
                cbo.aaInsertRowNull = true;
                // A selection copies only Code into the cell editor; a null row leaves it
                // unchanged.
                cbo.OnSelectedItem = (dr) =>
                {
                    var grid = cbo.CurrentGrid;
                    if (dr == null) return;
                    grid.EditorText = CoreCols.GetString("Code", dr);
                };
            }
            else
            {
                cbo.aaInsertRowNull = this.aaInsertRowNull;
            }
        };
    }

}
