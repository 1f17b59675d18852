/*
 * Converts between the single stored MoHinhGia code ("0" to "3") and a pair of purchase and sale
 * price-model codes, each "1" or "2".
 */
using TalriRo;
using System.Data;

namespace PrineVo {
    public class PosMoHinhGia {
        public static string FromRow(DataRow row, bool mua) {
            var value = row.GetString("MoHinhGia");
            // For example, a stored "1" gives "2" for purchase (mua true) and "1" for sale. A
            // stored "0", a null value or any unlisted value gives "1".
            switch (value) {
                case "0": return "1"; // gia von / gia ban
                case "1":
                    return mua ? "2" : "1";
                case "2": return "2";
                case "3":
                    return mua ? "1" : "2";
            }
            return "1";
        }

        /// <summary>
        /// Anything other than exactly "2" counts as "1". For example, purchase "2" with sale "1"
        /// gives "1", and FromRow then returns that pair unchanged, so the two methods round-trip.
        /// </summary>
        public static string ToRow(string moHinhGiaMua, string moHinhGiaBan) {
            var GiaMua2 = false;
            var GiaBan2 = false;
            if ("2".Equals(moHinhGiaMua)) {
                GiaMua2 = true;
            }
            if ("2".Equals(moHinhGiaBan)) {
                GiaBan2 = true;
            }

            // MoHinhGia: 0: Giá vốn-Giá bán, 1: Giá 2-Giá 1, 2: Giá 2-Giá 2, 3: Giá 1-Giá 2
            if (GiaMua2 && GiaBan2) {
                return "2";
            } else if (GiaMua2 && !GiaBan2) {
                return "1";
            } else if (!GiaMua2 && GiaBan2) {
                return "3";
            } else {
                return "0";
            }
        }
    }
}
