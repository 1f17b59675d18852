/*
 * Configures the cost tree editor over S00T_ChiPhi, with NhomPhi as the parent of MaPhi and
 * TenPhi_V as the label. It fills LoaiPhi before save and counts children through
 * DanhMucs.CountNhomPhi.
 */
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Reports;
using PrineVo.Core.DataFuncs;
using System.Data;
using TalriRo;
using PrineVo.Core;

namespace EvteRo.DanhMuc
{
	[MenuForm("lblS006_DMPhi", "S00F_ChiPhi")]
	public class DmPhiLoader : DmTreeLoader
	{
		protected override ActionDMItem Item
		{
			get
			{
				return base.Tree("S00F_ChiPhi", "S00T_ChiPhi", "")
						.WithColID("MaPhi")
						.WithSQL("select * from dbo.S00T_ChiPhi order by MaPhi")

						.WithTreeCols("NhomPhi", "MaPhi", "TenPhi_V")
                        .WithTreeBeforeSave(row => 
                        {
                            // A missing LoaiPhi is saved as the string "1", not as a number.
                            if (row["LoaiPhi"] == System.DBNull.Value)
                            {
                                row["LoaiPhi"] = "1";
                            }
                        })
						.WithTreeCountChild((g) => DanhMucs.CountNhomPhi(CoreCols.GetString("MaPhi",g))) //MaPhi
						.WithComboEditor("NhomPhi", "LookupNhomPhiLoader")
                        .WithComboEditor("LoaiPhi", "LookupLoaiPhiLoader")
						;
			}
		}

	}
}
