/*
 * Only Normal is set explicitly; the rest count up from it, so NewFromQuyetToanVC is 8.
 */
namespace EvteRo.Pos_ThuChi
{
    public enum PTMode 
    {         
        Normal = 0,
        NewFromHDBanSi,
        NewFromDonDatHang,
        NewFromPQT,
        NewFromHopDong,
        ReadOnly,
        NewFromLenhDieuXe,
        NewFromHoaDonCDCN,
        NewFromQuyetToanVC,
    }
}
