/*
 * Plain data holder: a string reference, nullable long ID and two nullable doubles.
 */
namespace EvteRo.Pos_MuaHang
{
    internal class DhbSoLuongItem
    {
        public string ID1Ref { get; set; }
        public long? ID { get; set; }
        public double? SoLuong { get; set; }
        public double? SoLuongDG { get; set; }
    }
}
