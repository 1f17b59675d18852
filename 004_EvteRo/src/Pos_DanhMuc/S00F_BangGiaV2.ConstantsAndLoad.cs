/*
 * Declares static column-name lists, fixed RGB colors and a logger for the form, plus two helpers.
 * One helper returns the trimmed text of txtMaBG, or strID1 when that text is blank. The other
 * loads dtInfo and the item rows from BangGiaRepository, always for strID1 and never for the text
 * box value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvteRo;
using PrineVo;
using NLog;

namespace EvteRo.Pos_DanhMuc
{
    public partial class S00F_BangGiaV2 : SydaraFormEdit, IFormAddTap
    {
        /// <summary>
        /// Static, so every instance of the form shares one logger named after this class.
        /// </summary>
        private static readonly Logger logV2 = LogManager.GetCurrentClassLogger();

        #region Column constants

        /// <summary>
        /// Six column names, kept apart from SaveCols below.
        /// </summary>
        private static readonly string[] ExtraCols = new[]
        {
            "DaDoiGia", "ChenhLech", "GiaGoc", "MaNhom", "CoBan", "Chon"
        };

        /// <summary>
        /// Six column names, none of which appear in ExtraCols.
        /// </summary>
        private static readonly string[] SaveCols = new[]
        {
            "MaBG", "MaHang", "MaDVT", "Gia1", "Huy", "MaHangPrimary"
        };

        #endregion

        #region Color constants

        /// <summary>
        /// Static readonly, so each Color is created once and reused by all instances.
        /// </summary>
        private static readonly Color MauVienThe        = Color.FromArgb(223, 227, 232);
        private static readonly Color MauVienKhoi       = Color.FromArgb(229, 231, 235);
        private static readonly Color MauChuPhu         = Color.FromArgb(107, 114, 128);
        private static readonly Color MauChonNen        = Color.FromArgb(239, 246, 255);
        private static readonly Color MauChonChu        = Color.FromArgb(30, 64, 175);
        private static readonly Color MauChuaLuuNen     = Color.FromArgb(255, 251, 235);
        private static readonly Color MauChuaLuuChu     = Color.FromArgb(146, 64, 14);
        private static readonly Color MauDaLuuNen       = Color.FromArgb(236, 253, 245);
        private static readonly Color MauDaLuuChu       = Color.FromArgb(4, 120, 87);
        private static readonly Color MauTang           = Color.FromArgb(4, 120, 87);
        private static readonly Color MauGiam           = Color.FromArgb(185, 28, 28);
        private static readonly Color MauXemTruoc       = Color.FromArgb(30, 58, 138);
        private static readonly Color MauLoi            = Color.FromArgb(185, 28, 28);

        #endregion

        #region Helper: resolve ID

        /// <summary>Resolve target id: mã nhập nếu có, trống thì dùng strID1.</summary>
        private string ResolveMaBG() =>
            string.IsNullOrEmpty(txtMaBG.Text.Trim()) ? strID1 : txtMaBG.Text.Trim();

        /// <summary>Load dtInfo + dtItem.</summary>
        private void LoadBangGia()
        {
            dtInfo = BangGiaRepository.LoadInfo(strID1);
            // If LoadInfo returns null, the null-conditional skips AcceptChanges and dtInfo stays
            // null.
            dtInfo?.AcceptChanges();
            // Items are loaded for the same strID1 as dtInfo, so the two stay in step.
            Entity.dtItem = BangGiaRepository.LoadItemsV2(strID1, true);
        }

        #endregion
    }
}
