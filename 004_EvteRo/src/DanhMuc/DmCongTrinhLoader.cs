/*
 * Builds a tree of projects from S00T_DMCongTrinh, keyed by MaCT, with NhomCT as parent column and
 * TenCT as text.
 */
using TalriRo;
using PrineVo;
using System;
using System.Data;

namespace EvteRo.DanhMuc
{

    [MenuForm("S00F_DMCongTrinh", "S00F_DMCongTrinh")]
    public class DmCongTrinhLoader : DmTreeLoader
    {
        protected override ActionDMItem Item => Tree(frmID:"S00F_DMCongTrinh", tableName: "S00T_DMCongTrinh",tableTitle: "")
.WithColID("MaCT").WithSQL("SELECT * FROM dbo.S00T_DMCongTrinh")
.WithTreeCols("NhomCT", "MaCT", "TenCT")
.WithTreeBeforeSave(row =>
{
    // A row saved without SuDung is stored as true; an explicit false is kept.
    if (DBNull.Value.Equals(row["SuDung"]))
        row["SuDung"] = true;
})
.WithTreeCountChild(g => DanhMucs.CountNhomCT(CoreCols.GetString("MaCT", g)))
.WithComboEditor("NhomCT", "LookupDuAn");
    }
}
