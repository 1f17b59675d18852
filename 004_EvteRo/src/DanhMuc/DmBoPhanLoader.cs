/*
 * Defines the S00T_BoPhan tree list, keyed by MaBoPhan with BPCha as the parent column, and marks
 * root rows before each save. Child counts come from DanhMucs.CountNhomBoPhan.
 */
using PrineVo;
using System.Data;
using System.Linq;
using System.Text;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS005_BoPhan", "S00F_BoPhan")]
    public class DmBoPhanLoader : DmTreeLoader
    {
        protected override ActionDMItem Item => Tree("S00F_BoPhan", "S00T_BoPhan", "")
                            .WithColID("MaBoPhan")
                            .WithSQL(@"select * from dbo.S00T_BoPhan order by MaBoPhan")
                            .WithTreeCols("BPCha", "MaBoPhan", "TenBoPhan_V")
                            .WithTreeBeforeSave((row) =>
                            {
                                // An empty BPCha sets IsParent true; any other value sets it
                                // false.
                                row["IsParent"] = string.IsNullOrEmpty(row.GetString("BPCha"));
                            })
                            .WithTreeCountChild(g => DanhMucs.CountNhomBoPhan(g.GetString("MaBoPhan")))
                            .WithComboEditor("BPCha", "LookupBoPhan")
                            .WithComboEditor("BranchID", "LookupChiNhanh");
    }
}
