/*
 * Resolves the four retail payment-method codes against a payment catalog table and returns them
 * as an array indexed by the constants below. Cash and transfer are looked up in the catalog,
 * first by exact code and then by name keyword, with fixed fallbacks. Card and e-wallet come from
 * system parameters and fall back to the transfer code when the parameter is empty.
 */
using System;
using System.Data;
using TalriRo;
using PrineVo;

namespace EvteRo.BanHang.BanLeV2
{
    internal static class BanLeHinhThucTT
    {
        /// <summary>
        /// Array positions in the result of GetCodes, not catalog codes.
        /// </summary>
        public const int TienMat = 0;
        public const int ChuyenKhoan = 1;
        public const int The = 2;
        public const int ViDienTu = 3;

        public static string[] GetCodes(DataTable catalog)
        {
            string tienMat = Find(catalog, "TM", "tien mat") ?? "TM";
            string nganHang = Find(catalog, "NH", "chuyen khoan", "ngan hang") ?? Find(catalog, "CK") ?? "NH";
            string the = ThamSoHeThong.BanLeHTTTThe;
            string viDienTu = ThamSoHeThong.BanLeHTTTViDienTu;
            return new string[]
            {
                tienMat,
                nganHang,
                string.IsNullOrEmpty(the) ? nganHang : the,
                string.IsNullOrEmpty(viDienTu) ? nganHang : viDienTu
            };
        }

        /// <summary>
        /// An exact code match, ignoring case, wins over any name match. Keywords are tried in the
        /// order given, and each one is tested as a substring of the normalized Name of every row,
        /// so the first keyword that hits decides. A null catalog or no hit yields null, which lets
        /// callers chain their own fallbacks.
        /// </summary>
        private static string Find(DataTable catalog, string code, params string[] names)
        {
            if (catalog == null)
            {
                return null;
            }

            foreach (DataRow row in catalog.Rows)
            {
                if (string.Equals(TalriRo.CoreCols.GetString("Code", row), code, StringComparison.OrdinalIgnoreCase))
                    return TalriRo.CoreCols.GetString("Code", row);
            }

            foreach (string word in names)
            {
                foreach (DataRow row in catalog.Rows)
                {
                    if (BanLeV2Text.Normalize(TalriRo.CoreCols.GetString("Name", row)).Contains(word))
                        return TalriRo.CoreCols.GetString("Code", row);
                }
            }

            return null;
        }
    }
}
