/*
 * Plain data holder pairing three string identifiers with one double amount, without validation.
 */
namespace EvteRo.Pos_ThuChi
{
    class CanTruPhieuThuItem
    {
        public string ID1HoaDon { get; set; }
        public string ID1DonHang { get; set; }
        public string ID1PhieuThuCoc { get; set; }
        public double TienCanTru { get; set; }
    }
}
