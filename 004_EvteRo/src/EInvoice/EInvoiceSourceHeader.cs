/*
 * Holds the header of a source sales document from which an e-invoice is built: its IDs, date,
 * type, customer and tax details, amounts, cancel flag, linked invoice ID, and currency with rate.
 */
using System;

namespace EvteRo.EInvoice
{
    /// <summary>Thông tin đầu phiếu nguồn của hóa đơn điện tử.</summary>
    public class EInvoiceSourceHeader
    {
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public DateTime NgayLap { get; set; }
        public string LoaiCT { get; set; }
        public string MaKH { get; set; }
        public string TenKH { get; set; }
        public string DiaChi { get; set; }
        public string DienThoai { get; set; }
        public string MST { get; set; }
        public string Email { get; set; }
        public string SoCMND { get; set; }
        /// <summary>
        /// The tax rate is kept as text, while the tax amount and total are decimals.
        /// </summary>
        public string ThueSuat { get; set; }
        public decimal TienThue { get; set; }
        public decimal TongTien { get; set; }
        public bool Huy { get; set; }
        public string IDHoaDon { get; set; }
        public string MaTien { get; set; }
        public decimal TyGia { get; set; }
    }
}
