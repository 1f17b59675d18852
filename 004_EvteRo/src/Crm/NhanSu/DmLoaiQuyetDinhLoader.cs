/*
 * A settings list for S13T_LoaiQuyetDinh, keyed by MaLoai, where MaLoai is checked for existence.
 * On new rows every change flag starts "False", Nhom starts "VITRI", and SuDung starts "True".
 */
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Reports;
using EvteRo.Crm;

namespace EvteRo.Crm.NhanSu
{
    [MenuForm("S13F_LoaiQuyetDinh", "S13F_LoaiQuyetDinh")]
    public class DmLoaiQuyetDinhLoader : DmSingleLoader
    {
        protected override ActionDMItem Item
        {
            get
            {
                // Null STT sorts as 9999, so unnumbered types sort last and then by MaLoai.
                return this.Single("S13F_LoaiQuyetDinh", "S13T_LoaiQuyetDinh", "Loại quyết định nhân sự")
                    .WithSQL("select * from dbo.S13T_LoaiQuyetDinh order by isnull(STT, 9999), MaLoai")
                    .WithColID("MaLoai")
                    .WithColCheckExists("MaLoai")
                    .WithDfValue("Nhom", "VITRI", "DoiLuong", "False", "DoiChucVu", "False", "DoiBoPhan", "False",
                                 "CoThoiHan", "False", "PhatSinhTien", "False", "SuDung", "True");
            }
        }
    }
}
