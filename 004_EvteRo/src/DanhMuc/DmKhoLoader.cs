/*
 * Defines the S00T_DMKho warehouse tree list, keyed by MaKho under MaKhoCha. Null KhoMacDinh
 * values are defaulted to false before save. Because Item is expression-bodied, the builder reruns
 * on every access and reads CurrentUser again each time.
 */
using TalriRo;
using PrineVo;
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS007_DMKho", "S00F_DMKho")]
    public class DmKhoLoader: DmTreeLoader
    {
        protected override ActionDMItem Item => Tree("S00F_DMKho", "S00T_DMKho", "")
                            .WithColID("MaKho")
                            .WithSQL(@"select * from dbo.S00T_DMKho order by MaKho")
                            .WithTreeCols("MaKhoCha", "MaKho", "TenKho_V")
                            .WithTreeBeforeSave((row) =>
                            {
                                // Only DBNull is replaced; a row that already holds true or false
                                // keeps it.
                                if (DBNull.Value.Equals(row["KhoMacDinh"]))
                                {
                                    row["KhoMacDinh"] = false;
                                }
                            })
                            .WithDfValue("NguoiTao", CurrentUser.User, "MaCNBP", CurrentUser.MaCNBP)
                            .WithTreeCountChild((g) => DanhMucs.CountNhomKho(g.GetString("MaKho")))
                            .WithComboEditor("MaKhoCha", "LookupKho");
    }
}
