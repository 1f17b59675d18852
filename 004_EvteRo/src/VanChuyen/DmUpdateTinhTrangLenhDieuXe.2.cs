/*
 * Opens an editable grid on LG_LenhDieuXe_INFO showing only ID1, ID2 and TrangThaiCT, keyed on
 * ID1, where TrangThaiCT is chosen through the LookupTrangThaiLenhDieuXe combo.
 */
using TalriRo;
using PrineVo;

namespace EvteRo.VanChuyen
{
    public class DmUpdateTinhTrangLenhDieuXe : DmSingleLoader
    {
        protected override ActionDMItem Item => 
            this.Single("LG_TTLenhDieuXe", "LG_LenhDieuXe_INFO", "Cập nhật tình trạng LDX")
                .WithGrid("LG_TTLenhDieuXe.g")
                .WithSQL("Select ID1,ID2,TrangThaiCT from LG_LenhDieuXe_INFO")
                .WithColID("ID1")
                .WithComboEditor("TrangThaiCT", "LookupTrangThaiLenhDieuXe");
    }
}
