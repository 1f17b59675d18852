/*
 * Opens the operation list keyed by MaNVu, pairing UserTao and MaCNBP with the current user's
 * values. The columns named by SoPhieuDeNghi.TableInfo and TableItem share one lookup.
 */
using System;
using PrineVo;
using EvteRo.DanhMuc.Templates;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS00F_NghiepVu", "S00F_NghiepVu")]
    public class DmNghiepVuLoader : DmSingleLoader
    {
        protected override ActionDMItem Item => Single("S00F_NghiepVu", "S00T_NghiepVu", "Nghiệp vụ").WithColID("MaNVu").WithDfValue("UserTao", CurrentUser.User, "MaCNBP", CurrentUser.MaCNBP)
            .WithComboEditor(nameof(SoPhieuDeNghi.TableInfo), nameof(LookupApprovalTableName)).WithComboEditor(nameof(SoPhieuDeNghi.TableItem), nameof(LookupApprovalTableName));
    }
}
