/*
 * Configures the warehouse tree editor over S00T_DMKho, with MaKhoCha as the parent of MaKho. It
 * fills KhoMacDinh before saving, gives new rows NguoiTao and MaCNBP from the current user, and
 * takes child counts from DanhMucs.CountNhomKho.
 */
using TalriRo;
using TalriRo.Dynamics;
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS007_DMKho", "S00F_DMKho")]
    public class DmKhoLoader : DmTreeLoader
    {
        protected override ActionDMItem Item
        {
            get
            {
                // Because Item is a getter, the chain is rebuilt on every access, so the defaults
                // read CurrentUser at that moment.
                return Tree("S00F_DMKho", "S00T_DMKho", "")
                        .WithColID("MaKho")
                        .WithSQL("select * from dbo.S00T_DMKho order by MaKho")

                        .WithTreeCols("MaKhoCha", "MaKho", "TenKho_V")
                        .WithTreeBeforeSave(row =>
                        {
                            // A DBNull KhoMacDinh becomes false, so a row saved without touching
                            // the flag stores false.
                            if (DBNull.Value.Equals(row["KhoMacDinh"]))
                            {
                                row["KhoMacDinh"] = false;
                            }

                        })
                        .WithDfValue("NguoiTao", CurrentUser.User,
                            "MaCNBP", CurrentUser.MaCNBP)
                        .WithTreeCountChild((g) =>DanhMucs.CountNhomKho(CoreCols.GetString("MaKho", g))) //MaKho
                        .WithComboEditor("MaKhoCha", "LookupKho");
            }
        }

    }

}
