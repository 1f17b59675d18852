/*
 * Opens the payment-method list showing S00T_HinhThucTT rows whose Loai is not 'TM', ordered by
 * Ma, and pairs Loai with NH.
 */
using System;
using PrineVo;
using EvteRo.DanhMuc.Templates;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS009_HinhThucTT", "S00F_HinhThucTT")]
    public class DmNganHangLoader : DmSingleLoader
    {
        protected override ActionDMItem Item => Single("S00F_HinhThucTT", "S00T_HinhThucTT", "Hình thức thanh toán")
            .WithColID("Ma")
            .WithBeforeSelect(() =>
            {
                // Recomputes SoDuQuy for every row by calling S10F_TonTien_SoQuy with the row's Ma
                // and the date one day after now.
                Db.ExecNonQuery(@"UPDATE a
                                    SET SoDuQuy = (select dbo.S10F_TonTien_SoQuy(DATEADD(d,1, GETDATE()),a.Ma))
                                    FROM dbo.S00T_HinhThucTT a
                                ");
            })
			.WithSQL("select * from S00T_HinhThucTT where Loai <> 'TM' order by Ma").WithDfValue("Loai", "NH");
    }
}
