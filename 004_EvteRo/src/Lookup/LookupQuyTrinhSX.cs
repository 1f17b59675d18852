/*
 * Lookup editor backed by S06S_GetCodeName_QuyTrinhSX, filtered by @MaTP. GridStartEdit copies the
 * form's cboMaTP selection into that parameter before each grid edit, so the list follows the
 * current MaTP.
 */
using Sydara.Lookup;
using EvteRo;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using PrineVo.Core;
using PrineVo;
using C1.Win.C1FlexGrid;
using System.Data;

namespace EvteRo.Lookup
{
    [Sydara.Lookup.LookupAttribute]
    public class LookupQuyTrinhSX : LookupEditor
    {
        public override void GridStartEdit()
        {
            var cboMaTP = cbo.FindCombo("cboMaTP");
            cbo.UpdateParam("@MaTP", cboMaTP.SelectedValue);
        }
        public override void Setup()
        {
            cbo.AddStore("S06S_GetCodeName_QuyTrinhSX");
            // The initial value here is replaced by GridStartEdit before each grid edit.
            cbo.AddParams("@MaTP", System.Data.SqlDbType.NVarChar, cbo.FindCombo("cboMaTP"));
            if (cbo.CurrentGrid != null)
            {
                cbo.aaInsertRowNull = true;
                // TenQuyTrinh is bound from the result column of the same name.
                cbo.WithBindColToGrid("TenQuyTrinh", "TenQuyTrinh");
            }
        }
    }
}
