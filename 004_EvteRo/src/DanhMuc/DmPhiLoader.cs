/*
 * Defines the S00T_ChiPhi cost tree list, keyed by MaPhi and grouped under NhomPhi. Child counts
 * come from DanhMucs.CountNhomPhi.
 */
using TalriRo;
using PrineVo;
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS006_DMPhi", "S00F_ChiPhi")]
    public class DmPhiLoader: DmTreeLoader
    {
        protected override ActionDMItem Item => Tree("S00F_ChiPhi", "S00T_ChiPhi", "")
                            .WithColID("MaPhi")
                            .WithSQL(@"select * from dbo.S00T_ChiPhi order by MaPhi")
                            .WithTreeCols("NhomPhi", "MaPhi", "TenPhi_V")
                            .WithTreeBeforeSave((row) =>
                            {
                                // A DBNull LoaiPhi is saved as the string "1". Any value already
                                // present is left unchanged.
                                if (DBNull.Value.Equals(row["LoaiPhi"]))
                                {
                                    row["LoaiPhi"] = "1";
                                }
                            })
                            .WithTreeCountChild((g) => DanhMucs.CountNhomPhi(g.GetString("MaPhi")))
                            .WithComboEditor("NhomPhi", "LookupNhomPhiLoader")
                            .WithComboEditor("LoaiPhi", "LookupLoaiPhiLoader");
    }
}
