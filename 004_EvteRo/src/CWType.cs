namespace EvteRo
{
    /// <summary>
    /// Pricing model of a product (MoHinhGia, system list cboHangHoaMoHinhGia: 1 by base unit,
    /// 2 by catch weight, where the quantity is typed in by hand, 3 by area), as used by the
    /// variant price pick in SyncLookup.
    /// </summary>
    public enum CWType
    {
        DvtCoBan = 1,
        NhapTaySL = 2,
        DienTich = 3,
    }
}
