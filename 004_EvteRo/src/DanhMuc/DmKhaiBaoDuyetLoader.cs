/*
 * Builds the approval-declaration item keyed by RowID, with LoaiCT required and combo editors for
 * LoaiCT and tblInfo. GetDefaultItem is public and static, so callers can build the same item with
 * their own SQL.
 */
using TalriRo;
using PrineVo;

namespace EvteRo.DanhMuc
{
	[MenuForm("lblsys_Approvers", "S00F_KhaiBaoDuyet")]
	public class DmKhaiBaoDuyetLoader : DmSingleLoader
	{
		public static ActionDMItem GetDefaultItem(string sql)
		{
			return SingleItem("S00F_KhaiBaoDuyet", "S00T_KhaiBaoDuyet", "Khai báo xét duyệt")
						.WithColID("RowID").WithColNotNull(S00T_KhaiBaoDuyet.LoaiCT)
						.WithComboEditor(S00T_KhaiBaoDuyet.LoaiCT, "LookupApprovalNghiepVu")
						.WithComboEditor("tblInfo", "LookupApprovalTableName")
						.WithSQL(sql);
		}

		protected override ActionDMItem Item => GetDefaultItem("");
    }
}
