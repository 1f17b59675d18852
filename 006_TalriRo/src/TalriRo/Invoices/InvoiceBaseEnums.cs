namespace TalriRo.Invoices
{
    /// <summary>Hình thức thanh toán (dùng chung VNPT và M-INVOICE).</summary>
    public enum HinhThucThanhToan
    {
        /// <summary>
        /// Underlying values 0, 1, 2 follow declaration order; reordering changes them.
        /// </summary>
        TM,
        TMCK,
        CK
    }

    /// <summary>Nhà cung cấp hóa đơn điện tử.</summary>
    public enum InvoiceProvider
    {
        vnpt = 0,
        minv = 1
    }
}
