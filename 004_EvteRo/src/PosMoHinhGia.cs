/*
 * Converts between one stored MoHinhGia code from 0 to 3 and separate mua and ban values of "1" or
 * "2". For codes 0 to 3, FromRow and ToRow undo each other.
 */
using System.Data;
using TalriRo;

namespace EvteRo
{
    public class PosMoHinhGia
    {
        /// <summary>
        /// For code 1, mua gives "2" and ban gives "1"; code 3 is the reverse. An unrecognised code
        /// gives "1".
        /// </summary>
        public static string FromRow(DataRow row, bool mua = true)
        {
            var moHinhGia = CoreCols.GetString("MoHinhGia", row);
            switch (moHinhGia)
            {
                case "0":
                    return "1";
                case "1":
                    return mua ? "2" : "1";
                case "2":
                    return "2";
                case "3":
                    return mua ? "1" : "2";
                default:
                    return "1";
            }
        }

        /// <summary>
        /// For example, ("2", "1") gives "1" and ("1", "2") gives "3"; any value other than exactly
        /// "2" counts as not set.
        /// </summary>
        public static string ToRow(string moHinhGiaMua, string moHinhGiaBan)
        {
            bool gMua = false, gBan = false;

            if ("2".Equals(moHinhGiaMua)) gMua = true;
            if ("2".Equals(moHinhGiaBan)) gBan = true;

            if (gMua && gBan)
            {
                return "2";
            }
            if (gMua && !gBan)
            {
                return "1";
            }
            if (!gMua && gBan)
            {
                return "3";
            }
            return "0";
        }
    }
}
