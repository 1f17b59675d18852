using System.Windows.Forms;
using PrineVo;

namespace EvteRo.Pos_GiaCong
{
    /// <summary>
    /// The works catalog (S00T_DMCongTrinh) as an entry of the processing module; it opens the
    /// same tree catalog as the catalog module.
    /// </summary>
    [MenuForm("lblS1003_DMCongTrinh", "S00F_DMCongTrinh")]
    public class S08F_DMCongTrinh : BaseFormLoader
    {
        public override Form CreateForm() => new EvteRo.DanhMuc.DmCongTrinhLoader().CreateForm();
    }
}
