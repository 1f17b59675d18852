/*
 * A serializable record of five strings that pairs MaHang and MaHang2 with NhomHang, MaKho and
 * TenKho.
 */
using System;

namespace EvteRo
{
    [Serializable]
    public class MaHangMaKhoItem
    {
        public string MaHang { get; set; }
        public string MaHang2 { get; set; }
        public string NhomHang { get; set; }
        public string MaKho { get; set; }
        public string TenKho { get; set; }
    }
}
