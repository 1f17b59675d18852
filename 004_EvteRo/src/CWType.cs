namespace EvteRo
{
    /// <summary>
    /// Pricing model of a product (MoHinhGia, system list cboHangHoaMoHinhGia: 1 by base unit,
    /// 2 by catch weight, where the quantity is typed in by hand, 3 by area). Written from the
    /// caller (variant price pick in SyncLookup) and the list's default codes.
    /// </summary>
    public enum CWType
    {
        DvtCoBan = 1,
        NhapTaySL = 2,
        DienTich = 3,
    }
}
