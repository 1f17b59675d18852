/*
 * Seven codes valued 1 to 7; the default value 0 matches no member.
 */
namespace EvteRo.LotDate
{
    public enum CanhBaoLotDate
    {
        QuaLotDate = 1,
        QuaHanDung = 2,
        DuoiSLMin = 3,
        QuaDonHang = 4,
        DonHangVuotSLKD = 5,
        DuoiSLCW = 6,
        DuoiSLDVTCB = 7
    }
}
