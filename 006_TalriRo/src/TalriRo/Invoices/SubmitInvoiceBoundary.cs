/*
 * Plain data carriers for submitting an invoice and reading back the result. SubmitInvoiceRequest
 * holds header values, money amounts, customer and payment fields and a list of SubmitInvoiceItem
 * lines, while InvoiceResponse carries identifiers and status values. No logic or validation lives
 * here, so any property can hold any value, including null strings or a null Items list.
 */
using System;
using System.Collections.Generic;

namespace TalriRo.Invoices
{
    /// <summary>
    /// The Serializable attribute lets the request and its items pass through .NET serializers that
    /// honour it; InvoiceResponse does not carry it.
    /// </summary>
    [Serializable]
    public class SubmitInvoiceRequest
    {
        public InvoiceProvider Kind { get; set; }

        public string ExtSerial { get; set; }
        public string ExtPattern { get; set; }
        public int ExtNumber { get; set; }
        public string Id1 { get; set; }
        public string Id2 { get; set; }
        public DateTime NgayLap { get; set; }

        /// <summary>
        /// Amounts are doubles, so totals carry binary floating-point rounding, and nothing here
        /// checks that per-line values add up to the header ones.
        /// </summary>
        public double TienHang { get; set; }
        public double Ck { get; set; }
        public double TienCk { get; set; }
        public double ThueSuat { get; set; }
        public double TienThue { get; set; }
        public double TongTien { get; set; }

        public string MaTien { get; set; }
        public double TyLe { get; set; }

        public string MaKh { get; set; }
        public string TenKh { get; set; }
        public string Mst { get; set; }
        public string DienThoai { get; set; }
        public string DiaChi { get; set; }
        public string Email { get; set; }

        public HinhThucThanhToan ThanhToan { get; set; }

        public string NganHang { get; set; }
        public string SoTaiKhoan { get; set; }

        /// <summary>
        /// Items has no initializer, so a new request holds a null list until a caller assigns one.
        /// </summary>
        public List<SubmitInvoiceItem> Items { get; set; }
    }

    [Serializable]
    public class SubmitInvoiceItem
    {
        public int Stt { get; set; }
        public string MaHang { get; set; }
        public string TenHang { get; set; }
        public string Dvt { get; set; }
        public int SoLuong { get; set; }
        public double DonGia { get; set; }
        public double TienHang { get; set; }
        public double Ck { get; set; }
        public double TienCk { get; set; }
        public double ThueSuat { get; set; }
        public double TienThue { get; set; }
        public double TongTien { get; set; }
        public string GhiChu { get; set; }
    }

    public class InvoiceResponse
    {
        public string ExtSerial { get; set; }
        public string ExtPattern { get; set; }
        public string ExtId { get; set; }
        public int ExtNumber { get; set; }
        public string Id1 { get; set; }
        public string Id2 { get; set; }
        public string ExtSoBaoMat { get; set; }

        public string ExtTrangThai { get; set; }

        /// <summary>
        /// TrangThai is an int and ExtTrangThai a string; they are set independently and nothing
        /// here keeps them consistent.
        /// </summary>
        public int TrangThai { get; set; }
    }
}
