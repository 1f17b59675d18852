/*
 * Opens the S13F_NgayLe form directly from the menu instead of a generated list.
 */
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.Crm.NhanSu
{
    [MenuForm("S13F_NgayLe", "S13F_NgayLe")]
    public class DmNgayLeLoader : BaseFormLoader
    {
        public override Form CreateForm()
        {
            return new S13F_NgayLe();
        }
    }
}
