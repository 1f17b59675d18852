using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PrineVo.Forms;

namespace EvteRo.CongNo.CongNoKhachHangOverview
{
    /// <summary>
    /// Ánh xạ loại chứng từ (raw Ma_CT) → kind + tên hiển thị tiếng Việt + mở
    /// chứng từ nguồn.
    /// </summary>
    internal static class CongNoLoaiCT
    {
        /// <summary>
        /// All three sets ignore case, so "hdbh" matches "HDBH".
        /// </summary>
        private static readonly HashSet<string> HoaDon = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { "HDBH", "HDBS", "HDBL", "HDBLe" };
        private static readonly HashSet<string> PhieuThu = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { "TCN", "TKH", "TTK", "TTH", "TBT", "Thu" };
        private static readonly HashSet<string> PhieuChi = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { "CCN", "CKH", "CTK", "CTH", "CBT", "Chi" };

        /// <summary>Phân loại kind theo mã chứng từ; mã khác xếp theo chiều tăng/giảm.</summary>
        public static CongNoVoucherKind Classify(string loaiCT, bool isTang)
        {
            // A null code matches no set and is classified only by direction.
            string code = loaiCT ?? string.Empty;
            if (HoaDon.Contains(code)) return CongNoVoucherKind.HoaDon;
            if (PhieuThu.Contains(code)) return CongNoVoucherKind.PhieuThu;
            if (PhieuChi.Contains(code)) return CongNoVoucherKind.PhieuChi;
            // Unknown codes count as an upward adjustment when isTang is true, and as a deduction
            // otherwise.
            return isTang ? CongNoVoucherKind.DieuChinhTang : CongNoVoucherKind.GiamTru;
        }

        /// <summary>Tên hiển thị tiếng Việt cho cột Loại chứng từ.</summary>
        public static string DisplayName(string loaiCT, CongNoVoucherKind kind)
        {
            if (kind == CongNoVoucherKind.HoaDon) return "Hóa đơn";
            if (kind == CongNoVoucherKind.PhieuThu) return "Phiếu thu";
            // A payment code is labelled "Phiếu chi" even when the kind passed in is different.
            if (kind == CongNoVoucherKind.PhieuChi || PhieuChi.Contains(loaiCT ?? string.Empty)) return "Phiếu chi";
            if ("PTH".Equals(loaiCT, StringComparison.OrdinalIgnoreCase)) return "Trả hàng";
            if ("CNDK".Equals(loaiCT, StringComparison.OrdinalIgnoreCase)) return "Công nợ đầu kỳ";
            // An unrecognised code is shown as its raw text. Only null or empty becomes "Chứng
            // từ"; whitespace-only text is kept as is.
            return string.IsNullOrEmpty(loaiCT) ? "Chứng từ" : loaiCT;
        }

        /// <summary>
        /// Mở chứng từ nguồn theo (Ma_CT, ID1) qua ViewProvider —
        /// không làm gì khi thiếu ID1.
        /// </summary>
        public static void Open(string loaiCT, string id1)
        {
            // Nothing opens without an ID1, and nothing opens when ViewProvider.Instance is null.
            if (string.IsNullOrWhiteSpace(id1)) return;
            // A blank type opens as "HDBH". Both values are trimmed before the call.
            PrineVo.Forms.ViewProvider.Instance?.ShowChungTu(
                string.IsNullOrWhiteSpace(loaiCT) ? "HDBH" : loaiCT.Trim(), id1.Trim());
        }
    }
}
