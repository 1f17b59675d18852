namespace EvteRo.BanHang
{
    /// <summary>
    /// Kinds of partner written to S00T_KhachHang.LoaiKH (bit flags: staff 1, supplier 2,
    /// customer 4, as LoaiDoiTuong reads them). A walk-in customer that a retail sale creates from
    /// its phone number is stored as a plain customer, so the customer lookups (LoaiKH=4 or IsKH=1)
    /// list it.
    /// </summary>
    public enum LoaiKH
    {
        KHachVang = 4
    }
}
