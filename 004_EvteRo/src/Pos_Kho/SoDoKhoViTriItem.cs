/*
 * Serializable location record whose PhanTramSuDung gives Ton as a percentage of TonMax, clamped
 * to 0–100.
 */
using System;

namespace EvteRo.Pos_Kho
{
    [Serializable]
    public class SoDoKhoViTriItem
    {
        public string Id { get; set; }

        public string MaDay { get; set; }

        public string MaTang { get; set; }

        public string MaKe { get; set; }

        public int TangSTT { get; set; }

        public int KeSTT { get; set; }

        public double Ton { get; set; }

        public double TonMax { get; set; }

        /// <summary>
        /// A TonMax of zero or less returns 0 instead of dividing. For example, Ton 30 and TonMax
        /// 40 give 75.
        /// </summary>
        public double PhanTramSuDung
        {
            get
            {
                if (TonMax <= 0)
                    return 0;

                return Math.Min(100, Math.Max(0, Ton / TonMax * 100));
            }
        }
    }
}
