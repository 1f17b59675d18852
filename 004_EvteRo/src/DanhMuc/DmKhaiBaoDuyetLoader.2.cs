/*
 * Builds the approval-setup list in a public static method that takes the SQL string. The menu
 * form's Item calls it with an empty string, and a caller can pass its own query.
 */
using PrineVo;
using EvteRo.DanhMuc.Templates;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblsys_Approvers", "S00F_KhaiBaoDuyet")]
    public class DmKhaiBaoDuyetLoader : DmSingleLoader
    {
        public static ActionDMItem GetDefaultItem(string sql)
        {
            return SingleItem("S00F_KhaiBaoDuyet", "S00T_KhaiBaoDuyet", "Khai báo xét duyệt")
                .WithColID("RowID").WithColNotNull("LoaiCT").WithComboEditor("LoaiCT", nameof(LookupApprovalNghiepVu))
                .WithComboEditor("tblInfo", nameof(LookupApprovalTableName)).WithSQL(sql);
        }
        protected override ActionDMItem Item => GetDefaultItem("");
    }
}
