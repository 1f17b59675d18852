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
        ChuaGhiSo,
        // Names the overview code also uses for the same states: overdue for payment, still to
        // collect, and no status.
        QuaHanTT = QuaHan,
        ChuaThu = ConNo,
        KhongApDung = None
    }

    public enum CongNoVoucherKind
    {
        HoaDon,
        PhieuThu,
        PhieuChi,
        GiamTru,
        TangKhac,
        // Other names used for the same kinds: an upward adjustment, and a debt document (invoice).
        DieuChinhTang = TangKhac,
        ChungTuNo = HoaDon
    }
}
