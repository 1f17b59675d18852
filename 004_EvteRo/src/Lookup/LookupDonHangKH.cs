/*
 * Lookup editor that lists S04T_DonDatHangBan_INFO rows for a single MaKH, skipping rows where Huy
 * is set, newest NgayLap first. GridStartEdit re-reads the form's cboMaKH combo before each grid
 * edit, so the list follows the customer chosen on the form.
 */
using System.Linq;
using Sydara.Lookup;
using LookupAttribute = Sydara.Lookup.LookupAttribute;
using LookupColumnAttribute = Sydara.Lookup.LookupColumnAttribute;
using PrineVo;
using C1.Win.C1FlexGrid;
using TalriRo;
using EvteRo.Pos_DanhMuc;
using PrineVo.Sync;
using EvteRo.DataSync;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using EvteRo;
using PrineVo.Core;
using EvteRo;
using PrineVo;
using EvteRo;
using EvteRo;
using EvteRo;
using PrineVo.Controls;
using System.Windows.Forms;
using System.Data;

namespace EvteRo.Lookup
{
    [LookupAttribute]
    public class LookupDonHangKH : LookupEditor
    {
        public override void GridStartEdit()
        {
            var cboMaKH = cbo.FindCombo("cboMaKH");
            // The parameter is copied at each edit rather than once at Setup, so later changes to
            // cboMaKH are picked up.
            cbo.UpdateParam("@MaKH", cboMaKH.SelectedValue);
        }
        public override void Setup()
        {
            // ID1 and ID2 are exposed as Code and Name. ISNULL treats a null Huy as 0, so such
            // rows are kept.
            cbo.AddSQL("SELECT ID1 as Code,ID2 as [Name],NgayLap FROM dbo.S04T_DonDatHangBan_INFO WITH (NOLOCK) WHERE MaKH = @MaKH AND ISNULL(Huy,0) = 0 order by NgayLap DESC ");
            cbo.AddParams("@MaKH", System.Data.SqlDbType.NVarChar, cbo.FindCombo("cboMaKH"));
            // The blank row is added only in grid use.
            if (cbo.CurrentGrid != null)
            {
                cbo.aaInsertRowNull = true;
            }
        }
    }
}
