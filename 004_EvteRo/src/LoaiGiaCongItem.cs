/*
 * A serializable record holding a Code, a CongThuc string and a DonGiaGC number.
 */
using System;

namespace EvteRo
{
    [Serializable]
    public class LoaiGiaCongItem
    {
        public string Code { get; set; }
        public string CongThuc { get; set; }
        public double DonGiaGC { get; set; }
    }
}
