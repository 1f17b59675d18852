/*
 * Integer-backed warning codes numbered one to seven, so zero matches no member.
 */
namespace EvteRo.LotDate
{
    public enum CanhBaoLotDate : int { QuaLotDate = 1, QuaHanDung = 2, DuoiSLMin = 3, QuaDonHang = 4, DonHangVuotSLKD = 5, 
        DuoiSLCW = 6, DuoiSLDVTCB = 7}
}
