/*
 * Loads one goods or service record into the form's info table and routes field-change events to
 * layout work. When the lookup by base.strID1 finds nothing, the form starts from a blank row with
 * defaults. The title handlers rebuild the header, and the content and side handlers re-place
 * their own layout inside its scrolling panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using EvteRo;

namespace EvteRo.Pos_DanhMuc
{
    /// <summary>
    /// Hàng hóa / Dịch vụ — một bản ghi.
    /// </summary>
    public partial class S00F_HangHoa : SydaraFormEdit, IFormAddTap
    {
        private static readonly Color MauDongMoi = Color.FromArgb(241, 248, 242);
        private static readonly Color MauDongChon = Color.FromArgb(241, 246, 254);

        private void NapThongTin()
        {
            base.dtInfo = HangHoaRepository.LoadThongTin(base.strID1);
            // Thêm hàng hóa — mặc định SuDung = 1, TinhTonKho = 1.
            if (base.dtInfo.Rows.Count == 0)
            {
                // The blank row has to exist first, because the defaults are written through
                // base.Entity.drInfo and not into the table directly.
                base.dtInfo.Rows.Add();
                CoreCols.SetValue("SuDung", base.Entity.drInfo, true);
                CoreCols.SetValue("TinhTonKho", base.Entity.drInfo, true);
            }
        }

        /// <summary>
        /// All four title handlers call CapNhatTieuDe, so a change in any watched field rebuilds
        /// the whole title.
        /// </summary>
        private void TieuDe1_Changed(object s, EventArgs e) => CapNhatTieuDe();
        private void TieuDe2_Changed(object s, EventArgs e) => CapNhatTieuDe();
        private void TieuDe3_Changed(object s, EventArgs e) => CapNhatTieuDe();
        private void TieuDe4_Changed(object s, EventArgs e) => CapNhatTieuDe();

        /// <summary>
        /// Each group passes its own pair: the content handlers re-place layNoiDung in stkTrang,
        /// and the side handlers re-place layBen in stkBen.
        /// </summary>
        private void NoiDung1_Changed(object s, EventArgs e) => DatTrongPanelCuon(layNoiDung, stkTrang);
        private void NoiDung2_Changed(object s, EventArgs e) => DatTrongPanelCuon(layNoiDung, stkTrang);
        private void Ben1_Changed(object s, EventArgs e) => DatTrongPanelCuon(layBen, stkBen);
        private void Ben2_Changed(object s, EventArgs e) => DatTrongPanelCuon(layBen, stkBen);
    }
}
