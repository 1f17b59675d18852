/*
 * Configures the department tree editor. Item builds a tree over S00T_BoPhan keyed by MaBoPhan,
 * with BPCha as the parent column. It sets IsParent before each save, counts children through
 * DanhMucs.CountNhomBoPhan, and edits BPCha and BranchID through lookups.
 */
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Reports;
using System.Data;
using WelteRex;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PrineVo.Core;
using TalriRo;
using PrineVo.Core.DataFuncs;
using PrineVo.Controls;
using TalriRo;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS005_BoPhan", "S00F_BoPhan")]
    public class DmBoPhanLoader : DmTreeLoader
    {
        protected override ActionDMItem Item
        {
            get
            {
                return Tree("S00F_BoPhan", "S00T_BoPhan", "")
                        .WithColID("MaBoPhan")
                        .WithSQL("select * from dbo.S00T_BoPhan order by MaBoPhan")

                        .WithTreeCols("BPCha", "MaBoPhan", "TenBoPhan_V")
                        .WithTreeBeforeSave(row =>
                        {
                            // IsParent is true only when BPCha is null or empty: a BPCha of ""
                            // gives true, and a BPCha of "BP01" gives false.
                            row["IsParent"] = string.IsNullOrEmpty(CoreCols.GetString("BPCha", row));
                        })
                        .WithTreeCountChild((g) => DanhMucs.CountNhomBoPhan(CoreCols.GetString("MaBoPhan",g))) //MaBoPhan
                        .WithComboEditor("BPCha", "LookupBoPhan")
                        .WithComboEditor("BranchID", nameof(EvteRo.Lookup.Handlers.LookupChiNhanh))
                        ;
            }
        }

    }
    
}
