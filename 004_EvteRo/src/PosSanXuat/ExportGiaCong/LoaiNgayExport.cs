namespace EvteRo.PosSanXuat.ExportGiaCong
{
    /// <summary>
    /// NgayLap is 0 and therefore the default date type.
    /// </summary>
    public enum LoaiNgayExport
    {
        NgayLap,

        NgayHoaDon,

        /// <summary>The delivery date the form shows is the invoice date (NgayHoaDon AS NgayGiao).</summary>
        NgayGiao = NgayHoaDon
    }
}
