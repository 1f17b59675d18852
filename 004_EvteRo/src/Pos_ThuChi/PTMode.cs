/*
 * Nine implicit values 0 to 8 set by position, so inserting a member renumbers every member after
 * it.
 */
namespace EvteRo.Pos_ThuChi
{
    public enum PTMode
    {
        Normal,
        NewFromHDBanSi,
        NewFromDonDatHang,
        NewFromPQT,
        NewFromHopDong,
        ReadOnly,
        NewFromLenhDieuXe,
        NewFromHoaDonCDCN,
        NewFromQuyetToanVC
    }
}
