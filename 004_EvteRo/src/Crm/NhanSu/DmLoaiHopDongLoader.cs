/*
 * A settings list for S13T_LoaiHopDong, keyed by MaLoai, where MaLoai is checked for existence. It
 * presets many flag and duration columns on new rows, and it has no combo editor.
 */
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Reports;
using EvteRo.Crm;

namespace EvteRo.Crm.NhanSu
{
    [MenuForm("S13F_LoaiHopDong", "S13F_LoaiHopDong")]
    public class DmLoaiHopDongLoader : DmSingleLoader
    {
        protected override ActionDMItem Item
        {
            get
            {
                // Rows sort by STT, with null treated as 9999, then by MaLoai. The defaults are
                // column/value pairs, for example DonViThoiHan "T" with ThoiHanMacDinh "12",
                // ThoiHanToiDa "0", and SuDung "True".
                return this.Single("S13F_LoaiHopDong", "S13T_LoaiHopDong", "Loại hợp đồng lao động")
                    .WithSQL("select * from dbo.S13T_LoaiHopDong order by isnull(STT, 9999), MaLoai")
                    .WithColID("MaLoai")
                    .WithColCheckExists("MaLoai")
                    .WithDfValue("LaHDLD", "True", "LaThuViec", "False", "CoThoiHan", "True", "DonViThoiHan", "T",
                                 "ThoiHanMacDinh", "12", "ThoiHanToiDa", "0", "MacDinhDongBH", "True",
                                 "MacDinhKhauTru10", "False", "SuDung", "True");
            }
        }
    }
}
