/*
 * A settings list for S13T_KhoanLuong, keyed by MaKhoan, where MaKhoan is checked for existence.
 * New rows get preset values, and Loai is edited through the LookupNsLoaiKhoan combo.
 */
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Reports;
using EvteRo.Crm;

namespace EvteRo.Crm.NhanSu
{
    [MenuForm("S13F_KhoanLuong", "S13F_KhoanLuong")]
    public class DmKhoanLuongLoader : DmSingleLoader
    {
        protected override ActionDMItem Item
        {
            get
            {
                // Rows sort with Loai = 'KT' after every other Loai, then by STT, where a null STT
                // counts as 9999 so unnumbered rows come last, then by MaKhoan. WithDfValue takes
                // column/value pairs, so Loai defaults to "PC" and SoTienMacDinh to "0".
                return this.Single("S13F_KhoanLuong", "S13T_KhoanLuong", "Khoản lương (phụ cấp, khấu trừ)")
                    .WithSQL("select * from dbo.S13T_KhoanLuong order by case when Loai = 'KT' then 1 else 0 end, isnull(STT, 9999), MaKhoan")
                    .WithColID("MaKhoan")
                    .WithColCheckExists("MaKhoan")
                    .WithDfValue("Loai", "PC", "TheoCong", "False", "ChiuThue", "True", "TinhBH", "False", "SoTienMacDinh", "0", "SuDung", "True")
                    .WithComboEditor("Loai", "LookupNsLoaiKhoan");
            }
        }
    }
}
