namespace TalriRo.Invoices
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Request body for submitting one invoice to the e-invoice provider named by Kind; marked
    /// serializable so it can be copied or persisted as a whole.
    /// </summary>
    [Serializable]
    public class SubmitInvoiceRequest
    {
        public SubmitInvoiceRequest()
        {
        }

        public InvoiceProvider Kind { get; set; }

        // Ký nguồn e-Invoice (serial / pattern)
        public string ExtSerial { get; set; }

        public string ExtPattern { get; set; }

        /// <summary>
        /// Next to ExtSerial and ExtPattern, this is the invoice number on the provider's side.
        /// </summary>
        public int ExtNumber { get; set; }
        /// <summary>
        /// FKEY: Khóa tham chiếu hóa đơn tự cấp. Chuỗi UUID là khóa độc nhất, không  trùng giữa các hóa đơn được tạo. Trường hợp UUID bị trùng lặp giữa nhiều biên  lai được tạo ra, hệ thống tự lựa chọn một biên lai bất kỳ trong tập biên lai bị trùng  để dựng hóa đơn (file XML). Độ dài tối đa: 100.
        /// </summary>
        public string Id1 { get; set; }

        /// <summary>
        /// PKEY, NBIENLAI : Khóa hóa đơn tự cấp. Chuỗi UUID là khóa độc nhất, không trùng  giữa các hóa đơn được tạo. Độ dài tối đa: 100.
        /// </summary>
        public string Id2 { get; set; }

        public DateTime NgayLap { get; set; }

        // Tiền trước thuế / tiền hàng
        public double TienHang { get; set; }

        // Chiết khấu (nếu có)
        public double Ck { get; set; }
        /// <summary>
        /// Ck and TienCk sit side by side, so the discount can be carried both as a rate and as an
        /// amount.
        /// </summary>
        public double TienCk { get; set; }

        /// <summary>
        /// Header-level tax rate; every line item also carries its own ThueSuat and TienThue.
        /// </summary>
        public double ThueSuat { get; set; }

        public double TienThue { get; set; }

        public double TongTien { get; set; }

        public string MaTien { get; set; }

        /// <summary>
        /// Exchange rate that goes with the currency code in MaTien.
        /// </summary>
        public double TyLe { get; set; }

        // Thông tin khách hàng
        public string MaKh { get; set; }

        public string TenKh { get; set; }

        public string Mst { get; set; }

        public string DienThoai { get; set; }

        public string DiaChi { get; set; }

        public string Email { get; set; }
        // Hình thức thanh toán
        public HinhThucThanhToan ThanhToan { get; set; }

        public string NganHang { get; set; }

        public string SoTaiKhoan { get; set; }

        // Chi tiết hàng hóa
        public List<SubmitInvoiceItem> Items { get; set; }
    }

    /// <summary>
    /// One line of goods inside SubmitInvoiceRequest.Items.
    /// </summary>
    [Serializable]
    public class SubmitInvoiceItem
    {
        public SubmitInvoiceItem()
        {
        }

        /// <summary>
        /// Line sequence number, kept separately from the order of the list.
        /// </summary>
        public int Stt { get; set; }
        public string MaHang { get; set; }

        public string TenHang { get; set; }

        public string Dvt { get; set; }

        /// <summary>
        /// Quantity is an int, so fractional quantities cannot be sent.
        /// </summary>
        public int SoLuong { get; set; }

        /// <summary>
        /// Prices and amounts are double, so totals summed over lines may drift by rounding.
        /// </summary>
        public double DonGia { get; set; }

        public double TienHang { get; set; }

        public double Ck { get; set; }

        public double TienCk { get; set; }

        public double ThueSuat { get; set; }

        public double TienThue { get; set; }

        public double TongTien { get; set; }

        public string GhiChu { get; set; }
    }
}
