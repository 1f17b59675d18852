/*
 * Plain data holders for a customer debt dashboard: a profile of text fields, and a metrics
 * summary whose closing debt is derived from its four amounts. The summary also carries document
 * counts and the period bounds.
 */
using System;

namespace EvteRo.CongNo.CongNoKhachHangOverview
{
    /// <summary>
    /// Model describing a customer profile for the CongNo dashboard.
    /// </summary>
    public sealed class CongNoCustomerProfile
    {
        /// <summary>
        /// Every profile field starts as an empty string rather than null.
        /// </summary>
        public string MaKH { get; set; } = string.Empty;
        public string TenKH { get; set; } = string.Empty;
        public string NhomKH { get; set; } = string.Empty;
        public string MaSoThue { get; set; } = string.Empty;
        public string DienThoai { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public string DiaChi { get; set; } = string.Empty;
    }

    /// <summary>
    /// Model containing metrics for the CongNo dashboard.
    /// </summary>
    public sealed class CongNoMetricsSummary
    {
        public decimal NoDauKy { get; set; }
        public decimal PSTang { get; set; }
        public decimal ThuTien { get; set; }
        public decimal GiamTru { get; set; }

        /// <summary>
        /// Recomputed on every read rather than stored. For example, 100 + 50 − 30 − 5 = 115.
        /// </summary>
        public decimal NoCuoiKy => NoDauKy + PSTang - ThuTien - GiamTru;

        public int SoHoaDon { get; set; }
        public int SoPhieuThu { get; set; }

        public DateTime TuNgay { get; set; }
        public DateTime DenNgay { get; set; }
    }
}
