// Opening balances of receivables/payables per partner (lblS00_3DKCongNo), named by the debts
// menu (ModuleCongNo); it works like its sibling DmDkTienLoader (opening cash balances) over the
// table that S00F_DKCongNoCT saves to (S00T_DKCongNoCT).
using System;
using TalriRo;
using PrineVo;

namespace EvteRo.CongNo
{
    [MenuForm("lblS00_3DKCongNo", "S00F_DKCongNoCT")]
    public class DmDkCongNoLoader : DmSingleLoader
    {
        /// <summary>
        /// Every row must name a partner, a customer or a supplier (LookupDoiTuong: every partner in use);
        /// new rows default to last year, as on S00F_DKCongNoCT.
        /// </summary>
        protected override ActionDMItem Item =>
            Single("S00F_DKCongNoCT", "S00T_DKCongNoCT", "Đầu kỳ công nợ")
                .WithSQL("SELECT * FROM dbo.S00T_DKCongNoCT")
                .WithColID("ID")
                .WithColNotNull("MaKH")
                .WithDfValue("Nam", (DateTime.Now.Year - 1).ToString())
                .WithGrid("S00F_DKCongNoCT.g")
                .WithComboEditor("MaKH", "LookupDoiTuong");
    }
}
