/*
 * Edits business operations keyed by MaNVu, filling UserTao and MaCNBP from the current user and
 * offering the same LookupApprovalTableName combo for both TableInfo and TableItem.
 */
using TalriRo;
using PrineVo;
using Newtonsoft.Json.Linq;
using System;

namespace EvteRo.DanhMuc
{
	[MenuForm("lblS00F_NghiepVu", "S00F_NghiepVu")]
	public class DmNghiepVuLoader : DmSingleLoader
	{
		protected override ActionDMItem Item => Single("S00F_NghiepVu", S00T_NghiepVu.Table, "Nghiệp vụ")
			.WithColID("MaNVu")
			.WithDfValue(S00T_NghiepVu.UserTao, CurrentUser.User,
				S00T_NghiepVu.MaCNBP, CurrentUser.MaCNBP)
			.WithComboEditor(S00T_NghiepVu.TableInfo, "LookupApprovalTableName")
			.WithComboEditor(S00T_NghiepVu.TableItem, "LookupApprovalTableName");
    }
}
