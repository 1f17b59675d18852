/*
 * A settings list for S13T_KyHieuCong, keyed by KyHieu, where KyHieu is checked for existence. New
 * rows get preset values, and Nhom is chosen from the LookupNsNhomCong combo.
 */
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Reports;
using EvteRo.Crm;

namespace EvteRo.Crm.NhanSu
{
    [MenuForm("S13F_KyHieuCong", "S13F_KyHieuCong")]
    public class DmKyHieuCongLoader : DmSingleLoader
    {
        protected override ActionDMItem Item
        {
            get
            {
                // A null STT sorts as 9999, so unnumbered symbols come after numbered ones and
                // then fall back to KyHieu order. The defaults are column/value pairs, for example
                // Nhom "TT" and SoCong "1".
                return this.Single("S13F_KyHieuCong", "S13T_KyHieuCong", "Ký hiệu chấm công")
                    .WithSQL("select * from dbo.S13T_KyHieuCong order by isnull(STT, 9999), KyHieu")
                    .WithColID("KyHieu")
                    .WithColCheckExists("KyHieu")
                    .WithDfValue("Nhom", "TT", "SoCong", "1", "CongHuongLuong", "1", "SoNgayPhep", "0", "SuDung", "True")
                    .WithComboEditor("Nhom", "LookupNsNhomCong");
            }
        }
    }
}
