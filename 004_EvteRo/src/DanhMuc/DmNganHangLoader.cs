/*
 * Lists payment methods whose Loai is not 'TM', ordered by Ma, refreshing balances before each
 * read. The default Loai NH is not TM, so new rows pass the list's filter.
 */
using System;
using System.Linq;
using PrineVo;
using System.Windows.Forms;
using TalriRo;
using PrineVo.Reports;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS009_HinhThucTT", "S00F_HinhThucTT")]
    public class DmNganHangLoader : DmSingleLoader
    {
		protected override ActionDMItem Item => 
				Single("S00F_HinhThucTT", S00T_HinhThucTT.Table, "Hình thức thanh toán")
				.WithColID(S00T_HinhThucTT.Ma)
                .WithBeforeSelect(() => {
                    // Updates every row, TM included, with S10F_TonTien_SoQuy evaluated for
                    // tomorrow's date and the row's Ma.
                    Db.ExecNonQuery($@"UPDATE a
                                    SET SoDuQuy = (select dbo.S10F_TonTien_SoQuy(DATEADD(d,1, GETDATE()),a.Ma))
                                    FROM dbo.{S00T_HinhThucTT.Table} a
                                ");
                })
				.WithSQL($"select * from {S00T_HinhThucTT.Table} where Loai <> 'TM' order by Ma")
			.WithDfValue(S00T_HinhThucTT.Loai, "NH");
    }
}
