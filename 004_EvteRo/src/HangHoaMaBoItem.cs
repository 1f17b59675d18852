/*
 * A serializable record linking a MaHangCha to a MaHang with a SoLuong quantity.
 */
using System;

namespace EvteRo
{
    [Serializable]
    public class HangHoaMaBoItem
    {
        public string MaHangCha { get; set; }
        public string MaHang { get; set; }
        public double SoLuong { get; set; }
    }
}
