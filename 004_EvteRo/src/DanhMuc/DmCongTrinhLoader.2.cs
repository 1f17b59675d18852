/*
 * Configures the project tree editor over S00T_DMCongTrinh. NhomCT is the parent of MaCT and TenCT
 * is the label. Child counts come from DanhMucs.CountNhomCT, and the parent is picked with a
 * LookupDuAn combo.
 */
using TalriRo.Dynamics;
using PrineVo.Reports;
using PrineVo;
using System.Data;
using TalriRo;

namespace EvteRo.DanhMuc
{
    [MenuForm("S00F_DMCongTrinh", "S00F_DMCongTrinh")]
    public class DmCongTrinhLoader : DmTreeLoader
    {
        protected override ActionDMItem Item
        {
            get
            {
                return base.Tree("S00F_DMCongTrinh", "S00T_DMCongTrinh", "")
                        .WithColID("MaCT")
                        .WithSQL("SELECT * FROM dbo.S00T_DMCongTrinh")
                        .WithTreeCols("NhomCT", "MaCT", "TenCT")
                        .WithTreeBeforeSave(row => { 
                            // A row saved with no SuDung value is stored as in use, while an
                            // explicit false is kept.
                            if (row["SuDung"] == System.DBNull.Value)
                            {
                                row["SuDung"] = true;
                            }
                        })
                        .WithTreeCountChild((g) => DanhMucs.CountNhomCT(CoreCols.GetString("MaCT", g))) //MaCT
                        .WithComboEditor("NhomCT", "LookupDuAn")
                        ;
            }
        }

    }
}
