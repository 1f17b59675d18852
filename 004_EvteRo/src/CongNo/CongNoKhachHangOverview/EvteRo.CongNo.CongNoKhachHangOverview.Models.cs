namespace EvteRo.CongNo.CongNoKhachHangOverview
{
    /// <summary>
    /// Values are implicit from DauKy = 0, so reordering changes their numbers.
    /// </summary>
    public enum CongNoMetricCard
    {
        DauKy,
        PSTang,
        PSGiam,
        GiamTru,
        CuoiKy
    }

    /// <summary>
    /// None is 0 and therefore the value of an unset status.
    /// </summary>
    public enum CongNoTrangThai
    {
        None,
        DaThuDu,
        ConNo,
        QuaHan,
        ChuaGhiSo
    }

    public enum CongNoVoucherKind
    {
        HoaDon,
        PhieuThu,
        PhieuChi,
        GiamTru,
        TangKhac
    }
}
