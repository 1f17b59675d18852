/*
 * A serializable row that pairs a quantity with its unit, and a CW quantity with its own unit.
 */
using System;

namespace EvteRo.Pos_Kho
{
    [Serializable]
    public class TonKhoHienTaiRow
    {
        public string MaDVT { get; set; }
        public double SLDK { get; set; }

        public string MaDVTCW { get; set; }
        public double SoLuongCW { get; set; }
    }
}
